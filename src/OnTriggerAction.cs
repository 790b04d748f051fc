/*
 * Turns trigger contacts into UnityEvents, with optional effects on the entering object. On enter
 * with useTag, the first tag in otherTags that matches can, depending on the flags, destroy the
 * other object, untag it and play its CustomAnimation, run its MoveTransform, and hide its first
 * child, and then fires On_Trigger. Tagged stay fires once for the component's whole life, while
 * untagged stay fires every physics step; exit fires every time. Parking tweens
 * otherTransformForParking onto a given transform over 2 s.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class OnTriggerAction : MonoBehaviour {
   
   public bool useTag;
   public bool deActiveFirstChild;
   public bool destroyOther;
   public bool playOthersTween;
   public bool playMoveTransform;
   public string[] otherTags;
   public Transform otherTransformForParking;
   public UnityEvent On_Trigger, On_Trigger_Stay, On_Trigger_Exit;
   bool onceEnter = true;
   bool onceExit = true;
    void Awake()
    {
        // Forced to a kinematic trigger so contacts raise trigger messages instead of pushing the
        // other body.
        GetComponent<BoxCollider>().isTrigger = true;
        GetComponent<Rigidbody>().isKinematic = true; 
    }
   void OnTriggerEnter(Collider other)
   {
       
        if (useTag)
        {
            foreach (string st in otherTags)
            {
                if(other.CompareTag(st))
                {
                    // Destroy is deferred until the end of the frame, so the steps below still
                    // reach other and the event still fires.
                    if(destroyOther)
                    {
                        Destroy(other.gameObject);
                    }
                    if(playOthersTween)
                    {
                        // Clearing the tag stops the same object from matching again in tagged
                        // mode.
                        other.tag = "Untagged";
                        other.GetComponent<CustomAnimation>().Play();
                    }
                    if(playMoveTransform)
                    {
                        other.GetComponent<MoveTransform>().Anim();
                    }
                    if(other.transform.childCount>0  && deActiveFirstChild)
                    {
                        other.transform.GetChild(0).gameObject.SetActive(false);
                    }
                    On_Trigger.Invoke();
                    break;
                }                                               
            }
        }
        // With useTag off, every entering object fires On_Trigger, but none of the effect flags
        // apply.
        if (!useTag)
        {
            On_Trigger.Invoke();
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (useTag)
        {
            foreach (string st in otherTags)
            {
                // onceEnter is only cleared here and never reset, so tagged stay fires once in
                // total.
                if (other.CompareTag(st) && onceEnter)
                {
                    onceEnter = false;
                    On_Trigger_Stay.Invoke();
                    break;
                }
            }
        }
        if (!useTag)
        {
            On_Trigger_Stay.Invoke();
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (useTag)
        {
            foreach (string st in otherTags)
            {
                if (other.CompareTag(st))
                {                    
                    On_Trigger_Exit.Invoke();
                    break;
                }
            }
        }
        if (!useTag)
        {
            On_Trigger_Exit.Invoke();
        }
    }
   public void Parking(Transform parkTransform)
   {
        // All constraints are frozen so that physics cannot fight the move and rotate tweens.
        if (otherTransformForParking.GetComponent<Rigidbody>() != null)
        {
            otherTransformForParking.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        }
        otherTransformForParking.DOMove(parkTransform.position, 2).SetEase(Ease.Linear);
        otherTransformForParking.DORotate(parkTransform.eulerAngles, 2).SetEase(Ease.Linear);
        if (otherTransformForParking.GetComponent<Rigidbody>() != null)
        {
            // Tweening this object's scale to its current value changes nothing and acts as a 2 s
            // timer that lifts the constraints when the park ends.
            transform.DOScale(transform.localScale, 2).OnComplete(() =>
            {
                otherTransformForParking.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            });
        }
   }
}
