/*
 * Runs a grabbing hook. An object tagged tagsToBePicked that enters its trigger makes the hands
 * close, and 2 s later Pick marks the object carried, swaps its tag and activates the objectsAnim
 * entry with the same name. While carried, FixedUpdate pins the object 0.75 below the hook.
 * Dropping, or a call to ActiveNextPickAble, moves count through pickAbles and enables the next
 * entry. After the last entry it asks MissionAI to finish 2 s later. The picked and once flags and
 * the instance are static, so every hook shares them.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class HookPick : MonoBehaviour {
    /// <summary>
    /// Static, so Start and Start_Again reset it for each new round.
    /// </summary>
    public static bool picked = false;
    public static bool once = true;
    public Transform rightHand;
    public Transform leftHand;
    [Header("Hook Picks the object with following tags OnTrigger ")]
    public string tagsToBePicked;    
    public GameObject[] objectsAnim;   
    public GameObject[] pickAbles;
    /// <summary>
    /// ActiveNextPickAble increments this before indexing, so it only ever enables entries from
    /// index 1 on.
    /// </summary>
    int count;
    Transform temp;
    /// <summary>
    /// Tag given to the carried object, set to Untagged in Start so that the object no longer
    /// matches tagsToBePicked.
    /// </summary>
    string tempTag;
    string orgTag;

    public static HookPick instance;
    void Awake()
    {
        instance = this;
        GetComponent<BoxCollider>().isTrigger = true;
        GetComponent<Rigidbody>().isKinematic = true;
        count = 0;
    }
    public void Start_Again()
    {
        once = true;
        picked = false;
        count = 0;
    }
    void Start()
    {
        tempTag = "Untagged";
        once = true;
        picked = false;
        rightHand = transform.Find("_Right");
        leftHand = transform.Find("_Left");
    }

    void OnTriggerEnter(Collider Other)
    {

        // The picked check stops a second grab while something is carried.
        if (Other.tag == tagsToBePicked && !picked)
        {
            temp = Other.transform;
            CloseHands();
        }

    }
    void Pick()
    {
        if (picked) return;
        once = false;
        picked = true;
        orgTag = temp.tag;
        // The original tag is kept in orgTag so that the level 5 branch of CloseHands can restore
        // it.
        temp.tag = tempTag;
        ObjectToActive(temp.gameObject.name);
        // Hides the first child of the carried object, which ActiveNextPickAble shows on the next
        // pickable.
        if (temp.childCount > 0)
        {
            temp.GetChild(0).gameObject.SetActive(false);
        }
    }  
    public void Drop()
    {
        once = true;
        picked = false;
        temp = null;
        ActiveNextPickAble();
    }
    public void OpenHands()
    {

        // Dropping first advances the pickable sequence, then the hands open over 2 s.
        if (picked)
        {
            Drop();
        }
        if (rightHand != null)
        {
            rightHand.DOLocalRotate(new Vector3(90, 0, 0), 2).SetEase(Ease.Linear);
        }
        if (leftHand != null)
        {
            leftHand.DOLocalRotate(new Vector3(-90, 0, 0), 2).SetEase(Ease.Linear);
        }

    }
    public void CloseHands()
    {

        if (rightHand != null)
        {
            rightHand.DOLocalRotate(new Vector3(0, 0, 0), 2).SetEase(Ease.Linear);
        }
        if (leftHand != null)
        {
            leftHand.DOLocalRotate(new Vector3(0, 0, 0), 2).SetEase(Ease.Linear);
        }
        // Pick runs after 2 s, the same length as the closing tween.
        GameManager.instance.DelayedCall(() => { Pick(); }, 2);
        //If Level Is 5 Means Seeds are Sowing Mission Return Acore icontroll to player from Magnetic Source
        if (Preferences.Instance.Level == 5)
        {          
            // Restores the original tag 4 s after closing, which is 2 s after Pick, even if it was
            // dropped by then.
            Transform closedOn = temp;
            GameManager.instance.DelayedCall(() => { closedOn.tag = orgTag; }, 4);
        }
        
    }
    void ObjectToActive(string naam)
    {
        foreach (GameObject gb in objectsAnim)
        {
            if (naam == gb.name)
            {
                gb.SetActive(true);
                break;
            }
        }

    }
    public void ActiveNextPickAble()
    {
        // For example, with three pickAbles, the first two calls enable indices 1 and 2, and the
        // third call reaches 3 and schedules MissionDone.
        count++;
        if (count >= pickAbles.Length)
        {
            print("Calling Mission Done Here...");
            GameManager.instance.DelayedCall(() => { MissionAI.instance.MissionDone(); }, 2);           
            return;
        }       
        pickAbles[count].GetComponent<BoxCollider>().enabled = true;
        pickAbles[count].transform.GetChild(0).gameObject.SetActive(true);
        once = true;
        picked = false;
        temp = null;
       
    }
    void FixedUpdate()
    {
        if(!once && temp != null)
        {
            // Follows in world space every physics step while once is false and something is held.
            temp.position = transform.position + new Vector3(0, -0.75f, 0);
        }
    }
}
