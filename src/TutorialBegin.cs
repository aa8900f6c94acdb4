/*
 * Shows the tutorial once after a new game, and clears the shared flag so later frames and scenes
 * skip it.
 */
using UnityEngine;

public class TutorialBegin : MonoBehaviour
{
    public GameObject tutorialShit;
    public DayCount daycount;

    // Update is called once per frame
    void Update()
    {
        if(daycount.isFirstTimeEntering == true)
        {
            tutorialShit.SetActive(true);
            daycount.isFirstTimeEntering = false;
        }
    }
}
