/*
 * Moves crane parts from four input axes on each physics step: boom tilt, inner boom extension,
 * rope length and turntable rotation, each within inspector limits. Axis values are cast to int,
 * so a part moves only when its axis reads at least 1 in size. After the moves, the hook is
 * snapped to hookPos and the rope's z angle is set opposite to the boom's.
 */
using UnityEngine;

public class MobileCrane : MonoBehaviour
{
    [Header("Rotating Part")]
    public Transform rotatPart;
    public float     maxRotatePart;
    public float     minRotatePart;

    [Header("Parts of Crane")]
    public Transform bigPart;
    public Transform innerPart;
    public Transform rope;
    public Transform hookPos;
    public Transform hook;

    /// <summary>
    /// One degree on z, added or removed per physics step while the boom tilts.
    /// </summary>
    Vector3 bigPartRot = new Vector3( 0, 0, 1 );
    [Header("Limitations of crane")]
    public float     bigPartMax;
    public float     bigPartMin;
    public float     maxOutInnerPart;
    public float     minInnerPart;
    public float     ropeExtensionMaxValue;
    public float     ropeExtensionMinValue;
    public float     angle;
    private  float   yAxis;


    public int StateRotatPart;

    void Start ( ) {
        innerPartExtension = new Vector3( 0, 0, 0 );
        // yAxis tracks the rope's current y scale and is the value checked against the rope
        // limits.
        yAxis = rope.localScale.y;
    }

    void BigPartUpDown ( int n ) {
        switch ( n ) {
            case 1:
                angle = bigPart.localEulerAngles.z;
                // Euler angles come back in the range 0 to 360, so 350 becomes -10 here, which
                // lets bigPartMin be negative.
                angle = angle > 180 ? angle - 360 : angle;
                if ( angle < bigPartMax ) {
                    bigPart.localEulerAngles += bigPartRot;
                }
                break;
            case -1:
                angle = bigPart.localEulerAngles.z;
                angle = angle > 180 ? angle - 360 : angle;
                if ( angle > bigPartMin ) {
                    bigPart.localEulerAngles -= bigPartRot;
                }
                break;
        }

    }
    private Vector3 innerPartExtension;
    void InnerPartMove ( int n ) {
        switch ( n ) {
            case 1:
                if ( innerPart.transform.localPosition.x >= maxOutInnerPart )
                    return;
                // Translate works in local space by default, so the inner part slides along its
                // own x axis at 2 units per second. The limit is checked before the move, so the
                // last step can pass it slightly.
                innerPart.transform.Translate( Vector3.right * Time.deltaTime * 2.0f );
                print( "Moving Forward" );
                break;
            case -1:
                if ( innerPart.transform.localPosition.x <= minInnerPart )
                    return;
                innerPart.transform.Translate( -Vector3.right * Time.deltaTime * 2.0f );
                print( "Moving Backward" );
                break;
        }
    }

    int ropeState;

    void RopeControl ( int n ) {
        // Input 1 shortens the rope and -1 lengthens it, by 0.1 of scale per physics step. The
        // scale is rebuilt with x and z at 1 and y as the absolute value of yAxis.
        if ( n == 1 ) {
            if ( yAxis <= ropeExtensionMinValue )
                return;
            yAxis -= 0.1f;
            float t = Mathf.Abs( 0 - yAxis );
            rope.transform.localScale = new Vector3( 1, t, 1 );
        }
        if ( n == -1 ) {
            if ( yAxis >= ropeExtensionMaxValue )
                return;
            yAxis += 0.1f;
            float t = Mathf.Abs( 0 - yAxis );
            rope.transform.localScale = new Vector3( 1, t, 1 );
        }

    }

    Vector3 ropeRot;
    void RotateControl ( int n ) {
        switch ( n ) {
            case 1:
                angle = rotatPart.transform.localEulerAngles.y;
                // Uses the same wrap as the boom angle, so the turntable limits are signed degrees
                // around zero.
                angle = angle > 180 ? angle - 360 : angle;
                if ( angle < maxRotatePart ) {
                    rotatPart.localEulerAngles += new Vector3( 0, 1, 0 );
                }
                print( "........Rotate Control : " + n );
                break;
            case -1:
                angle = rotatPart.transform.localEulerAngles.y;
                angle = angle > 180 ? angle - 360 : angle;
                if ( angle > minRotatePart ) {
                    rotatPart.localEulerAngles -= new Vector3( 0, 1, 0 );
                }
                print( "........Rotate Control : " + n );
                break;
        }
    }

    private void FixedUpdate ( ) {
        BigPartUpDown( (int)ControlFreak2.CF2Input.GetAxis( "BigPart" ) );
        InnerPartMove( (int)ControlFreak2.CF2Input.GetAxis( "InnerPart" ) );
        RopeControl( (int)ControlFreak2.CF2Input.GetAxis( "Rope" ) );
        RotateControl( (int)ControlFreak2.CF2Input.GetAxis( "StateRotatPart" ) );
        hook.transform.position = hookPos.transform.position;
        rope.transform.localEulerAngles = new Vector3( 0, 0, -bigPart.localEulerAngles.z );
    }

}
