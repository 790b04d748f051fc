/*
 * Activates the cars one by one in random order, starting after one second and then every
 * timeToActiveNewCar seconds.
 */
using UnityEngine;
using DG.Tweening;
public class TrafficGenerator : MonoBehaviour
{

    public float timeToActiveNewCar = 5;
    public GameObject[] cars;

    private int last;
    private int current;
    private int count;
    private int total;
    // Start is called before the first frame update
    void Start()
    {

        last = cars.Length - 1;
        Invoke("ActiveCar", 1);

        count = 0;
        total = cars.Length;
    }

    void ActiveCar()
    {
        // Stops after as many activations as there are cars.
        if (count == total)
            return;

        current = Random.Range(0, last + 1);

        // An already active pick is retried a second later, and count rises only when a car is
        // actually activated.
        if (cars[current].activeInHierarchy)
            Invoke("ActiveCar", 1);
        else
        {
            cars[current].SetActive(true);
            Invoke("ActiveCar", timeToActiveNewCar);
            count++;
            
        }
    }
}
