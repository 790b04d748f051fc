/*
 * Holds one private method that prints a fixed message to the console.
 */
using UnityEngine;

public class TriggerCollisionManager : MonoBehaviour {

    void Nothing()
    {
        print("Nothing for you :D ");
    }

}
