/*
 * When the object named otherName first enters this trigger, rebuilds it piece by piece. Its
 * children's local transforms are recorded, the children are moved to this object's position, and
 * then each is tweened back to its recorded pose, one after another on a growing delay. After the
 * last piece is scheduled, this object's renderer is hidden. The code waits for the last start
 * delay plus 2 s, advances HookPick, reports to MissionAI and deactivates this object. The once
 * flag limits all of this to the first matching entry.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class CageConstruction : MonoBehaviour {
    public GameObject placingPrefab;
    public GameObject otherParent;
    public string otherName;
    int total;
    int current;
    GameObject temp;
    Vector3 currentPos;
    Vector3 currentScale;
    Vector3 orgScale;
    Quaternion currentRot;
    public float timeToAdd;
    float timeToCallMissionDone = 0;
    bool once = true;
    Vector3[] initPos;
    Vector3[] initAngle;
    Vector3[] initScale;
    Transform[] childs;
    Vector3 zero = Vector3.zero;
    /// <summary>
    /// Start delay shared by every piece; each recursive step adds timeToAdd to it and it is never
    /// reset.
    /// </summary>
    float delay = 0.01f;
    void Awake()
    {
        GetComponent<BoxCollider>().isTrigger = true;
        GetComponent<Rigidbody>().isKinematic = true;
        timeToCallMissionDone = 0;
    }
    void OnTriggerEnter(Collider other)
    {
        // The name must match exactly; any other collider, or a second entry, is ignored.
        if (other.name == otherName && once)
        {
            once = false;
            temp = other.gameObject;
            //Remove Mesh Renders From Initial Grid
            temp.GetComponent<MeshRenderer>().enabled = false;
            total = temp.transform.childCount;
            current = 0;
            childs = new Transform[total];
            initPos = new Vector3[total];
            initAngle = new Vector3[total];
            initScale = new Vector3[total];
            GetOriginalTransform();
            NewConstructionMagic(0);
            //Remvoe All the Child Cages :
            for (int i = 0, c = transform.childCount; i < c; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    void GetOriginalTransform()
    {
        for (int i = 0; i < total; i++)
        {
            childs[i] = temp.transform.GetChild(i);
            //Store Original Transforms :
            initPos[i] = childs[i].localPosition;
            initAngle[i] = childs[i].localEulerAngles;
            initScale[i] = childs[i].localScale;
            //Move At 0,0,0
            childs[i].position = transform.position;
            childs[i].localEulerAngles = zero;
        }
    }
    void NewConstructionMagic(int n)
    {
        // For example, with timeToAdd 0.2 and three children, pieces start at 0.21, 0.41 and 0.61
        // s, and the final call leaves the delay at 0.81.
        delay += timeToAdd;
        if (n >= total)
        {
            //Remove Mesh Rendr(GrinidCollider-Hook)
            transform.GetComponent<MeshRenderer>().enabled = false;
            // In that example this waits 2.81 s, well past the 0.5 s tween of the last piece
            // started at 0.61 s.
            timeToCallMissionDone = delay;
            timeToCallMissionDone += 2f;
            StartCoroutine(WaitForComplete());
            return;
        }       
        childs[n].gameObject.SetActive(true);
        childs[n].DOLocalMove(initPos[n], 0.5f).SetDelay(delay);
        childs[n].DOLocalRotate(initAngle[n], 0.5f).SetDelay(delay);
        childs[n].DOScale(initScale[n], 0.5f).SetDelay(delay);
        current = n;
        current++;
        // Recursion goes one level deeper than the child count; all tweens are scheduled in this
        // single frame and then run on their delays.
        NewConstructionMagic(current);
    }
    IEnumerator WaitForComplete()
    {
        yield return new WaitForSeconds(timeToCallMissionDone);
        HookPick.instance.ActiveNextPickAble();
        MissionAI.instance.MissionDone();
        gameObject.SetActive(false);
        print("Mission Done Called from Cage Construction");
    }
}
