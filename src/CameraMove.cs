/*
 * Keeps this camera rig on the player every frame, and turns it in 45 degree steps about the
 * vertical axis: E subtracts 45 degrees of yaw, Q adds 45.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
  
    public float speed;
    public GameObject Player;
    // Update is called once per frame
    void Update()
    {
        // Position is copied before the rotation keys are read, so the rig pivots around the
        // player's current spot.
        transform.position = Player.transform.position;

        if(Input.GetKeyDown(KeyCode.E))
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - 45, transform.eulerAngles.z);
        }

        if(Input.GetKeyDown(KeyCode.Q))
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 45, transform.eulerAngles.z);
        }
     
    }
}
