/*
 * Flattens each object tagged ARoad that enters this trigger, after calling
 * Mission7AI.instance.Mission7Done.
 */
using UnityEngine;
using DG.Tweening;
public class AsphaltDropper : MonoBehaviour
{
    public GameObject placingPrefab;
    Vector3 newPos = new Vector3(0.039f, 0f, 0.062f);
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "ARoad")
        {
            // Clearing the tag makes a later entry by the same object fail the check, so it is
            // handled once.
            other.tag = "Untagged";
            Mission7AI.instance.Mission7Done();
            Transform temp = other.transform.GetChild(0);
            temp.DOScaleY(0.1f, 0.25f).SetEase(Ease.Linear);            
        }
    }
}
