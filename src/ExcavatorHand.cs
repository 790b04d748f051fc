/*
 * Shows the held object, the first child, whenever this collider enters a "Well" trigger, and
 * counts those entries.
 */
using UnityEngine;

public class ExcavatorHand : MonoBehaviour {
    int n;
    Transform objectInHand;

    void Start () {
        objectInHand = this.transform.GetChild(0);
	}
	

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Well")
        {

            n = n + 1;
            objectInHand.gameObject.SetActive(true);
        }
    }

}
