/*
 * Once the quest is no longer active and disableConsequence is set, this turns off the
 * consequence's per-frame checking.
 */
using UnityEngine;

public class QuestConsequenses : MonoBehaviour
{
    public QuestManager qstMngr;
    public bool disableConsequence;
    public DialogueConsequenses dialConseq;

    // Update is called once per frame
    void Update()
    {
        if (qstMngr.questActive == false && disableConsequence == true)
        {
           dialConseq.Yes = false;
        }

    }
}
