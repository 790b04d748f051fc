using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs. Levels count from 1.
/// </summary>
public class Preferences {

    static Preferences instance;

    public static Preferences Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Preferences();
            }
            return instance;
        }
    }

    // The level being played.
    public int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    // How many levels are open.
    public int LevelUnlock
    {
        get { return PlayerPrefs.GetInt("LevelUnlock", 1); }
        set { PlayerPrefs.SetInt("LevelUnlock", value); }
    }
}
