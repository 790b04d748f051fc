/*
 * Counts road sections reported by AsphaltSpreader and completes the level after the last one,
 * also hiding every smallQuads entry. The target comes from the number of "Fence" objects minus
 * one.
 */
using UnityEngine;
using UnityEngine.Events;

public class Mission8AI : MonoBehaviour
{
    public static Mission8AI instance;
    private int total;
    private int current;
    public GameObject[] smallQuads;

    void Awake ( ) {
        instance = this;
    }

    void Start ( ) {
        total = GameObject.FindGameObjectsWithTag("Fence").Length-1;
        current = 0;    
    }

    public void Mission8Done ( ) { 
        
        current++;
        // The count is raised before the check, so with 5 "Fence" objects (total 4) the fourth
        // call completes the mission.
        if (current < total)
        {
            GameManager.instance.Percentage(current, total);
        }
        else {
            DeactiveAll();
            MissionAI.instance.MissionDone();
            GameManager.instance.LevelComplete();
            current = 0;
        }
    }

    void DeactiveAll ( ) {
        foreach ( var item in smallQuads) {
            item.SetActive( false );
        }
    }

}
