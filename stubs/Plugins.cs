// Stand-ins for Final IK (RootMotion.FinalIK), Simple Waypoint System (SWS) and Realistic Car
// Controller (RCC_*): plain components that hold what the scripts set.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class IKEffector { public float positionWeight; }
    public class IKSolverFullBodyBiped
    {
        public IKEffector rightHandEffector = new IKEffector(), leftHandEffector = new IKEffector();
    }
    public class FullBodyBipedIK : MonoBehaviour { public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped(); }
    public class IKSolverCCD { public float IKPositionWeight; }
    public class CCDIK : MonoBehaviour { public IKSolverCCD solver = new IKSolverCCD(); }
}

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public float speed;
        public void ChangeSpeed(float value) { speed = value; }
    }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
}

public class RCC_Settings
{
    public enum MobileController { TouchScreen, Gyro, SteeringWheel }
}

public class RCC_MobileButtons : MonoBehaviour
{
    public static RCC_MobileButtons instance;
    public RCC_Settings.MobileController controller;
    void Awake() { instance = this; }
    public void ChangeController(RCC_Settings.MobileController mobileController) { controller = mobileController; }
}
