using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// isButtonPressed is static and nothing shown here writes it.
/// </summary>
public class MovementButtonController : MonoBehaviour
{
    public static bool isButtonPressed;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Logs every frame.
        Debug.Log(isButtonPressed);
    }

   
}
