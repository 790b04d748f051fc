/*
 * Drives a drag-to-assemble UI step: each draggable sprite i pairs with drop sprite i and 3D model
 * i through shared tags "S1", "S2", …, set in Start. Start dims every model and hides every drop
 * sprite, and 0.1 seconds later FindObjs records sprite positions, hides the models, locks all but
 * the first button and highlights model 0. Drags move the selected sprite, and a matching
 * DropZoneB calls EnableOriginal, which restores that model, advances count to the next part and
 * triggers a camera animation. After the last part, the level is completed 5 seconds later. The
 * static dropped flag on DropZoneB is how the drop outcome reaches OnEndDrag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

public class DraggableB : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    /// <summary>
    /// Seconds before the finger hint appears and the first button becomes usable.
    /// </summary>
    const float FIRST_FINGER_WAIT_TIME = 27f;

    public GameObject[] draggableSprite;

    public GameObject[] dropSprite;

    /// <summary>
    /// Home positions of the sprites, refreshed at each drag start, used to send a sprite back
    /// after a drag.
    /// </summary>
    Vector3[] spritePos;

    public GameObject[] fbx_3DModel;

    Material[] orignalMat;

    public Material yellowMaterial;

    public Material dimMaterial;

    Vector3 lastpos;

    bool event_true;

    bool dragend;

    public bool takingPos;

    public int spriteNum;

    bool once;

    public int totalParts;

    GameObject finger;

    GameObject cam;

    bool activeUpdate = false;

    private Vector3[] scaleOfModels;

    private Vector3 scaleToAdd;

    public float speed = 5;

    public Animator cameraAnimator;


    public static DraggableB instance;


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        finger = GameObject.Find("_finger");
        finger.SetActive(false);
        // Delayed so the arrays that Start allocates below already exist when FindObjs fills them.
        Invoke("FindObjs", 0.1f);
        StartCoroutine(LateActiveObject(finger, FIRST_FINGER_WAIT_TIME));
        draggableSprite[0].GetComponent<UnityEngine.UI.Button>().interactable = false;
        GameManager.instance.DelayedCall(() =>
        {
            draggableSprite[0].GetComponent<UnityEngine.UI.Button>().interactable = true;
        }, FIRST_FINGER_WAIT_TIME);

        totalParts = fbx_3DModel.Length;

        spritePos = new Vector3[totalParts];

        orignalMat = new Material[totalParts];

        scaleOfModels = new Vector3[totalParts];

        scaleToAdd = new Vector3(2, 2, 2);


        // Each array is indexed by part, so draggableSprite and dropSprite need at least
        // fbx_3DModel.Length entries.
        for (int i = 0; i < totalParts; i++)
        {
            orignalMat[i] = fbx_3DModel[i].GetComponent<MeshRenderer>().material;
            fbx_3DModel[i].GetComponent<MeshRenderer>().material = dimMaterial;


            draggableSprite[i].tag = "S" + (i + 1);

            dropSprite[i].tag = "S" + (i + 1);

            dropSprite[i].SetActive(false);
        }
    }

    IEnumerator LateActiveObject(GameObject gb, float time)
    {
        yield return new WaitForSeconds(time);
        gb.SetActive(true);
    }

    void FindObjs()
    {
        for (int i = 0; i < totalParts; i++)
        {
            spritePos[i] = draggableSprite[i].GetComponent<RectTransform>().localPosition;
            scaleOfModels[i] = fbx_3DModel[i].transform.localScale;

            fbx_3DModel[i].GetComponent<MeshRenderer>().enabled = false;
        }

        activeUpdate = true;

        for (int i = 1; i < draggableSprite.Length; i++)
        {
            draggableSprite[i].GetComponent<UnityEngine.UI.Button>().interactable = false;
        }

        HighlightTheDesiredObject(0);
    }


    /// <summary>
    /// Eases the dragged sprite toward the last pointer position; with speed 5 at 60 fps it closes
    /// about 8% of the gap per frame.
    /// </summary>
    void Update()
    {

        if (activeUpdate && event_true && spriteNum <= totalParts && draggableSprite[spriteNum] != null)
        {
            draggableSprite[spriteNum].transform.position = Vector3.Lerp(draggableSprite[spriteNum].transform.position, lastpos, Time.deltaTime * speed);
        }
    }



    /*********************************************
     * DRAGGGING A SPRITE 
     *********************************************/
    public void OnBeginDrag(PointerEventData eventData)
    {

        // A drag with no selected object throws inside the loop, and the catch ignores it.
        try
        {

            dragend = false;

            event_true = true;

            lastpos = eventData.position;
            for (int i = 0; i < totalParts; i++)
            {

                // The selected object's tag, matched against "S1", "S2", …, identifies which
                // sprite is being dragged; a placed sprite, hidden but still selected, is not.
                tagToBeFind = "S" + (i + 1).ToString();

                if (eventData.selectedObject.tag == tagToBeFind && eventData.selectedObject.activeInHierarchy)
                {

                    spriteNum = i;
                    spritePos[i] = draggableSprite[i].GetComponent<RectTransform>().localPosition;
                    dropSprite[i].SetActive(true);
                    draggableSprite[spriteNum].transform.DOScale(1.5f, 0.1f).SetEase(Ease.Flash);

                    print("Tag of Picked " + tagToBeFind);
                }

            }
            // spriteNum keeps its old value when no tag matched.
            if (spriteNum < totalParts)
                HighlightTheDesiredObject(spriteNum);

        }
        catch (NullReferenceException)
        {
            print("...Exception Handeled...");
        }
    }

    public void OnDrag(PointerEventData eventData)
    {

        dragend = false;

        lastpos = eventData.position;

    }

    /// <summary>
    /// Once EnableOriginal has pushed spriteNum to totalParts + 1, indexing dropSprite throws, and
    /// the catch stops the return tween for a sprite that was placed.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {

        try
        {
            lastpos = eventData.position;

            dragend = true;

            event_true = false;

            dropSprite[spriteNum].SetActive(false);


            // When takingPos is set, the model is hidden and the sprite is left where it was
            // released.
            if (takingPos)
            {
                fbx_3DModel[spriteNum].SetActive(false);
                return;
            }

            if (draggableSprite[spriteNum] != null)
            {
                draggableSprite[spriteNum].GetComponent<RectTransform>().DOAnchorPos(spritePos[spriteNum], 0.5f).SetEase(Ease.Flash);
                draggableSprite[spriteNum].transform.DOScale(1, 0.1f).SetEase(Ease.Flash);
            }


            // A rejected drop dims the model again; a successful one has already restored its
            // material.
            if (DropZoneB.dropped == false)
            {
                DisableHighlighter(spriteNum);
            }


        }
        catch (IndexOutOfRangeException)
        {
            print("...Exception Handeled...");

        }

    }

    public void HighlightTheDesiredObject(int n)
    {
        fbx_3DModel[n].GetComponent<MeshRenderer>().enabled = true;
        fbx_3DModel[n].GetComponent<MeshRenderer>().material = yellowMaterial;
    }

    /// <summary>
    /// Pulses the model up by 2 per axis and then down by 2 per axis, 0.5 seconds each, and repeats
    /// forever; each cycle restarts from the scale the previous cycle ended on.
    /// </summary>
    void ScaleAnim(int n, Vector3 orgSize)
    {
        fbx_3DModel[n].transform.DOScale(orgSize + scaleToAdd, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            fbx_3DModel[n].transform.DOScale(orgSize - scaleToAdd, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                ScaleAnim(n, fbx_3DModel[n].transform.localScale);
            });
        });
    }

    private void DisableHighlighter(int n)
    {
        if (n > totalParts)
        {
            return;
        }

        fbx_3DModel[n].GetComponent<Animator>().enabled = false;
        fbx_3DModel[n].GetComponent<MeshRenderer>().material = dimMaterial;
    }

    public void NotDropped()
    {
        DropZoneB.dropped = false;
    }

    public void EnableButton()
    {
        draggableSprite[count].GetComponent<UnityEngine.UI.Button>().interactable = true;
    }

    /// <summary>
    /// Called by DropZoneB for the placed part n: it restores the original material, untags the
    /// model and sets spriteNum past the end so later drag handlers ignore this part.
    /// </summary>
    public void EnableOriginal(int n)
    {
        fbx_3DModel[n].GetComponent<Animator>().enabled = false;
        fbx_3DModel[n].GetComponent<MeshRenderer>().material = orignalMat[n];
        fbx_3DModel[n].gameObject.tag = "Untagged";
        dropSprite[spriteNum].SetActive(false);

        spriteNum = totalParts + 1;

        // The 0.1-second delay keeps dropped true until the matching OnEndDrag has run.
        Invoke("NotDropped", 0.1f);


        count++;


        if (count < totalParts)
        {
            HighlightTheDesiredObject(count);

            // Each remaining sprite moves up 200 units, filling the slot the placed one left.
            for (int i = count; i < totalParts; i++)
            {
                RectTransform temp = draggableSprite[i].GetComponent<RectTransform>();
                temp.DOAnchorPosY(temp.localPosition.y + 200, 0.5f).SetEase(Ease.InBounce);
            }


        }
        if (finger.activeInHierarchy == true)
        {
            finger.SetActive(false);
        }

        print("camera State Animator : " + n);

        // The camera animator is given the index of the part just placed.
        cameraAnimator.SetInteger("CamState", n);

        if (count == totalParts)
        {
            GameManager.instance.DelayedCall(() =>
            {
                GameManager.instance.LevelComplete();
                gameObject.SetActive(false);

            }, 5);
        }
    }


    /// <summary>
    /// Number of parts placed so far; it is also the index of the next part to highlight and
    /// unlock.
    /// </summary>
    int count;
    string tagToBeFind;

    /// <summary>
    /// Waits one second; if the camera is then in the named state, the next part's button is
    /// unlocked once that clip's length has passed.
    /// </summary>
    IEnumerator Animator_States_Name(string Name)
    {
        yield return new WaitForSeconds(1);
        if (cameraAnimator.GetCurrentAnimatorStateInfo(0).IsName(Name))
        {
            float wait = cameraAnimator.GetCurrentAnimatorStateInfo(0).length;
            print("____ Name of Animation : " + Name + "____ WAIT :" + wait);
            GameManager.instance.DelayedCall(() => {
                draggableSprite[count].GetComponent<UnityEngine.UI.Button>().interactable = true;
            }, wait);
            yield return 0;
        }
    }

}
