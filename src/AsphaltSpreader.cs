/*
 * When this collider touches an object tagged "ARoad", it paves that object and reports one
 * finished section to Mission8AI.
 */
using DG.Tweening;
using UnityEngine;

public class AsphaltSpreader : MonoBehaviour
{
    public Material asphaltMaterial;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "ARoad")
        {
            // Clearing the tag first means each road piece is counted only once.
            other.tag = "Untagged";
            other.transform.GetChild(0).DOScaleY(0, 0.5f).SetEase(Ease.Linear);
            other.gameObject.ChangeMaterial(asphaltMaterial);
            Mission8AI.instance.Mission8Done();
        }
    }
}
