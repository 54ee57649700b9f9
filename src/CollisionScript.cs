/*
 * Moves forward one unit per frame, remembering the last position before any contact.
 */
using UnityEngine;

public class CollisionScript : MonoBehaviour
{
    private bool isColliding;
    private Vector3 lastPosition;
 
    void Start()
    {
    }
 
    void Update()
    {
 
        if (isColliding == false)
        {
            lastPosition = transform.position;
        }
        else
        {
            // While colliding, each frame restarts from lastPosition before moving, so the object
            // holds one unit past it.
            transform.position = lastPosition;
        }
        transform.Translate(Vector3.forward);
        print(lastPosition);
    }
 
    void OnCollisionEnter(Collision collision)
    {
        if (isColliding == false) {
            isColliding = true;
        }
         
        foreach (ContactPoint contact in collision.contacts)
        {
        }
    }
 
    void OnCollisionExit(Collision collisionInfo)
    {
        if (isColliding == true) {
            isColliding = false;
        }
    }
}
