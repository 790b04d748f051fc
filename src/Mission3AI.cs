/*
 * Tracks seed completions. Start parents a new objectToInstentiate under every object tagged Seed.
 * Each MissionDone call reports progress to GameManager. Once the count reaches total minus 40, it
 * reports 100%, plays each seed's animation and ends the level after 5 s.
 */
using UnityEngine;
using DG.Tweening;
public class Mission3AI : MonoBehaviour {
	int currentCount;
	int total;
	GameObject[] seeds;
	public GameObject objectToInstentiate;
	public static Mission3AI Instance;
	void Awake()
	{
		Instance = this;
	}
	void Start () {
		total = GameObject.FindGameObjectsWithTag ("Seed").Length;
		seeds = new GameObject[total];
		seeds = GameObject.FindGameObjectsWithTag ("Seed");
		for(int i = 0; i<total; i++)
		{
			GameObject g;
			g = Instantiate(objectToInstentiate, new Vector3(0f,-2f,0f),Quaternion.identity,seeds[i].transform);
			g.transform.localPosition = new Vector3(0f,-5f,0f);
		}
		currentCount = 0;
	}
	public void MissionDone()
	{
		currentCount++;
		// For example, with 100 seeds the first 59 calls report progress and the 60th finishes;
		// any later call runs the finish again.
		if(currentCount < total-40)
		{
			GameManager.instance.Percentage(currentCount,total);
			print ("Misssion 3 Done....");            
		}else
		{
			GameManager.instance.Percentage(total,total);
			for(int i = 0; i<total; i++)
			{
				//Active PS and Disable Place Holder
				seeds[i].transform.GetComponent<MeshRenderer>().enabled = false;
				// Each seed's first child must carry a CustomAnimationB.
				seeds[i].transform.GetChild(0).GetComponent<CustomAnimationB>().PlayAnimation();
			}
			//After 5 Secs Level Complete
			MissionAI.instance.LateLevelComplete(5);
		}   
	}
}
