using UnityEngine;

/// <summary>
/// Holds the level roots of the gameplay scene and activates the one being played, so that its
/// MissionAI wakes.
/// </summary>
public class LevelManager : MonoBehaviour {

    public GameObject[] Levels;

    void Awake()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            Levels[i].SetActive(i == Preferences.Instance.Level - 1);
        }
    }
}
