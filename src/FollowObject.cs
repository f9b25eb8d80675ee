/*
 * Every frame, places this object on the target's x and y, 0.01 lower, at z = 1.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour
{
    public Transform objectToBeFollowed;
    void Update()
    {
        transform.position = new Vector3(objectToBeFollowed.position.x, objectToBeFollowed.position.y - 0.01f, 1);
    }
}
