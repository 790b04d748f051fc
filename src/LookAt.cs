/*
 * Turns this object every frame to face whichever transform was last given to lookingObj.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public Transform lookingObj;

    public void AssigningLookAtObj ( Transform obj ) {
        lookingObj = obj;
    }
    
    private void Update ( ) {
        transform.LookAt( lookingObj );
    }

}
