using UnityEngine;

public class ExcavatorBeltMoving : MonoBehaviour
{
    public RCC_CarControllerV3 rcc;
    public Rigidbody rccRB;
    public Renderer rend;
    public float scrollSpeed = 0.5f;
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    void Update()
    {
        // Scrolls the track texture with time scaled by the body's world-space z velocity.
        float offset = Time.time * rccRB.velocity.z;
        rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
