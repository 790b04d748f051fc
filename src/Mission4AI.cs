/*
 * Counts drops. Each Mission4Done call bumps dropCount and hides the pointing finger. Once the
 * count reaches the number of dropZones, it schedules level completion 2 s later. The other two
 * methods toggle the first drop zone whose name matches.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
public class Mission4AI : MonoBehaviour
{
   
    public static Mission4AI instance;
    public GameObject pointingFingre;
    public GameObject[] dropZones;
    int dropCount;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
    }
    public void Mission4Done()
    {
        dropCount++;
        // Calls after the last zone also pass this check, and each schedules completion again.
        if(dropCount >= dropZones.Length)
        {
            MissionAI.instance.LateLevelComplete(2);
        }
        if(pointingFingre.activeInHierarchy)
        {
            pointingFingre.SetActive(false);
        }
    }
    /// <summary>
    /// Only the first zone with a matching name is activated; no match does nothing.
    /// </summary>
    public void ActiveDropZone(string name)
    {
        foreach(GameObject gb in dropZones)
        {
            if(gb.name == name) {
                gb.SetActive(true);
                break;
            }
        }
        return;
    }
    public void DeActiveDropZone(string name)
    {
        foreach (GameObject gb in dropZones)
        {
            if (gb.name == name)
            {
                gb.SetActive(false);
                break;
            }
        }
        return;
    }
}
