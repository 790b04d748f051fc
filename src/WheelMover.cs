/*
 * Spins this object every frame by turnSpeed times direction degrees about each selected local
 * axis. The step is per frame, so spin speed follows the frame rate.
 */
using UnityEngine;

public class WheelMover : MonoBehaviour
{
	[Header("Select any of rotation axis")]
	public bool X;
	public bool Y;
	public bool Z;

	public float turnSpeed = 10.0f;
	public float direction = 1.0f;
	// Start is called before the first frame update
	void Start()
    {
        
    }

        void Update ()
    {
        if (X)
        {
            transform.Rotate(turnSpeed * direction, 0, 0);
        }
        if (Y)
        {
            transform.Rotate(0, turnSpeed * direction, 0);
        }
        if (Z)
        {
            transform.Rotate(0, 0, turnSpeed * direction);
        }
    }
}
