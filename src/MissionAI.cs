/*
 * Steps a level through its objectives. Start shows the start text and fires onStart. Each
 * MissionDone call fires the current objective's event, shows its briefing if there is one,
 * advances, and reports a percentage if activePercent is set. Calls after the last objective fire
 * onComplete instead, once per call. LateLevelComplete asks GameManager to complete the level
 * after a delay, and the static instance points to the most recently awakened MissionAI.
 */
using UnityEngine;
using UnityEngine.Events;
public class MissionAI : MonoBehaviour {
    public bool isCarControlActive;
    public bool activePercent;
    [Header("\t\tOn Mission Start")]
    public string onStartStatement;
    public UnityEvent onStart;
    [Header("\t\tMission Objectives")]
    [Space(30)]
    public MissionObjectives[] missionObjectives;
    //Struct for All the mission
    [System.Serializable]
    public struct MissionObjectives
    {
        public string objectiveBriefing;
        public UnityEvent onObjectiveComplete; 
    }
    [Space(30)]
    [Header("\t\tOn Mission Complete")]
    public UnityEvent onComplete;
    public static MissionAI instance;
    private int currentObjective;
    private int totalObjectives;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        currentObjective = 0;
        totalObjectives = missionObjectives.Length;
        GameManager.instance.ShowMsn(onStartStatement);
        onStart.Invoke();
    }
    public void MissionDone()
    {
       
        if(currentObjective < totalObjectives)
        {
            // For example, with three objectives, calls 1 to 3 fire objectives 0 to 2 and report
            // 1/3, 2/3 and 3/3; the fourth call fires onComplete.
            missionObjectives[currentObjective].onObjectiveComplete.Invoke();
            if(!string.IsNullOrEmpty(missionObjectives[currentObjective].objectiveBriefing))
            {
                GameManager.instance.ShowMsn(missionObjectives[currentObjective].objectiveBriefing);
            }             
            currentObjective++;
            if(activePercent)
            {
                GameManager.instance.Percentage(currentObjective, totalObjectives);
            }           
        }
        else
        {
            onComplete.Invoke();
        }
    }
    public void LateLevelComplete(float time)
    {       
        // Invoke finds the method by its name string, so renaming LC stops the call without a
        // compile error.
        Invoke("LC", time);
    }
    void LC()
    {
        GameManager.instance.LevelComplete();
    }
    public void CarControls(bool status) {
        isCarControlActive = status;
        GameManager.instance.btnSetting.SetActive(status);
    }
    public void Percentage(bool status)
    {
        activePercent = status;
    }


}
