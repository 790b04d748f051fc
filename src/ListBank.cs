/*
 * Singleton, set in Awake, that serves the fixed numbers 1 to 10 as strings by index, along with
 * their count.
 */
using UnityEngine;

public class ListBank : MonoBehaviour
{

    public static ListBank Instance;
    private int[] contents = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

    void Awake()
    {
        Instance = this;
    }

    public string getListContent(int index)
    {
        print(".......Index No : " + index);

        // Index 0 returns "1"; an index outside 0 to 9 throws.
        return contents[index].ToString();
    }

    public int getListLength()
    {
        return contents.Length;
    }
}
