/*
 * Reveals each Seed-tagged collider entering this trigger and reports it to Mission2AI.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Seeder : MonoBehaviour {

	private void OnTriggerEnter(Collider other) {
        if (other.tag == "Seed")
        {
            // Retagging keeps a seed from counting twice.
            other.tag = "Untagged";
            other.GetComponent<MeshRenderer>().enabled = true;

            Mission2AI.instance.SeedDone();
        }
    }
}
