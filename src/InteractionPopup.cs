/*
 * Turns a trigger zone into a talk point. When the player enters, it spawns the popup above this
 * object and allows F to start the conversation. StartConvo opens the dialogue box and disables
 * MoveMarkScr on the MainCamera object, so clicks stop placing markers. Leaving the zone undoes
 * this and sets the dialogue back to its first page.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class InteractionPopup : MonoBehaviour
{
    [Header("Other Object References")]
    public Dialogue dialogScr;

    [Header("Other GAMEObject References")]
    public GameObject dialogueBox;
    public GameObject popup;

    [Header("values")]
    public float height;
    public bool canTalk;
    // Update is called once per frame
    void Update()
    {
        if (canTalk == true && Input.GetKeyDown(KeyCode.F))
        {
            StartConvo();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {

            if (popup != null)
            {
                // The popup goes height units above this object: at y 1 with height 2, it spawns
                // at y 3.
                Instantiate(popup, new Vector3(transform.position.x, transform.position.y + height, transform.position.z), Quaternion.identity);
            }
            canTalk = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
            cam.GetComponent<MoveMarkScr>().enabled = true;
            GameObject[] talkBubbles = GameObject.FindGameObjectsWithTag("Talk Bubble");
            foreach (GameObject talkBubble in talkBubbles)
            {
                Destroy(talkBubble);
            }
            // Sets the page back to 0, so the next talk starts from the first page.
            dialogScr.integer = 0;
            canTalk = false;
            dialogueBox.SetActive(false);
        }
    }

    /// <summary>
    /// Also called by EnterRegionDialogueTrigger, so it must not depend on canTalk.
    /// </summary>
    public void StartConvo()
    {
        GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
        GameObject[] talkBubbles = GameObject.FindGameObjectsWithTag("Talk Bubble");
        foreach (GameObject talkBubble in talkBubbles)
        {
            Destroy(talkBubble);
        }
        dialogueBox.SetActive(true);
        // Cleared so F cannot reopen the box until the player leaves and enters again.
        canTalk = false;
        cam.GetComponent<MoveMarkScr>().enabled = false;
    }
}
