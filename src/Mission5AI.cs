/*
 * Drives the farmer's hand IK. The pick methods set one hand effector's position weight to 1, so
 * the FinalIK solver pulls that hand fully to its target. NormalizeHandEffects sets both weights
 * back to 0.
 */
using UnityEngine;
using RootMotion.FinalIK;
public class Mission5AI : MonoBehaviour {
    int currentCount;
	public FullBodyBipedIK farmerBoy;
	public static Mission5AI Instance;
	void Awake()
	{
		Instance = this;
	}
	void Start () {
        
    }
	public void RightHandPick()
	{
		farmerBoy.solver.rightHandEffector.positionWeight = 1;
	}
	public void LeftHandPick()
	{
		farmerBoy.solver.leftHandEffector.positionWeight = 1;
	}
	public void NormalizeHandEffects()
	{
		farmerBoy.solver.rightHandEffector.positionWeight = 0;
		farmerBoy.solver.leftHandEffector.positionWeight = 0;
	}
    public void MissionDone()
    {

    }
	public void NextMove()
	{
	}
}
