using UnityEngine;

public class EnterRegionDialogueTrigger : MonoBehaviour
{
    public InteractionPopup interPop;
    public bool deleteWalkMarkers;
    private void OnTriggerEnter(Collider other)
    {
      // Only the player starts the talk, but markers below are cleared for any collider entering.
      if (other.tag == "Player")
        {
            interPop.StartConvo();
        }

      // Clears pending walk markers so the player cannot walk to the spot and keep going past the
      // conversation.
      if(deleteWalkMarkers == true)
        {
            GameObject[] Markers = GameObject.FindGameObjectsWithTag("moveMark");
            foreach(GameObject Marker in Markers)
            {
                Destroy(Marker);
            }
            //The idea is to delete Marker for mark on move scr if the player enters the trigger region, so they can't just go to the spot and walk off to start the dialogue
        }  
    }
}
