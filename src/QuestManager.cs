/*
 * While active, waits for the target dialogue to reach a 0-based page, then raises the receiver's
 * quest index once, which unlocks its next quest-locked page.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour
{
    public Dialogue receiverDialogue;
    public Dialogue targetDialogue;

    public int requiredTargetInt;
    public int questNumber;

    public bool isDialogueBased;
    public bool questActive;

    // Update is called once per frame
    void Update()
    {
        if (isDialogueBased && questActive == true && targetDialogue.integer == requiredTargetInt)
        {
            receiverDialogue.currentQuestIndex = receiverDialogue.currentQuestIndex + 1;
            // Cleared at once, so the index goes up by only one step.
            questActive = false;
        }
    }
}
