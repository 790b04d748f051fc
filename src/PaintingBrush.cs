/*
 * Paints floor tiles as the brush moves. A ray cast forward from the brush's first child recolours
 * each "Floor" object it hits and advances a progress bar. Releasing the pointer tweens the brush
 * back to its starting position, and the level completes at 99% of parentObject's children.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PaintingBrush : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    public Text workPercentValue;
    public Image workPercentFillImg;
    public Transform parentObject;
    float p, total, remaining;
    public GameObject camTrackPad;
    public GameObject pointerHand;
    Vector3 originalPos;
    Transform temp;
    Transform childr;

    void Awake ( ) {
        // The number of parentObject's children is taken as the number of tiles to paint.
        total = parentObject.childCount;
        remaining = 0;
    }
    void Start ( ) {
        childr = transform.GetChild( 0 );
        originalPos = transform.position;
        camTrackPad.SetActive( false );
    }

    void ChangeMaterial ( Transform t ) {
        // Disabling the collider keeps the ray from hitting this tile again.
        t.GetComponent<BoxCollider>().enabled = false;
        t.transform.GetComponent<MeshRenderer>().material.DOColor( new Color(0.7686f, 0.6078f, 0.4705f, 1), 0.5f ).SetEase(Ease.Linear);
        FillBar();  
    }

    public void OnPointerDown( PointerEventData eventData )
    {
        print("... Down ...");
    }

    public void OnPointerUp( PointerEventData eventdata )
    {
        print("... Up ...");
        transform.DOMove(originalPos, 1.0f);
    }

    void FixedUpdate ( ) {
        Debug.DrawRay( childr.position, Vector3.forward * 100, Color.green );
        RaycastHit hit;
        Physics.Raycast( childr.position, Vector3.forward * 100, out hit );
        if ( hit.transform != null && hit.transform.tag == "Floor" ) {
            temp = hit.transform;
            // Retagging before recolouring counts each tile only once.
            temp.gameObject.tag = "Untagged";
            ChangeMaterial( temp);
        }
    }
    public void FillBar ( ) {
        remaining ++;
        // Example: 200 tiles give 0.5% per tile, so the hand hint hides after the fifth tile and
        // the level completes at about tile 198.
        p = remaining/ total;
        workPercentValue.text = ( p * 100 ).ToString( "F1" ) + "%";
        workPercentFillImg.DOFillAmount( p, 1 );
        if ( p > 0.02f ) {
            pointerHand.SetActive( false );
        }
        if ( p >= 0.99f ) {
            GameObject.FindObjectOfType<GameManager>().LevelComplete();
        }
    }
}
