/*
 * Lets a scene wire collision responses in the Inspector through three UnityEvents. The onceEnter
 * and onceExit flags are never reset, so after the first enter or exit, later ones from any object
 * invoke nothing. Stay has no flag and fires on every contact callback.
 */
using UnityEngine;
using UnityEngine.Events;
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class OnCollisionAction : MonoBehaviour {

    public bool useTag;
    public string[] otherTags;
    public UnityEvent On_Collision, On_Collision_Stay, On_Collision_Exit;
    /// <summary>
    /// Enter and exit fire once each, and stay fires every physics step; with useTag, only for the
    /// listed tags.
    /// </summary>
    bool onceEnter = true;
    bool onceExit = true;
    void Awake()
    {
        // Being kinematic, this body only gets collision messages when the other body is a
        // non-kinematic rigidbody.
        GetComponent<Rigidbody>().isKinematic = true;
    }
    void OnCollisionEnter(Collision other)
    {
        if (useTag)
        {
            foreach (string st in otherTags)
            {
                // The flag is tested only when the tag matches, so non-matching collisions leave
                // it set for a later matching one.
                if (other.gameObject.CompareTag(st) && onceEnter)
                {
                    onceEnter = false;
                    On_Collision.Invoke();
                    break;
                }
            }
        }
        // With useTag off, every colliding object counts, but still only the first enter fires.
        if (!useTag && onceEnter)
        {
            onceEnter = false;
            On_Collision.Invoke();
        }
    }
    void OnCollisionStay(Collision other)
    {
        if (useTag)
        {
            // The loop stops at the first matching tag, so a tag listed twice still fires once per
            // step.
            foreach (string st in otherTags)
            {
                if (other.gameObject.CompareTag(st))
                {
                    On_Collision_Stay.Invoke();
                    break;
                }
            }
        }
        if (!useTag)
        {
            On_Collision_Stay.Invoke();
        }
    }
    void OnCollisionExit(Collision other)
    {
        if (useTag)
        {
            foreach (string st in otherTags)
            {
                if (other.gameObject.CompareTag(st) && onceExit)
                {
                    onceExit = false;
                    On_Collision_Exit.Invoke();
                    break;
                }
            }
        }
        // Same one-time rule as enter: only the first exit fires.
        if (!useTag && onceExit)
        {
            onceExit = false;
            On_Collision_Exit.Invoke();
        }
    }
}
