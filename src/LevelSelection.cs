/*
 * Sets up the level-select menu. In debug builds every level is unlocked. Buttons past
 * Preferences.Instance.LevelUnlock are disabled and their first child shown, while unlocked ones
 * hide it. Picking a level plays a click, stores the number in Preferences.Instance.Level and
 * loads LoadingScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {

    public AudioClip BtnClickClip;
    AudioSource srcBtnClick;
    public GameObject pleaseWait;

    public GameObject mainMenu, levelSelection;
    public Button[] levels;

    void Start() {
        if (Debug.isDebugBuild) {
            Preferences.Instance.LevelUnlock = levels.Length;
        }
        // The click source is added at runtime, so Start must run before PlaySound.
        srcBtnClick = gameObject.AddComponent<AudioSource>();
        Time.timeScale = 1;
        pleaseWait.SetActive(false);
        for (int i = 0; i < levels.Length; i++) {
            // LevelUnlock counts from 1 and indices from 0: with LevelUnlock 3, buttons 0 to 2 are
            // enabled.
            if (i <= (Preferences.Instance.LevelUnlock -1))
            {
                levels[i].enabled = true;
                levels[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            else {
                levels[i].enabled = false;
                levels[i].transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }

    public void btn_back() {
        PlaySound();
        mainMenu.SetActive(true);
        levelSelection.SetActive(false);
    }

    public void btnSelectLevel(int levelNum) {
        PlaySound();
        startDialog();
        pleaseWait.SetActive(true);
        Preferences.Instance.Level = levelNum;
        Application.LoadLevel("LoadingScene");
    }

    /// <summary>
    /// Only logs a message.
    /// </summary>
    public static void startDialog()
    {
        print("Start Dialouge");
    }

    public void PlaySound() {
        srcBtnClick.PlayOneShot(BtnClickClip);
    }
}
