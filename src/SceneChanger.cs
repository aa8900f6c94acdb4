/*
 * Loads a scene by build index, either on any trigger contact or through ChangeScene, which can
 * first reset or advance the shared day count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public bool PlanetSoris;
    public bool PlanetFiorn;
    public bool changeDay;
    public DayCount dayCount;
    public int sceneToLoad;
    public bool newGame;
    
    private void OnTriggerEnter(Collider other)
    {
        // No tag check, so any collider entering the trigger loads the scene.
        SceneManager.LoadScene(sceneToLoad);
    }


    public void ChangeScene()
    {
        if(newGame == true)
        {
            dayCount.dayCount = 0;
            dayCount.isFirstTimeEntering = true;
        }

        // Runs after the new-game reset, so with both flags set the day becomes 1.
        if(changeDay == true)
        {
            dayCount.dayCount += 1;
        }
        SceneManager.LoadScene(sceneToLoad);
    }
}
