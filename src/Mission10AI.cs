/*
 * Hands the player from a cutscene to on-foot control, then to driving. Done1 waits ten seconds,
 * then fades and enables the third-person player. Done2 fades, swaps to the car camera and
 * controls, and unlocks the car.
 */
using UnityEngine;
using UnityEngine.Events;

public class Mission10AI : MonoBehaviour
{ 
    public GameObject thirdPerson;
    public GameObject car;
    public GameObject carCamera;
    public GameObject carControls;
    public GameObject humanControls;
    public GameObject animations;
    public GameObject arrowForCar;

    private void Start ( ) {
        // The car stays locked until Done2 sets canControl back to true.
        car.GetComponent<RCC_CarControllerV3>( ).canControl = false;
    }

    public void Done1 ( ) {
        
        GameManager.instance.DelayedCall(()=> { 
            GameManager.instance.FadeInOut( 3.0f );
            animations.SetActive( false );
            thirdPerson.SetActive( true );
            humanControls.SetActive( true );
        },10);
    }
    public void Done2 ( ) {
        GameManager.instance.FadeInOut( 3.0f );
        thirdPerson.SetActive( false );
        humanControls.SetActive( false );
        carCamera.SetActive( true );
        carControls.SetActive( true );
        MissionAI.instance.CarControls( true );
        arrowForCar.SetActive( true );
        car.GetComponent<RCC_CarControllerV3>( ).canControl = true;
    }
}
