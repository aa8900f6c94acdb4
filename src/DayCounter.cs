using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Has no behaviour; day changes live in SceneChanger and DialogueConsequenses.
/// </summary>
public class DayCounter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        

    }
}
