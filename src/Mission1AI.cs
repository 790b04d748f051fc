/*
 * Hands HookPick copies of this mission's pickAbles and placingObject arrays, then resets the hook
 * so that a new picking round starts.
 */
using UnityEngine;
using DG.Tweening;
public class Mission1AI : MonoBehaviour
{

    public static Mission1AI instance;
    int total;
    int current;
    public HookPick HP;
    public GameObject[] pickAbles;
    public GameObject[] placingObject;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        current = 0;
        total = pickAbles.Length;      
    }
    public void L_Start()
    {
        current = 0;
    }
    public void Mission1Done()
    {       
        HP.pickAbles = new GameObject[total];
        HP.objectsAnim = new GameObject[total];
        // placingObject must have at least as many entries as pickAbles, because total is taken
        // from pickAbles in Start.
        for(int i = 0; i<total; i++)
        {
            HP.pickAbles[i] = pickAbles[i];
            HP.objectsAnim[i] = placingObject[i];
        }
        HP.Start_Again();
        print(".......New PLACED .....");
    }
}
