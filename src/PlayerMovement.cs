/*
 * Each frame, finds an object tagged moveMark, turns toward it and moves forward at speed; the
 * player stands still when none exists.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float speed;
    public float rotationSpeed;

    GameObject moveMarker;
    // Update is called once per frame
    void Update()
    {
        moveMarker = GameObject.FindWithTag("moveMark");

        if(moveMarker != null)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(moveMarker.transform.position  - transform.position), rotationSpeed * Time.deltaTime);
            // Moves along the current facing, not straight at the marker, so the path curves while
            // the turn catches up.
            transform.position += transform.forward * Time.deltaTime * speed;    
        }
        
    }
}
