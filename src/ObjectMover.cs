using UnityEngine;

//Moves the object downwards along its up axis
public class ObjectMover : MonoBehaviour
{
    public static float moveSpeed = 4; //Static variable

    /// <summary>
    /// Reads the shared static speed each frame, so changes show on every obstacle at once.
    /// </summary>
    void Update()
    {
        // Overwriting velocity each frame makes moveSpeed the only thing that drives these bodies.
        GetComponent<Rigidbody2D>().velocity = transform.up * -moveSpeed;
    }

}
