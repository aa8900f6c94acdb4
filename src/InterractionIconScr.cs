/*
 * Turns this object to face the main camera every frame, and keeps a list of objects tagged Tag
 * that is taken at startup.
 */
using TMPro;
using UnityEngine;

public class InterractionIconScr : MonoBehaviour
{
    public GameObject cam;

    public GameObject Bubble;

    public GameObject[] allNPCs;
    public string Tag;

    // Start is called before the first frame update
    void Start()
    {
        // Captured once in Start, so objects given the tag later are not in the list.
        allNPCs = GameObject.FindGameObjectsWithTag(Tag);
    }

    // Update is called once per frame
    void Update()
    {
        cam = GameObject.FindWithTag("MainCamera");

            GameObject closestNPC = allNPCs[0];
        float dist = Vector3.Distance(Bubble.transform.position, closestNPC.transform.position);

        for (int i = 1; i < allNPCs.Length; i++)
            {
                float distNext = Vector3.Distance(Bubble.transform.position, allNPCs[i].transform.position);
                if (distNext < dist)
                {
                    closestNPC = allNPCs[i];
                    dist = distNext;
                }
            }
        
        // Slerp clamps t to 1: at 60 fps, t is 0.5, so the object covers half the remaining turn
        // each frame.
        transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation(cam.transform.position - transform.position), 30*Time.deltaTime);
    }
}
