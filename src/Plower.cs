/*
 * Marks each "Field" object it enters as plowed: it retags the object, tweens its local y and
 * reports to Mission2AI.
 */
using UnityEngine;
using DG.Tweening;
public class Plower : MonoBehaviour
{
    private void OnTriggerEnter ( Collider other ) {
        if ( other.tag == "Field")
        {
            other.tag = "Untagged";
            other.transform.DOLocalMoveY(63.96344f, 0.5f, false).SetEase(Ease.Linear);
            Mission2AI.instance.PlowDone();
        }
    }
}
