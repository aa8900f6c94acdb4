/*
 * Pages through the parallel name and line arrays using the index integer: Update writes the
 * current page into the two text fields each frame, and NextDialogue advances the page and decides
 * whether the conversation closes. Choice pages hide the next button and show a choice button,
 * which calls SetToDialogue to jump to a branch. Each close hides the box and re-enables
 * MoveMarkScr on the MainCamera object so clicks place move markers again. QuestManager raises
 * currentQuestIndex from outside to unlock quest-locked pages.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Dialogue : MonoBehaviour
{
    [Header("Other Object References")]
    public GameObject  nextButton;
    /// <summary>
    /// Closing always hides element 0, so this array needs at least one entry.
    /// </summary>
    public GameObject[] choiceButtons;
    public GameObject dialogueBox;
    public TMP_Text characterName;
    public TMP_Text dialogueTmp;

    [Header("DialogueText")]
    public string[] names;
    /// <summary>
    /// Read at the same index as names, so it needs at least names.Length entries.
    /// </summary>
    public string[] dialogueText;
    /// <summary>
    /// Set from names alone, so it is the count of pages.
    /// </summary>
    private int totalPages;
    private bool cutDialogue;
    /// <summary>
    /// 0-based current page; DialogueConsequenses and QuestManager read it, and InteractionPopup
    /// sets it back to 0.
    /// </summary>
    public int integer;


    /// <summary>
    /// The arrays below hold 1-based page numbers; the code compares integer with each value minus
    /// 1.
    /// </summary>
    [Header("Quests and Dialogue Branches")]
    public int[] dialogueChoicePoints; 
    public int currentDialChoiceNumber;
    public int[] dialoguePathEnds;

    /// <summary>
    /// Only the entry at currentQuestIndex is checked, so once QuestManager raises the index past
    /// the end, no page is locked.
    /// </summary>
    public int[] questLockedInterractions;
    public int currentQuestIndex;

    void Start()
    {
        currentDialChoiceNumber = 0;
        currentQuestIndex = 0;
        totalPages = names.Length;
        integer = 0;
    }
    public void NextDialogue()
    {
        // Needs an object tagged MainCamera that has a MoveMarkScr, because every close branch
        // below re-enables it.
        var cam = GameObject.FindGameObjectWithTag("MainCamera");
        integer++;

        // Closes after the last page: with 5 names, pressing next on index 4 makes integer 5, and
        // 5 > 4.
        if(integer > totalPages - 1)
        {
            dialogueBox.SetActive(false);
            cam.GetComponent<MoveMarkScr>().enabled = true;
            currentDialChoiceNumber = 0;
            nextButton.SetActive(true);
            choiceButtons[currentDialChoiceNumber].SetActive(false);
            cutDialogue = true;
        }

        // Example: with dialoguePathEnds {5}, pressing next on index 3 moves to 4 and closes, so
        // page 5 ends its branch without being shown.
        foreach(int dialoguePathEnd in dialoguePathEnds)
        {
            if(integer == dialoguePathEnd - 1)
            {
                dialogueBox.SetActive(false);
                cam.GetComponent<MoveMarkScr>().enabled = true;
                currentDialChoiceNumber = 0;
                nextButton.SetActive(true);
                choiceButtons[currentDialChoiceNumber].SetActive(false);
                cutDialogue = true;
            }
        }

        // The length checks keep the array read in range, both when the array is empty and once
        // every quest has been passed.
        if(questLockedInterractions.Length != 0 && currentQuestIndex < questLockedInterractions.Length)
        {
            if(integer == questLockedInterractions[currentQuestIndex] - 1)
            {
                
                if(currentQuestIndex > questLockedInterractions.Length)
                {
                    currentQuestIndex = questLockedInterractions.Length;
                }
                dialogueBox.SetActive(false);
                cam.GetComponent<MoveMarkScr>().enabled = true;
                currentDialChoiceNumber = 0;
                nextButton.SetActive(true);
                choiceButtons[currentDialChoiceNumber].SetActive(false);
                cutDialogue = true;
            }
        }
    }


    void Update()
    {
        // Runs every frame, so integer must stay inside the arrays; after a close it is reset to 0
        // here, before they are read.
        if(cutDialogue == true)
        {
            integer = 0;
            cutDialogue = false;
        }

        characterName.text = names[integer];
        dialogueTmp.text = dialogueText[integer];

        // Example: dialogueChoicePoints {3} makes index 2 hide the next button and show the
        // current choice button.
        foreach(int chosenDialogue in dialogueChoicePoints)
        {
            if(integer == chosenDialogue - 1)
            {
                nextButton.SetActive(false);
                choiceButtons[currentDialChoiceNumber].SetActive(true);
                if(currentDialChoiceNumber < choiceButtons.Length - 1)
                {
                    currentDialChoiceNumber ++;
                }
            }
        }
      
    }

    /// <summary>
    /// Jumps to a 1-based page from a choice button and hides every choice before the index is
    /// reset.
    /// </summary>
    public void SetToDialogue(int dialogueInt)
    {
       
        integer = dialogueInt - 1;
        nextButton.SetActive(true);
        foreach(GameObject choiceButton in choiceButtons)
        {
            choiceButton.SetActive(false);
            currentDialChoiceNumber = 0;
        }
    }

    /// <summary>
    /// Runs the same close steps as NextDialogue without moving the page; DialogueConsequenses
    /// calls it.
    /// </summary>
    public void ForceOutOfDialogue()
    {
        var cam = GameObject.FindGameObjectWithTag("MainCamera");
        dialogueBox.SetActive(false);
        cam.GetComponent<MoveMarkScr>().enabled = true;
        currentDialChoiceNumber = 0;
        nextButton.SetActive(true);
        choiceButtons[currentDialChoiceNumber].SetActive(false);
        cutDialogue = true;
    }

}
