/*
 * Reorganises the direct children of this transform. It can rename them, lay them out in columns,
 * delete those without a MeshFilter, pull nested descendants up to this level, normalise one scale
 * axis, or zero local position or rotation. Every public method first calls Initialize_Start,
 * which snapshots the children into allChilds and resets currentChild. Because of that, each call
 * works on the current hierarchy and the methods can be called in any order.
 */
using UnityEngine;

public class ArrangingChildObjects : MonoBehaviour
{

    [HideInInspector]
    public int rows;
    [HideInInspector]
    public int columns;

    /// <summary>
    /// Snapshot of the direct children in sibling order; later hierarchy changes are not seen until
    /// Initialize_Start runs again.
    /// </summary>
    Transform[] allChilds;
    /// <summary>
    /// Cursor used only by ArrangeAll; it starts at 1 because each placed child copies its position
    /// from the child before it.
    /// </summary>
    int currentChild;
    int totalChilds;

    [Header("Enter New Name For Childs")]
    public string newName = "default";




    void Initialize_Start()
    {
        currentChild = 1;
        totalChilds = transform.childCount;
        allChilds = new Transform[totalChilds];

        for (int i = 0; i < totalChilds; i++)
        {
            allChilds[i] = transform.GetChild(i);
        }
    }

    public void RenameTheChilds()
    {
        Initialize_Start();
        for (int i = 0; i < totalChilds; i++)
        {
            // The suffix is the zero-based sibling index, e.g. newName tile yields tile0, tile1,
            // tile2.
            allChilds[i].gameObject.name = newName + i;
        }
    }

    public void ArrangeAll()
    {
        Initialize_Start();

        // There are exactly two passes of columns children each, the second after the shifted head
        // of its column, reading index 2 * columns + 1. So this needs more than 2 * columns + 1
        // children, or the indexing goes past the end of the array.
        for (int i = 1; i < 3; i++)
        {
            for (int j = 1; j <= columns; j++)
            {
                // Each child sits one unit further along local z than the previous one, e.g. with
                // columns 3 and the head at (1,0,0), the next three land at z 1, 2 and 3.
                allChilds[currentChild].localPosition = allChilds[currentChild - 1].localPosition + new Vector3(0, 0, 1);
                currentChild++;
            }

            //after each complete down arrangement ---> shift all to next x


            ShiftAllToNextX(currentChild++);

        }
    }

    /// <summary>
    /// Moves the child at currnet one unit along x, then copies that new position onto every later
    /// child, so all remaining children start stacked on the new column head. ArrangeAll passes the
    /// index before incrementing it, so its next pass begins just after that head.
    /// </summary>
    void ShiftAllToNextX(int currnet)
    {
        for (int i = currnet; i < totalChilds; i++)
        {
            if (i == currnet)
            {
                allChilds[i].localPosition += new Vector3(1, 0, 0);
            }
            else
            {
                allChilds[i].localPosition = allChilds[i - 1].localPosition;
            }
        }
    }

    /// <summary>
    /// allChilds was captured before any destroying, so removing a child mid-loop does not change
    /// which transforms later iterations visit.
    /// </summary>
    public void DeleteEmptyObjects()
    {
        Initialize_Start();
        for (int i = 0; i < totalChilds; i++)
        {
            if (allChilds[i].gameObject.GetComponent<MeshFilter>() == null)
            {
                DestroyImmediate(allChilds[i].gameObject);
            }
        }
    }



    /// <summary>
    /// For each direct child that has children, moves its first child, that child's first child and
    /// so on directly under this transform; any other children at deeper levels stay put. Moved
    /// children are not revisited here because totalChilds was fixed beforehand.
    /// </summary>
    public void CheckEmptyObjects()
    {
        Initialize_Start();
        Transform p = transform;
        for (int i = 0; i < totalChilds; i++)
        {
            if (allChilds[i].childCount > 0)
            {
                GettingChilds(allChilds[i].GetChild(0), p);

            }
        }
    }

    void GettingChilds(Transform t, Transform p)
    {
        t.SetParent(p);
        if (t.childCount > 0)
        {
            GettingChilds(t.GetChild(0), p);
        }
    }

    /// <summary>
    /// Each Normalize method sets one local scale axis to 1 and keeps the other two, e.g. (2,3,4)
    /// becomes (1,3,4) here.
    /// </summary>
    public void Normalize_X_Scale()
    {
        Initialize_Start();
        for (int i = 0; i < totalChilds; i++)
        {
            allChilds[i].localScale = new Vector3(1, allChilds[i].localScale.y, allChilds[i].localScale.z);
        }
        Debug.Log("Normalised The X-Scale");
    }

    public void Normalize_Y_Scale()
    {
        Initialize_Start();
        for (int i = 0; i < totalChilds; i++)
        {
            allChilds[i].localScale = new Vector3(allChilds[i].localScale.x, 1, allChilds[i].localScale.z);
        }
        Debug.Log("Normalised The Y-Scale");
    }

    public void Normalize_Z_Scale()
    {
        Initialize_Start();
        for (int i = 0; i < totalChilds; i++)
        {
            allChilds[i].localScale = new Vector3(allChilds[i].localScale.x, allChilds[i].localScale.y, 1);
        }
        Debug.Log("Normalised The Z-Scale");
    }

    public void ResetPos()
    {
        Initialize_Start();
        for (int i = 0; i < totalChilds; i++)
        {
            allChilds[i].localPosition = new Vector3(0, 0, 0);
        }
    }
    public void ResetRot()
    {
        Initialize_Start();
        for (int i = 0; i < totalChilds; i++)
        {
            allChilds[i].localEulerAngles = new Vector3(0, 0, 0);
        }
    }
}
