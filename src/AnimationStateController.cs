/*
 * Exposes one public method that calls EnableButton on the DraggableB singleton instance.
 */
using UnityEngine;

public class AnimationStateController : MonoBehaviour
{
    public void EnableDrags()
    {
        DraggableB.instance.EnableButton();
    }


}
