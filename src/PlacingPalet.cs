/*
 * Guides the player through pickAbles in order. Start turns off each entry's collider and first
 * child, then enables only the first entry and points the arrow at it. Each object tagged Palet
 * that enters this trigger is untagged, animated through MoveTransform and has its first child
 * hidden. The next pickable is then enabled and targeted.
 */
using UnityEngine;
using DG.Tweening;
public class PlacingPalet : MonoBehaviour
{
    public LookAt arrowPointer;
    public Transform[] pickAbles;
    int currentLevel;
    int currentObj;
    void Start()
    {
        currentLevel = Preferences.Instance.Level;
        // Every entry needs a BoxCollider and at least one child.
        for(int i = pickAbles.Length-1; i>=0; i--)
        {
            pickAbles[i].GetComponent<BoxCollider>().enabled = false;
            pickAbles[i].GetChild(0).gameObject.SetActive(false);
        }
        currentObj = 0;
        ActiveNext(currentObj);
    }
    void OnTriggerEnter(Collider other)
    {
        //The one is Placing Pallet
        if(other.tag == "Palet")
        {
             // Untagging stops the same pallet from counting twice.
             other.tag = "Untagged";
            other.transform.GetComponent<MoveTransform>().Anim();
            other.transform.GetChild(0).gameObject.SetActive(false);
            currentObj++;
            // After the last pickable nothing new is enabled, and the arrow keeps its last target.
            if(currentObj < pickAbles.Length)
            {
                ActiveNext(currentObj);
            }
        }
    }
    void ActiveNext(int n)
    {
        pickAbles[n].GetComponent<BoxCollider>().enabled = true;
        pickAbles[n].GetChild(0).gameObject.SetActive(true);
        // currentLevel is read in Start but plays no part in which object is targeted.
        arrowPointer.AssigningLookAtObj(pickAbles[n]);
    }
   

}
