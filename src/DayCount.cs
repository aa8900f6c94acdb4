/*
 * Shared asset that holds the day number and the per-planet and first-entry flags, which are read
 * across scenes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "dayData" , menuName = "dayCount")]

public class DayCount : ScriptableObject
{
    public int dayCount;
    public bool hazbinOnSoris;
    public bool hazbinOnFiorn;
    public bool isFirstTimeEntering;
}
