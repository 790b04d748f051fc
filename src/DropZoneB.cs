/*
 * Drop target for one part: it accepts a DraggableB sprite only when the tags are equal, then
 * hides the sprite, stops this zone catching further drops and hands the index to EnableOriginal.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class DropZoneB : MonoBehaviour, IDropHandler {


    /// <summary>
    /// Shared by all zones; it is cleared in Start and by DraggableB.NotDropped.
    /// </summary>
    public static bool dropped;

    public void Start()
    {
        dropped = false;
    }

    public void OnDrop(PointerEventData eventData)
    {

        DraggableB draggableSript = eventData.pointerDrag.GetComponent<DraggableB>();

        if (DraggableB.instance.spriteNum <= DraggableB.instance.totalParts)
        {
            if (gameObject.tag == draggableSript.draggableSprite[draggableSript.spriteNum].gameObject.tag)
            {
                draggableSript.draggableSprite[draggableSript.spriteNum].SetActive(false);
                gameObject.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
                dropped = true;
                // The loop calls EnableOriginal only for the index equal to spriteNum.
                for (int i = 0; i <= DraggableB.instance.totalParts; i++)
                {
                    if (i == DraggableB.instance.spriteNum)
                    {
                        DraggableB.instance.EnableOriginal(i);
                    }
                }
            }

        }
    }
}
