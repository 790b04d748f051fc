/*
 * Animates tracks by shifting the renderer's main texture along U by the rigidbody's local forward
 * speed each frame, so reversing scrolls backward.
 */
using UnityEngine;

public class ExcavatorBeltMoving : MonoBehaviour
{
    public RCC_CarControllerV3 rcc;
    public Rigidbody rccRB;
    public Renderer rend;
    public float scrollSpeed = 0.5f;
    float offset;
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    void Update()
    {
        // Scrolls the track texture by the body's forward speed.
        offset += Time.deltaTime * rccRB.transform.InverseTransformDirection(rccRB.velocity).z;
        rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
