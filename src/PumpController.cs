/*
 * Each frame reads the Horizontal and Vertical axes and slides MoveIt's local x and z by them,
 * clamped to the inspector limits. ShiftWeight turns the CCDIK solver fully on and runs every
 * frame while test is set. OnPumpStart shows the pump particles.
 */
using RootMotion.FinalIK;
using UnityEngine;

public class PumpController : MonoBehaviour
{
	public float horizontalMin;
	public float horizontalMax;
	[Range(1, 10)]
	public float HorizontalSpeed;

	public float VerticalMin;
	public float VerticalMax;
	
	public float xHorizontalInput;
	public float yVerticalInput;

	[Range(1, 10)]
	public float VerticalSpeed;

	public GameObject MoveIt;

	public CCDIK  WeightHandler;
	
	public GameObject PumpParticles;
	
	private Vector3 V3temp;
	private float Ftemp;

	public bool test = false;
	
	// Use this for initialization
	void Start()
	{
	}
	
	public void ProcessInput()
	{
		
		if (xHorizontalInput != 0)
		{
			V3temp = MoveIt.transform.localPosition;
			// Example: input 1, HorizontalSpeed 5 and a 0.02 second frame move x by 0.1 before
			// clamping.
			Ftemp = V3temp.x + (xHorizontalInput * Time.deltaTime * HorizontalSpeed);
			V3temp.x = Mathf.Clamp(Ftemp, horizontalMin, horizontalMax);
			MoveIt.transform.localPosition = V3temp;
		}

		if (yVerticalInput != 0)
		{
			V3temp = MoveIt.transform.localPosition;
			// The vertical axis drives MoveIt's local z, not y.
			Ftemp = V3temp.z + (yVerticalInput * Time.deltaTime * VerticalSpeed);
			V3temp.z = Mathf.Clamp(Ftemp, VerticalMin, VerticalMax);
			MoveIt.transform.localPosition = V3temp;
		}
	}

	public void ShiftWeight()
	{
		WeightHandler.solver.IKPositionWeight = 1;
	}
	
	public void GetInput()
	{
		xHorizontalInput = ControlFreak2.CF2Input.GetAxis("Horizontal");
		yVerticalInput = ControlFreak2.CF2Input.GetAxis("Vertical");
	}

	public void OnPumpStart()
	{
		PumpParticles.SetActive(true);
	}
	// Update is called once per frame
	void Update ()
	{
		if (test)
			ShiftWeight();
		GetInput();
		ProcessInput();
		
	}
}
