using UnityEngine;
using DG.Tweening;

/// <summary>
/// Tweens this object by the end position and rotation set here, as offsets from the local pose it
/// starts with, and to the end scale set here.
/// </summary>
public class CustomAnimation : MonoBehaviour {

    public Vector3 endPosition;
    public Vector3 endRotation;
    public Vector3 endScale = Vector3.one;
    public float time = 1;
    protected Vector3 startPosition, startRotation, startScale;

    void Start()
    {
        startPosition = transform.localPosition;
        startRotation = transform.localEulerAngles;
        startScale = transform.localScale;
    }

    public void Play()
    {
        TweenTo(startPosition + endPosition, startRotation + endRotation, endScale);
    }

    protected void TweenTo(Vector3 position, Vector3 rotation, Vector3 scale)
    {
        transform.DOLocalMove(position, time);
        transform.DOLocalRotate(rotation, time);
        transform.DOScale(scale, time);
    }
}
