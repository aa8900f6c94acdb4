/*
 * Applies configurable side effects tied to one page of a Dialogue: toggling objects, spawning a
 * prefab, loading a scene, adding a day to the shared DayCount asset, renaming speakers and
 * closing the conversation. The same effects run from three places: Update when Yes is set,
 * ForceConsequenceOnInt when called while the page matches, and ForceConsequence with no page
 * check. Effects run in a fixed order, so when both disable and enable are set, the objects end up
 * active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Applies every enabled consequence once dialogue.integer equals requiredDialogueInt. With Yes set
/// this repeats each frame while on that page, but spawn and day skip fire once a visit to it.
/// </summary>
public class DialogueConsequenses : MonoBehaviour
{
    public DayCount dayCount;
    public Dialogue dialogue;
    /// <summary>
    /// A 0-based page index compared directly with dialogue.integer, unlike Dialogue's 1-based
    /// arrays; for example, 3 matches the fourth page.
    /// </summary>
    public int requiredDialogueInt;
    public GameObject[] gameObjectsToAlter;


    /// <summary>
    /// When the flag below is false, Update only clears firedOnPage; QuestConsequenses turns it off
    /// once its quest ends.
    /// </summary>
    [Header("Is consequence being checked all the time?")]
    public bool Yes;

    [Header("Consequence Type")]

    public bool consequenseDisable;
    public bool consequenseEnable;
    public bool consequenseSpawn;
    public bool consequenceLoadScene;
    public bool consequenceDaySkip;
    public bool consequenceChangeDialogueName;
    public bool consequenceKickOutOfDialogue;
    private int ForceNumber;
    /// <summary>
    /// Cleared in the else branch, which also runs on every frame that Yes is false.
    /// </summary>
    private bool firedOnPage;


    /// <summary>
    /// Build index passed to SceneManager.LoadScene.
    /// </summary>
    public int sceneToLoad;

    [Header("Spawn Requrements")]
    public GameObject gameObjectToSpawn;
    public Vector3 spawnArea;

    [Header("Dialogue Changes")]

    public string[] NewName;
    /// <summary>
    /// Each index i is also used to read NewName[i]: {2} copies NewName[2] into names[2], not
    /// NewName[0], so NewName must reach every listed index.
    /// </summary>
    public int[] integerToChangeStings;

    void Update()
    {
        // Because this runs every frame, spawn and day skip wait for the page to be left before
        // they fire again.
        if (dialogue.integer == requiredDialogueInt && Yes == true)
        {
           
          // Disable and enable repeat every frame while the page matches, so another script that
          // toggles these objects is overridden.
          if(consequenseDisable == true)
            {
                foreach(GameObject go in gameObjectsToAlter)
                {
                    go.SetActive(false);
                }
            }

            if (consequenseEnable == true)
            {
                foreach (GameObject go in gameObjectsToAlter)
                {
                    go.SetActive(true);
                }
            }

            if (consequenseSpawn == true && firedOnPage == false)
            {
                Instantiate(gameObjectToSpawn, spawnArea, Quaternion.identity);
            }

            if(consequenceLoadScene == true)
            {
                SceneManager.LoadScene(sceneToLoad);
            }
            
            if(consequenceDaySkip == true && firedOnPage == false)
            {
                dayCount.dayCount += 1;
            }
            // Set only after spawn and day skip, so both still see false on the first matching
            // frame.
            firedOnPage = true;

            if(consequenceChangeDialogueName == true)
            {
                foreach(int i in integerToChangeStings)
                {
                    dialogue.names[i] = NewName[i];
                }
            }

            if (consequenceKickOutOfDialogue == true)
            {
                // ForceOutOfDialogue makes Dialogue reset integer to 0 on its next Update, so this
                // block stops matching unless requiredDialogueInt is 0.
                dialogue.ForceOutOfDialogue();
            }

        }
        else
        {
            firedOnPage = false;
        }
    }


    /// <summary>
    /// Makes one pass that ignores Yes and firedOnPage, so each call while the page matches spawns
    /// another object and adds another day.
    /// </summary>
    public void ForceConsequenceOnInt()
    {
        if (dialogue.integer == requiredDialogueInt )
        {

            if (consequenseDisable == true)
            {
                foreach (GameObject go in gameObjectsToAlter)
                {
                    ForceNumber = 0;
                    go.SetActive(false);
                }
            }

            if (consequenseEnable == true)
            {
                foreach (GameObject go in gameObjectsToAlter)
                {
                    ForceNumber = 0;
                    go.SetActive(true);
                }
            }

            if (consequenseSpawn == true)
            {
                ForceNumber = 0;
                Instantiate(gameObjectToSpawn, spawnArea, Quaternion.identity);
            }

            if (consequenceLoadScene == true)
            {
                SceneManager.LoadScene(sceneToLoad);
            }

            if (consequenceDaySkip == true)
            {
                dayCount.dayCount += 1;
            }

            if (consequenceChangeDialogueName == true)
            {
                foreach (int i in integerToChangeStings)
                {
                    dialogue.names[i] = NewName[i];
                }
            }

            if (consequenceKickOutOfDialogue == true)
            {
                dialogue.ForceOutOfDialogue();
            }

        }
    }

    /// <summary>
    /// Applies the same effects with no page check, each time it is called.
    /// </summary>
    public void ForceConsequence()
    {
       

            if (consequenseDisable == true)
            {
                foreach (GameObject go in gameObjectsToAlter)
                {
                    ForceNumber = 0;
                    go.SetActive(false);
                }
            }

            if (consequenseEnable == true)
            {
                foreach (GameObject go in gameObjectsToAlter)
                {
                    ForceNumber = 0;
                    go.SetActive(true);
                }
            }

            if (consequenseSpawn == true)
            {
                ForceNumber = 0;
                Instantiate(gameObjectToSpawn, spawnArea, Quaternion.identity);
            }

            if (consequenceLoadScene == true)
            {
                SceneManager.LoadScene(sceneToLoad);
            }

            if (consequenceDaySkip == true)
            {
                dayCount.dayCount += 1;
            }

            if (consequenceChangeDialogueName == true)
            {
                foreach (int i in integerToChangeStings)
                {
                    dialogue.names[i] = NewName[i];
                }
            }

            if (consequenceKickOutOfDialogue == true)
            {
                dialogue.ForceOutOfDialogue();
            }

        
    }
}
