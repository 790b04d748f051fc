/*
 * Moves four excavator joints from virtual-axis input each physics step, limited to angle ranges
 * set in the inspector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExcavatorControl : MonoBehaviour {

    [Header("Basic Excvator Controlls")]
    public Transform body;  
    public Transform lBow;
    public Transform arm;
    public Transform hand;

    public float minBody;
    public float maxBody;
    public float minLBow;
    public float maxLBow;
    public float minArm;
    public float maxArm;
    public float minHand;
    public float maxHand;

    int StateBody;
    int StateLBow;
    int StateArm;
    int StateHand;

    float angle;

    /// <summary>
    /// The hand's collider turns on only 5 seconds after start.
    /// </summary>
    IEnumerator EnableCollider()
    {
        yield return new WaitForSeconds(5);
        hand.GetComponent<BoxCollider>().enabled = true;
    }

    void Start()
    {
        StartCoroutine(EnableCollider());
    }

    private void FixedUpdate()
    {
        // Casting to int truncates, so an axis moves a joint only at full deflection, 1 or -1, and
        // partial values count as 0.
        StateBody = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorBody");
        StateLBow = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorArm");
        StateArm  = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorForeArm");
        StateHand = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorHand");

        switch (StateBody)
        {
            case 1:
                angle = body.transform.localEulerAngles.y;
                // Euler angles come back in 0 to 360, so 350 becomes -10, letting negative min
                // limits be compared directly.
                angle = angle > 180 ? angle - 360 : angle;
                if ( angle < maxBody)
                {
                    // 0.3 degrees per physics step is 15 degrees per second at the default 50 Hz
                    // step, and the hand's 1 degree is 50.
                    body.localEulerAngles += new Vector3(0, 0.3f, 0);
                }
                break;

            case -1:
                angle = body.transform.localEulerAngles.y;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle > minBody)
                {
                    body.localEulerAngles -= new Vector3(0, 0.3f, 0);
                }
                break;

            default:
                break;
        }


        switch (StateLBow)
        {
            case 1:
                angle = lBow.transform.localEulerAngles.z;
                angle = angle > 180 ? angle - 360 : angle;

                if (  angle < maxLBow)
                {
                    lBow.localEulerAngles += new Vector3(0, 0, 0.3f);
                }
                break;

            case -1:
                angle = lBow.transform.localEulerAngles.z;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle > minLBow) 
                {
                    lBow.localEulerAngles -= new Vector3(0, 0, 0.3f);
                }
                break;

            default:
                break;
        }

        switch (StateArm)
        {
            case 1:
                angle = arm.transform.localEulerAngles.z;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle < maxArm)
                {
                    arm.localEulerAngles += new Vector3(0, 0, 0.3f);
                }
                break;

            case -1:
                angle = arm.transform.localEulerAngles.z;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle > minArm)
                {
                    arm.localEulerAngles -= new Vector3(0, 0, 0.3f);
                }
                break;

            default:
                break;
        }

        switch (StateHand)
        {
            case 1:
                angle = hand.transform.localEulerAngles.z;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle < maxHand )
                {
                    hand.localEulerAngles += new Vector3(0, 0, 1f);
                }
                break;

            case -1:

                angle = hand.transform.localEulerAngles.z;
                angle = angle > 180 ? angle - 360 : angle;
                if ( angle  > minHand)
                {
                    hand.localEulerAngles -= new Vector3(0, 0, 1f);
                }
                break;

            default:
                break;
        }
    }
}
