/*
 * Runs the final day and the ending sequence from one Update loop. On the configured day it swaps
 * the two NPCs for the final dialogue; one of the Destroy methods sets itBegun, which starts a
 * chain of countdowns. Each timer begins falling only after the one before it reaches zero:
 * cutscene and the chosen destruct object, then FadeTriquel, then credits, then a return to scene
 * 0.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndingScr : MonoBehaviour
{
    [Header("For The final dialogue")]
    public GameObject FinalDialogue;
    public GameObject Kahal;
    public GameObject Fiorn;
    public DayCount dayCount;
    public int theFinalDay;

    [Header("For the ending")]
    public GameObject PreCutsceneStuff;
    public GameObject CutsceneStuff;

    public GameObject KahalDestruct;
    public GameObject FiornDestruct;
    public GameObject BothDestruct;
    public GameObject FadeScreen;
    public GameObject FadeTriquel;
    public GameObject Credits;

    public float fadeTime;
    public float fadeTime2;
    public float fadeTime3;
    public float theFinalFade;


    public bool itBegun;
    public bool DestroyFiornBool;
    public bool DestroyKahalBool;
    public bool DestroyBothBool;

    // Update is called once per frame
    void Update()
    {

        // Checked every frame, so as long as the day matches, the NPCs stay hidden and the final
        // dialogue stays shown.
        if (dayCount.dayCount == theFinalDay)
        {
            Kahal.SetActive(false);
            Fiorn.SetActive(false);
            FinalDialogue.SetActive(true);

        }

        if (itBegun == true)
        {
            fadeTime -= Time.deltaTime;
            FadeScreen.SetActive(true);
        }
        
        // Checked even when itBegun is false, so fadeTime must start above 0 or the cutscene
        // begins at once.
        if(fadeTime <= 0)
        {
            CutsceneStuff.SetActive(true);
            PreCutsceneStuff.SetActive(false);
            if(DestroyKahalBool == true)
            {
                KahalDestruct.SetActive(true);
            }

            if (DestroyFiornBool == true)
            {
                FiornDestruct.SetActive(true);
            }

            if(DestroyBothBool == true)
            {
                BothDestruct.SetActive(true);
            }

            // This stage keeps running after later ones start, because fadeTime stays at or below
            // 0. Example: fadeTime 2 and fadeTime2 3 bring FadeTriquel 5 seconds after the choice.
            fadeTime2 -= Time.deltaTime;
        }

        
        if(fadeTime2 <= 0)
        {
            FadeTriquel.SetActive(true);
            fadeTime3 -= Time.deltaTime;
        }

        if(fadeTime3 <= 0)
        {
            CutsceneStuff.SetActive(false);
            Credits.SetActive(true);
            theFinalFade -= Time.deltaTime;
        }

        if(theFinalFade <= 0)
        {
            // Build index 0; the timer stays at or below 0, so this call repeats each frame until
            // the load completes.
            SceneManager.LoadScene(0);
        }
    }

    /// <summary>
    /// Each of the three entry points starts the same sequence and only picks which destruct object
    /// the cutscene shows.
    /// </summary>
    public void DestroyFiorn()
    {
        itBegun = true;
        DestroyFiornBool = true;
    }

    public void DestroyKahal()
    {
        itBegun = true;
        DestroyKahalBool = true;
    }

    public void DestroyBoth()
    {
        itBegun = true;
        DestroyBothBool = true;
    }
}
