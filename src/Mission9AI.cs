/*
 * Replaces each object tagged "Seed" with a harvestable crop clone, then counts harvested crops
 * and completes the level early. Each clone carries a hidden after-harvest child and is retagged
 * "Seed" so the tag still applies. The original seeds are destroyed.
 */
using UnityEngine;

public class Mission9AI : MonoBehaviour
{
    public static Mission9AI Instance;
    private int currentCount;
    private int total;
    private GameObject [ ] seeds;
    public GameObject beforeHarvesting;
    public GameObject afterHarvesting;
    public Transform parent;

    void Awake ( ) {
        Instance = this;
    }

    void Start ( ) {
        // total is read once from the original seeds and equals the number of clones created
        // below.
        total = GameObject.FindGameObjectsWithTag( "Seed" ).Length;
        seeds = new GameObject[ total ];
        seeds = GameObject.FindGameObjectsWithTag( "Seed" );
        for ( int i = 0; i < total; i++ ) {
            // Instantiate takes the seed's localPosition as a world position. The next lines reset
            // it as a local position under parent, with y fixed at 0.7.
            GameObject beforeClone = Instantiate( beforeHarvesting, seeds[ i ].transform.localPosition, Quaternion.identity, parent );
            GameObject afterClone = Instantiate( afterHarvesting, seeds[ i ].transform.localPosition, Quaternion.identity, beforeClone.transform );
            beforeClone.transform.localPosition = seeds[ i ].transform.localPosition;
            beforeClone.transform.localPosition = new Vector3(beforeClone.transform.localPosition.x, 0.7f, beforeClone.transform.localPosition.z);
            afterClone.transform.localPosition = new Vector3(0, -0.7969973F, -0.77f);
            afterClone.transform.localEulerAngles = new Vector3(-90, 0, 0);
            afterClone.transform.localScale = new Vector3(1, 1, 1);
            // The after-harvest clone starts hidden under its before clone.
            afterClone.SetActive( false );
            beforeClone.tag = "Seed";
            Destroy( seeds[ i ] );
        }

        currentCount = 0;
    }

    public void MissionDone ( ) {
        
        currentCount++;
        // Completes when currentCount reaches total minus 40. With 100 seeds, that is the sixtieth
        // call, after which the bar shows 100%.
        if (currentCount < total-40)
        {
            GameManager.instance.Percentage(currentCount, total);
            print("Misssion 6 Done....");
        }
        else
        {
            GameManager.instance.Percentage(total, total);
            MissionAI.instance.LateLevelComplete(5);
        }
    }
}
