/*
 * Reparents this object under the target's parent, then tweens its local position, rotation and
 * scale to match the target over three seconds. When the scale tween ends, it invokes
 * onCompleteAction and kills any DOTweenAnimation on the object.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
public class MoveTransform : MonoBehaviour
{
    public UnityEvent onCompleteAction;
    public Transform target;
    
    public void SetTransform(Transform t)
    {
        target = t;
    }

    public void Anim ( ) {
        transform.SetParent(target.parent);
        transform.DOLocalMove(target.localPosition, 3.0f, false).SetEase(Ease.Linear);
        transform.DOLocalRotate( target.localEulerAngles, 3.0f, RotateMode.Fast ).SetEase(Ease.Linear);
        transform.DOScale( target.localScale, 3.0f ).SetEase( Ease.Linear ).OnComplete(()=> {
            if (onCompleteAction != null)
                this.onCompleteAction.Invoke();
            if (this.gameObject.GetComponent<DOTweenAnimation>() != null)
                this.gameObject.GetComponent<DOTweenAnimation>().DOKill();
        }); 
    }
}
