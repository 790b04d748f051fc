using UnityEngine;

public class Ponit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Every point starts out unassigned.
        Assigned = false;
    }
    public bool Assigned;

    // Update is called once per frame
    void Update()
    {
        
    }
}
