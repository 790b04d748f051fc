/*
 * At start, replaces each object tagged Seed with a beforeSpray instance under parent, at the
 * seed's local x and z and a height of 0.7. Each instance gets a hidden afterSpray child at its
 * centre and the tag Seed, and the original seed is destroyed. MissionDone then reports progress,
 * and once the count reaches total minus 40 it reports 100% and ends the level after 5 s.
 */
using UnityEngine;
using DG.Tweening;
public class Mission6AI : MonoBehaviour {
	int currentCount;
	int total;
    public GameObject beforeSpray;
    public GameObject afterSpray;
    public Transform parent;
	GameObject[] seeds;
	public static Mission6AI Instance;
	void Awake()
	{
		Instance = this;
	}
	void Start () {
		total = GameObject.FindGameObjectsWithTag ("Seed").Length;
		seeds = new GameObject[total];
		seeds = GameObject.FindGameObjectsWithTag ("Seed");
        for (int i = 0; i < total; i++)
        {
            GameObject gb = Instantiate(beforeSpray, seeds[i].transform.localPosition, Quaternion.identity,parent);
            GameObject gs = Instantiate(afterSpray, seeds[i].transform.localPosition, Quaternion.identity, gb.transform);
            // The seed's local position is reused as a local position under parent; only x and z
            // are kept, because the next line sets the height to 0.7.
            gb.transform.localPosition = seeds[i].transform.localPosition;
            gb.transform.localPosition = new Vector3(gb.transform.localPosition.x, 0.7f, gb.transform.localPosition.z);
            gs.transform.localPosition = Vector3.zero;
            gs.SetActive(false);
            // The tag is set on the new object, so later lookups by the Seed tag find the
            // replacements.
            gb.tag = "Seed";
            Destroy(seeds[i]);
        }
		currentCount = 0;
	}
	public void MissionDone()
	{
		currentCount++;
		// For example, with 50 seeds the threshold is 10, so the 10th call completes the level.
		if(currentCount < total-40)
		{
			GameManager.instance.Percentage(currentCount,total);
			print ("Misssion 6 Done....");

		}else
		{
			GameManager.instance.Percentage(total,total);
			MissionAI.instance.LateLevelComplete(5);
		}
	}
}
