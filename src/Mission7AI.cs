/*
 * Drives the farmer's hand IK weights for picking and counts progress over objects tagged "ARoad".
 * LateMissionDone defers MissionAI's completion by the given number of seconds.
 */
using UnityEngine;
using UnityEngine.Events;

public class Mission7AI : MonoBehaviour
{
    public RootMotion.FinalIK.FullBodyBipedIK farmerBoy;
    public static Mission7AI instance;

    void Awake ( ) {
        instance = this;
    }
    
    void Start ( ) {
        // With 5 "ARoad" objects, total is 4, so four calls report 0/4 through 3/4 and the fifth
        // call completes the level.
        total = GameObject.FindGameObjectsWithTag("ARoad").Length - 1;
        current = 0;
    }

    public void RightHandPick ( ) {
        // A weight of 1 gives the hand effector full effect. NormalizeHandEffects sets both hands
        // back to 0.
        farmerBoy.solver.rightHandEffector.positionWeight = 1;
    }
    public void LeftHandPick ( ) {
        farmerBoy.solver.leftHandEffector.positionWeight = 1;
    }

    public void NormalizeHandEffects ( ) {
        farmerBoy.solver.rightHandEffector.positionWeight = 0;
        farmerBoy.solver.leftHandEffector.positionWeight = 0;
    }

    public void LateMissionDone (float time) {
        GameManager.instance.DelayedCall(()=> { 
            MissionAI.instance.MissionDone();
        }, time);
    }
    
    int total;
    int current;

    public void Mission7Done ( ) {
        if ( current < total) {
            GameManager.instance.Percentage( current, total );
            current++;
        }
        else
            GameManager.instance.LevelComplete();
    }
}
