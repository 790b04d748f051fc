/*
 * Reacts to trigger contact with a Barrier-tagged collider by hiding it, firing particleEmmit,
 * spawning the gb prefabs nearby and reporting completion to MissionAI.
 */
using UnityEngine;
using UnityEngine.Events;

public class BreakingSideBarriers : MonoBehaviour
{

    public UnityEvent particleEmmit;
    public GameObject[] gb;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Barrier")
        {
            // Untagging before hiding means the tag check cannot pass again for this barrier.
            other.tag = "Untagged";
            other.gameObject.SetActive(false);

            particleEmmit.Invoke();

            Waste(other.transform);

            MissionAI.instance.MissionDone();

        }
    }

    void Waste(Transform other)
    {
        // Prefab i spawns offset by i on both x and z, e.g. index 2 at +2, 0, +2.
        for (int i = (gb.Length - 1); i >= 0; i--)
        {
            Vector3 v = (other.position + new Vector3(i, 0, i));
            Instantiate(gb[i], v, Quaternion.identity);
        }
    }
}
