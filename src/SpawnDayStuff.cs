/*
 * On Awake, enables one day's objects for this planet. The first visit uses element 0 and sets
 * that planet's flag; later visits use the element at the current day number.
 */
using UnityEngine;

public class SpawnDayStuff : MonoBehaviour
{
    public bool Soris;
    public bool Fiorn;

    public GameObject[] dayDatas;

    public DayCount dayCount;

    void Awake()
    {
        if(Soris == true && dayCount.hazbinOnSoris == false)
        {
            dayDatas[0].SetActive(true);
            dayCount.hazbinOnSoris = true;
        }
        else if(Soris == true && dayCount.hazbinOnSoris == true)
        {
            // Example: a return visit on day 2 enables dayDatas[2], so the array needs an entry
            // for each day reached.
            dayDatas[dayCount.dayCount].SetActive(true);
            Debug.Log("Soris not 1");
        }

        // If both planet flags are set, both blocks run and can enable two elements.
        if(Fiorn == true && dayCount.hazbinOnFiorn == false)
        {
            Debug.Log("Fiorn 1");
            dayDatas[0].SetActive(true);
            dayCount.hazbinOnFiorn = true;
        }
        else if (Fiorn == true && dayCount.hazbinOnFiorn == true)
        {
            Debug.Log("Fiorn not 1");
            dayDatas[dayCount.dayCount].SetActive(true);
        }
    }
}
