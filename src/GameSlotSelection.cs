/*
 * Swaps the main menu buttons for the save-slot buttons when Play is pressed.
 */
using UnityEngine;

public class GameSlotSelection : MonoBehaviour
{
    public GameObject menuButtons;
    public GameObject slotButtons;

    public void PressPlay()
    {
        slotButtons.SetActive(true);
        menuButtons.SetActive(false);
    }
}
