/*
 * Runs a dig-and-dump loop: touching the active pond piece picks up sand and adds a collider to
 * the next piece, and touching the trolley while holding sand shows the next trolley sand pile.
 * The final drop reports the mission done instead.
 */
using UnityEngine;

public class  ExcavatorHandDigging : MonoBehaviour {

    public GameObject[] pondObjects;

    public GameObject[] sandInTroley;
    public GameObject sandInHand;

    public GameObject arrowInTroley;
    public GameObject arrowInPond;

    string[] pondObjectsName;

    public ParticleSystem sandParticle;

    int dropCount;

    bool picked;

    void Start () {

        pondObjectsName = new string[pondObjects.Length];

        for (int i = pondObjects.Length - 1; i >= 0; i--)
        {
            pondObjectsName[i] = pondObjects[i].name;
        }

        // Only pond object 0 gets a collider at first; later ones get theirs as pieces are picked.
        ActiveCollider(dropCount);
		
	}

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Troley" && picked == true)
        {
            DropIt();
        }

        for (int i = 0; i < pondObjectsName.Length; i++)
        {
            if (other.name == pondObjectsName[i]  && picked == false)
            {
                PickIt(other.gameObject);
                picked = true;
                
                break;
            }
        }

    }

    /// <summary>
    /// Only indices 0 to 3 ever receive a MeshCollider.
    /// </summary>
    void ActiveCollider(int n)
    {
        if( n < 4)
        pondObjects[n].AddComponent<MeshCollider>();
    }

    void DropIt()
    {
        arrowInPond.SetActive(true);
        arrowInTroley.SetActive(false);

        // With 4 trolley piles, drops 0 to 2 show piles and clear picked, and the fourth drop
        // finishes the mission.
        if ( dropCount < sandInTroley.Length-1)
        {

            sandParticle.Play();

            sandInHand.SetActive(false);
            sandInTroley[dropCount].SetActive(true);

        

            dropCount = dropCount + 1;
            picked = false;
        } else
        {
            arrowInPond.SetActive(false);
            arrowInTroley.SetActive(false);
            MissionAI.instance.MissionDone();
        }

       
    }

    void PickIt(GameObject gb)
    {
        arrowInPond.SetActive(false);
        arrowInTroley.SetActive(true);

        sandParticle.Play();

        gb.SetActive(false);

        sandInHand.SetActive(true);

        ActiveCollider(dropCount + 1);
    }

}
