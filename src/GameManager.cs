/*
 * Controls a level scene through a static instance. It runs the please-wait fade, the mission
 * briefing text, pause and resume, the settings panel that switches the vehicle control type, a
 * countdown timer in Update and a progress percentage that can finish the level. GameOver and
 * LevelComplete exclude each other through two flags, so whichever is called first decides which
 * end panel appears. Progress is kept in Preferences.Instance.Level and LevelUnlock, checked
 * against levelManager.Levels.Length. Awake starts a five-second fade, Start resets time scale and
 * audio, and LateStart reads MissionAI.instance one second later to set up the percentage display
 * and the settings button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Events;

public class GameManager : MonoBehaviour {

    public GameObject pnLevelComplete, pnGamePlay, pnGameOver, pnPause, nextButton, rateUsButton, pnPleaseWait, controllSetting, btnSetting;
    public GameObject msnBriefing, percentage;
    public LevelManager levelManager;
    bool isCompleted, isOver;
    float playerHealth;

    public Text percentText;
    public Image percentImg;
    /// <summary>
    /// Assigned in Awake; other scripts such as the dialogue system call through it.
    /// </summary>
    public static GameManager instance;
    string lastMsg;

    private void Start()
    {
        // Resets the time scale and audio pause, which pause, settings and level complete may have
        // left set.
        Time.timeScale = 1;
        AudioListener.pause = false;

        playerHealth = 1;
        if (!levelManager)
        {
            levelManager = FindObjectOfType<LevelManager>();
        }
        // LateStart runs one second later and reads MissionAI.instance, so that must exist by
        // then.
        Invoke("LateStart", 1);
        ZalrefenSdk.Instance.HideBanner();
    }

    void LateStart()
    {
        if (MissionAI.instance.activePercent)
        {
            percentText.text = "0.0";
            percentImg.fillAmount = 0;
           
        }
        else
        {
            percentage.SetActive(false);
        }

        if (MissionAI.instance.isCarControlActive)
        {
            btnSetting.SetActive(true);
        }
        else
        {
            btnSetting.SetActive(false);
        }
    }

    private void Awake()
    {
        FadeInOut(5f);

        instance = this;

        ZalrefenSdk.Instance.ShowSequence(0);

    }

    #region UI
    public void HelpBtn()
    {
        ShowMsn(lastMsg);
    }
    /// <summary>
    /// Stores the text so HelpBtn can show it again. Tweening the scale to its current value
    /// changes nothing and acts as a five-second timer that hides the briefing; it uses scaled
    /// time, so it stops while the game is frozen.
    /// </summary>
    public void ShowMsn(string msn)
    {
        lastMsg = msn;
        msnBriefing.transform.GetChild(0).GetComponent<Text>().text = msn;
        msnBriefing.SetActive(true);
        transform.DOScale(transform.localScale, 5f).OnComplete(()=> {
            msnBriefing.SetActive(false);
        });
    }
    public void HideMsn()
    {
        msnBriefing.SetActive(false);
    }

    public void FadeInOut(float time)
    {
        // A zero-length fade sets the panel fully opaque at once, then the inner tween fades it
        // out over time seconds.
        pnPleaseWait.GetComponent<Image>().DOFade(1,0).SetEase(Ease.Linear).OnComplete(()=> {
            pnPleaseWait.GetComponent<Image>().DOFade(0, time).SetEase(Ease.Linear);
        });
    }
   

    public void btn_Next()
    {
        // Capped at the level count: with 10 levels, Level 10 stays 10.
        if (Preferences.Instance.Level < levelManager.Levels.Length)
        {
            Preferences.Instance.Level++;
        }
       
        FadeInOut(2f);
        SceneManager.LoadScene("LoadingScene");
    }

    public void btn_MainMenu()
    {
        Time.timeScale = 1;
        StartCoroutine(lateMenuGo());
        
    }

    IEnumerator lateMenuGo()
    {
        FadeInOut(2f);
        // WaitForSeconds(0) defers loading the menu to a later frame, after the fade has started.
        yield return new WaitForSeconds(0);
        SceneManager.LoadScene("MainMenu");
    }

    public void btn_Replay()
    {
        FadeInOut(2f);
        SceneManager.LoadScene("LoadingScene");
    }
    public void RewardDone()
    {
    }

    public void RewardFailed()
    {
    }

    public void btn_pause()
    {
        AudioListener.pause = true;
        pnGamePlay.SetActive(false);
        pnPause.SetActive(true);
        Time.timeScale = 0;
        ZalrefenSdk.Instance.ShowBanner();
        ZalrefenSdk.Instance.ShowSequence(1);

    }

    public void btn_resume()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
        pnGamePlay.SetActive(true);
        pnPause.SetActive(false);
        ZalrefenSdk.Instance.HideBanner();

    }

    public void btn_More_Fun()
    {
        Application.OpenURL(ZalrefenSdk.Instance.MoreFunURL());
    }

    public void btn_rate_Now()
    {
        Application.OpenURL(ZalrefenSdk.Instance.RateUsURL());
    }
    #endregion
    /// <summary>
    /// The first call sets isOver and any later call returns. If the level was already completed,
    /// no game-over panel is shown.
    /// </summary>
    public void GameOver()
    {
        if (!isOver)
        {
            isOver = true;
        }
        else { return; }
        Debug.Log("Game Over Fun");

        if (isCompleted)
        {
            return;
        }
        
        StartCoroutine(waitGameOver());
    }
    /// <summary>
    /// Mirrors GameOver: the first call wins, and it does nothing more once the game is over.
    /// </summary>
    public void LevelComplete()
    {
        if (!isCompleted)
        {
            isCompleted = true;
        }
        else { return; }
        Debug.Log("Level Complete Fun");

        if (isOver)
        {
            return;
        }
        StartCoroutine(waitlevelComplete());
    }
    IEnumerator waitlevelComplete()
    {
        Debug.Log("Level Complete");

        // Unlocks the next level only when the player beat their highest unlocked level. With
        // LevelUnlock 3 and Level 3 out of 10 it becomes 4; replaying level 2 changes nothing.
        if (Preferences.Instance.Level == Preferences.Instance.LevelUnlock && Preferences.Instance.LevelUnlock < levelManager.Levels.Length)
        {
            Preferences.Instance.LevelUnlock++;
        }

        pnGamePlay.SetActive(false);
        pnLevelComplete.SetActive(true);

        if (Preferences.Instance.Level >= levelManager.Levels.Length)
        {
            // Hides the next button on the last level.
            nextButton.SetActive(false);
        }
        yield return new WaitForSeconds(0);
        ZalrefenSdk.Instance.ShowBanner();
        ZalrefenSdk.Instance.ShowSequence(1);
        // Audio stays paused until Start runs again in the next loaded scene or btn_resume is
        // called.
        AudioListener.pause = true;
    }
    IEnumerator waitGameOver()
    {
        pnGameOver.SetActive(true);
        pnGamePlay.SetActive(false);
        yield return new WaitForSeconds(0);
        ZalrefenSdk.Instance.ShowBanner();
        ZalrefenSdk.Instance.ShowSequence(1);
    }

    public void Setting()
    {
        // Freezes the game; SetUpdate(true) runs the tween on unscaled time, so the panel still
        // slides to y 200 while paused.
        Time.timeScale = 0;
        controllSetting.transform.DOLocalMoveY(200, .5f).SetUpdate(true).SetEase(Ease.Linear);
    }
    public void Steering()
    {
        Time.timeScale = 1;
        // Each control choice resumes time, sets the RCC mobile controller type and slides the
        // panel back out to y 750.
        RCC_MobileButtons.instance.ChangeController(RCC_Settings.MobileController.SteeringWheel);
        controllSetting.transform.DOLocalMoveY(750, .5f).SetUpdate(true).SetEase(Ease.Linear);
    }
    public void Arrows()
    {
        Time.timeScale = 1;
        RCC_MobileButtons.instance.ChangeController(RCC_Settings.MobileController.TouchScreen);
        controllSetting.transform.DOLocalMoveY(750, .5f).SetUpdate(true).SetEase(Ease.Linear);

    }
    public void MobileMotion()
    {
        Time.timeScale = 1;
        RCC_MobileButtons.instance.ChangeController(RCC_Settings.MobileController.Gyro);
        controllSetting.transform.DOLocalMoveY(750, .5f).SetUpdate(true).SetEase(Ease.Linear);

    }
    public void PlayerHealth()
    {
    }

    float m_leftTime;
    bool timer;
    float Minutes, Seconds;
    Text m_text;
    public Image timerBG;
    bool timerRotate = true;
    /// <summary>
    /// Starts a countdown of laptime seconds; the text is the first child of timerBG.
    /// </summary>
    public void Timer(float laptime)
    {
        m_leftTime = laptime;
        m_text = timerBG.transform.GetChild(0).GetComponent<Text>();
        timer = true;
    }
    private void Update()
    {
        if (timer && m_leftTime > 0)
        {
            // Uses scaled delta time, so the countdown stops while paused.
            m_leftTime -= Time.deltaTime;

            Minutes = GetLeftMinutes();
            Seconds = GetLeftSeconds();

            if (m_leftTime > 0)
            {
                // timerRotate makes the 20-second shake start only once, the first frame under 20
                // s remain.
                if (m_leftTime < 20 && timerRotate)
                { timerRotate = false; timerBG.transform.DOShakePosition(20, 50f, 10, 90, false, true); }
                // Example: 75.4 s left gives Minutes 1 and Seconds 15, shown as " 1:15"; "00" pads
                // 5 seconds to "05".
                m_text.text = " " + Minutes + ":" + Seconds.ToString("00");
            }
            else
            {
                // On the frame the time passes zero it shows 0:00, calls GameOver once and stops
                // the timer.
                m_text.text = " 0:00";
                GameOver();
                timer = false;
            }
        }
    }
    private float GetInitialTime()
    {
        // Rebuilds whole seconds from the last floored minutes and seconds, e.g. 1 and 15 give 75.
        return Minutes * 60 + Seconds;
    }

    private int GetLeftMinutes()
    {
        return Mathf.FloorToInt(m_leftTime / 60);
    }

    private int GetLeftSeconds()
    {
        return Mathf.FloorToInt(m_leftTime % 60);
    }
    public void PointerDownBarrier()
    {
    }

    public void PointerUpBarrier()
    {
    }

    /// <summary>
    /// Example: 7 of 8 shows "87.5" and tweens the fill to 0.875 over half a second. The values are
    /// floats, so a total of zero gives infinity or NaN rather than an exception.
    /// </summary>
    public void Percentage(int current, int total)
    {
        float currentValue = current;
        float totalValue = total;
        float final = (currentValue / totalValue) * 100;
        percentText.text = final.ToString("F1");
        float myAmount = currentValue / totalValue;
        percentImg.DOFillAmount(myAmount, .5f).SetEase(Ease.Linear);
        // 99% or more schedules LevelComplete three seconds later; extra schedules are harmless
        // because LevelComplete ignores repeat calls.
        if (myAmount >= .99f)
            Invoke("LevelComplete", 3);
    }

    GameObject gbToActiveDeactive;
    /// <summary>
    /// SetGameObject must be called before ActiveLate or DeActiveLate; otherwise those only log a
    /// message.
    /// </summary>
    public void SetGameObject(GameObject gb)
    {
        gbToActiveDeactive = gb;
    }

    public void ActiveLate(float time)
    {
        if (gbToActiveDeactive != null)
            StartCoroutine(gbToActiveDeactive.ActiveGameObjectAfter(time));
        else
            print("GameObject not set");
    }

    public void DeActiveLate(float time)
    {
        if (gbToActiveDeactive != null)
            StartCoroutine(gbToActiveDeactive.DeActiveGameObjectAfter(time));
        else
            print("GameObject not set");
    }

    /// <summary>
    /// A time of zero or less runs the action at once in the same call; otherwise it runs after
    /// that many seconds of scaled time.
    /// </summary>
    public void DelayedCall(UnityAction action, float time)
    {
        if (time > 0)
        {
            StartCoroutine(DelayedExec(action, time));
        }
        else
            action();
    }
    IEnumerator DelayedExec(UnityAction a, float t)
    {
        yield return new WaitForSeconds(t);
        a();
    }


}
