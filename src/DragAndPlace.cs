/*
 * Handles clicks on pickable objects and places the clicked one onto a floor marker. On each mouse
 * press, Update casts a ray from the camera; if it hits this object, PlaceOnFloor casts from the
 * object straight along world forward and, on a "Floor" hit, tweens the object onto that marker
 * and reports the mission done 3 seconds later. Independently, the hit object's name picks an enum
 * value, and that object's own DragAndPlace activates the matching highlight child under its
 * parentObj; releasing the mouse over an object hides it again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DragAndPlace : MonoBehaviour {
    /// <summary>
    /// Member names equal the child names that EnableHighLighter and DisableHighLighter look up
    /// under parentObj, so renaming either side breaks the lookup.
    /// </summary>
    public enum Objects {
        _Object1,
        _Object2,
        _Object3,
        _Object4,
        _Object5,
    }
    public Objects obj;

    public GameObject ChildToPlace;
    public Camera camera;
    public Transform parentObj;


    /// <summary>
    /// The ray starts at the object's own position and runs along world +Z regardless of its
    /// rotation.
    /// </summary>
    private void PlaceOnFloor() {

        Debug.DrawRay(transform.position, Vector3.forward * 100, Color.red);


        RaycastHit hit;
        Physics.Raycast(transform.position, Vector3.forward * 100, out hit);

        if (hit.transform != null && hit.transform.tag == "Floor") {
            transform.DOMove(hit.transform.position, 1);
            transform.DOScale(hit.transform.localScale, 1).SetEase(Ease.InOutSine);
            transform.DORotateQuaternion(hit.transform.rotation, 1);

            // Untagging the marker, hiding its mesh and turning off this object's collider keep
            // the same marker and object from being used twice.
            hit.transform.tag = "Untagged";
            hit.transform.GetComponent<MeshRenderer>().enabled = false;
            transform.GetComponent<BoxCollider>().enabled = false;

            StartCoroutine(WaitEND());

        }
    }

    /// <summary>
    /// The 3-second wait lets the 1-second placement tweens finish first; it then reports to the
    /// first MissionAI found in the scene.
    /// </summary>
    private IEnumerator WaitEND() {
        yield return new WaitForSeconds(3f);
        FindObjectOfType<MissionAI>().MissionDone();
    }

    private void Update() {




        if (Input.GetMouseButtonDown(0)) {


            RaycastHit hit;
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);

            // The click cast reaches 100 units; the pressed object runs its placement cast, then
            // the hit object's name picks which highlight child to show.
            if (Physics.Raycast(ray, out hit, 100.0f)) {
                // Every DragAndPlace in the scene runs this Update, but only the one that was hit
                // places itself.
                if (hit.transform == transform)
                    PlaceOnFloor();

                // The enum value is chosen here, yet the highlight is switched on the hit object's
                // component, so it uses that object's parentObj.
                switch (hit.transform.gameObject.name) {
                    case "Bat":
                        obj = Objects._Object1;
                        hit.transform.gameObject.GetComponent<DragAndPlace>().EnableHighLighter(obj);
                        break;
                    case "Board":
                        obj = Objects._Object2;
                        hit.transform.gameObject.GetComponent<DragAndPlace>().EnableHighLighter(obj);
                        break;
                    case "Golf":
                        obj = Objects._Object3;
                        hit.transform.gameObject.GetComponent<DragAndPlace>().EnableHighLighter(obj);
                        break;
                    case "Weight":
                        obj = Objects._Object4;
                        hit.transform.gameObject.GetComponent<DragAndPlace>().EnableHighLighter(obj);
                        break;




                    default:
                        break;
                }


            }
        }

        // Release mirrors the press: the object under the pointer at release time, not necessarily
        // the pressed one, has its highlight hidden.
        if (Input.GetMouseButtonUp(0)) {


            RaycastHit hit;
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 100.0f)) {

                switch (hit.transform.gameObject.name) {
                    case "Bat":
                        obj = Objects._Object1;
                        hit.transform.gameObject.GetComponent<DragAndPlace>().DisableHighLighter(obj);
                        break;
                    case "Board":
                        obj = Objects._Object2;
                        hit.transform.gameObject.GetComponent<DragAndPlace>().DisableHighLighter(obj);
                        break;
                    case "Golf":
                        obj = Objects._Object3;
                        hit.transform.gameObject.GetComponent<DragAndPlace>().DisableHighLighter(obj);
                        break;
                    case "Weight":
                        obj = Objects._Object4;
                        hit.transform.gameObject.GetComponent<DragAndPlace>().DisableHighLighter(obj);
                        break;




                    default:
                        break;
                }


            }
        }
    }

    private void EnableHighLighter(Objects ob) {

        switch (ob) {
            case Objects._Object1:
                parentObj.Find("_Object1").gameObject.SetActive(true);
                break;
            case Objects._Object2:
                parentObj.Find("_Object2").gameObject.SetActive(true);
                break;
            case Objects._Object3:
                parentObj.Find("_Object3").gameObject.SetActive(true);
                break;
            case Objects._Object4:
                parentObj.Find("_Object4").gameObject.SetActive(true);
                break;
            case Objects._Object5:
                parentObj.Find("_Object5").gameObject.SetActive(true);
                break;
        }


    }
    private void DisableHighLighter(Objects o) {
        switch (o) {
            case Objects._Object1:
                parentObj.Find("_Object1").gameObject.SetActive(false);
                break;
            case Objects._Object2:
                parentObj.Find("_Object2").gameObject.SetActive(false);
                break;
            case Objects._Object3:
                parentObj.Find("_Object3").gameObject.SetActive(false);
                break;
            case Objects._Object4:
                parentObj.Find("_Object4").gameObject.SetActive(false);
                break;
            case Objects._Object5:
                parentObj.Find("_Object5").gameObject.SetActive(false);
                break;
        }
    }
}
