/*
 * Tests for the level flow, from the level-select menu through gameplay to the end screens. Each
 * test sets Preferences, builds a menu or gameplay scene with the SceneTest helpers and starts it
 * with Play, then drives the menu or GameManager methods, using Host.Run to move past delays.
 * Results are read back from panel activity, the briefing, the percentage text, Preferences, the
 * active scene name and log counts. When a test needs a second scene, it calls NewScene, and
 * ALostLevel also calls Host.Reset first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FlowTests : SceneTest
{
    /// <summary>
    /// Builds a level-select menu with three level buttons, each holding a Lock child, after
    /// storing how many levels are unlocked.
    /// </summary>
    LevelSelection Menu(int unlocked)
    {
        Preferences.Instance.LevelUnlock = unlocked;
        var menu = Add<LevelSelection>("LevelSelection");
        menu.pleaseWait = Make("PleaseWait");
        menu.mainMenu = Make("MainMenu", null, false);
        menu.levelSelection = Make("Levels");
        menu.BtnClickClip = new AudioClip { name = "click" };
        menu.levels = Enumerable.Range(1, 3).Select(i => Add<Button>("Level" + i)).ToArray();
        foreach (var b in menu.levels) Make("Lock", b.transform);
        return menu;
    }

    [Fact]
    public void ChosenLevelPlaysItsObjectivesAndUnlocksTheNext()
    {
        var menu = Menu(2);
        Sdk();
        Play(0.1f);
        // Choosing level 2 loads the loading scene; the gameplay scene is then rebuilt by hand
        // with NewScene.
        menu.btnSelectLevel(2);
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);

        NewScene();
        Gameplay(3, "First", "Second");
        mission.onComplete.AddListener(() => GameManager.instance.LevelComplete());
        Play(1.5f);
        // Only the chosen level's object, index 1 for level 2, is active.
        Assert.Equal(new[] { false, true, false }, gm.levelManager.Levels.Select(l => l.activeSelf));
        Assert.Same(mission, MissionAI.instance);
        // Each MissionDone shows the next briefing, and the third ends the mission, whose
        // completion the test routes to LevelComplete.
        mission.MissionDone();
        Assert.Equal("First", Briefing);
        mission.MissionDone();
        Assert.Equal("Second", Briefing);
        Assert.False(gm.pnLevelComplete.activeSelf);
        mission.MissionDone();
        Host.Run(0.1f);
        Assert.True(gm.pnLevelComplete.activeSelf);
        // Completing the highest unlocked level, level 2, raises LevelUnlock to 3.
        Assert.Equal(3, Preferences.Instance.LevelUnlock);
    }

    [Theory]
    [InlineData(false, new[] { true, true, false })]
    [InlineData(true, new[] { true, true, true })]
    public void ButtonsBelowLevelUnlockOpenAndDebugBuildsOpenAll(bool debug, bool[] open)
    {
        Debug.isDebugBuild = debug;
        var menu = Menu(2);
        Play(0.1f);
        // With LevelUnlock at 2, levels 1 and 2 open and level 3 stays locked, while a debug build
        // opens all three. An open button is enabled and has its lock hidden.
        Assert.Equal(open, menu.levels.Select(b => b.enabled));
        Assert.Equal(open, menu.levels.Select(b => !b.transform.GetChild(0).gameObject.activeSelf));
        Assert.False(menu.pleaseWait.activeSelf);
    }

    [Fact]
    public void SelectingALevelClicksStoresItAndLoads_BackShowsTheMenu()
    {
        var menu = Menu(3);
        Play(0.1f);
        menu.btn_back();
        Assert.True(menu.mainMenu.activeSelf);
        Assert.False(menu.levelSelection.activeSelf);
        menu.btnSelectLevel(3);
        // Two clicks are logged, one for back and one for the level choice.
        Assert.Equal(2, Logged("PlayOneShot click"));
        Assert.True(menu.pleaseWait.activeSelf);
        Assert.Equal(3, Preferences.Instance.Level);
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LevelStartShowsTheBriefingThenThePercentageAndCarSettings(bool active)
    {
        Preferences.Instance.Level = 2;
        Gameplay(2, "First");
        mission.activePercent = mission.isCarControlActive = active;
        Play(0.5f);
        // At 0.5 s the start briefing shows, and level index 0 stays inactive because level 2 is
        // chosen.
        Assert.Equal("Start level 2", Briefing);
        Assert.False(gm.levelManager.Levels[0].activeSelf);
        Host.Run(0.6f);
        // By 1.1 s the percentage, its text ("0.0" or empty) and the settings button follow the
        // mission's flags.
        Assert.Equal(active, gm.percentage.activeSelf);
        Assert.Equal(active ? "0.0" : "", gm.percentText.text);
        Assert.Equal(active, gm.btnSetting.activeSelf);
        Host.Run(4);
        // By 5.1 s the briefing has been cleared to null.
        Assert.Null(Briefing);
    }

    [Fact]
    public void ObjectivesCompleteInOrderWithEventsBriefingsAndPercentage()
    {
        Gameplay(2, "First", "Second");
        int events = 0, completes = 0;
        mission.missionObjectives[0].onObjectiveComplete.AddListener(() => events++);
        mission.onComplete.AddListener(() => completes++);
        mission.activePercent = true;
        Play(1.5f);
        mission.MissionDone();
        Assert.Equal(1, events);
        Assert.Equal("50.0", gm.percentText.text);
        // HelpBtn after HideMsn must show the current briefing again.
        gm.HideMsn();
        gm.HelpBtn();
        Assert.Equal("First", Briefing);
        mission.MissionDone();
        // The second of two objectives reaches 100.0. The first objective's event has fired only
        // once, and onComplete has not fired yet.
        Assert.Equal(("Second", "100.0", 1, 0), (Briefing, gm.percentText.text, events, completes));
        // The level completes about 3 s later: it is not complete at 2.9 s, but it is at 3.1 s,
        // and the gameplay panel is hidden by then.
        Host.Run(2.9f);
        Assert.False(gm.pnLevelComplete.activeSelf);
        Host.Run(0.2f);
        Assert.True(gm.pnLevelComplete.activeSelf);
        Assert.False(gm.pnGamePlay.activeSelf);
        // An extra MissionDone after completion leaves the completion count at one.
        mission.MissionDone();
        Assert.Equal(1, completes);
    }

    [Theory]
    [InlineData(1, 2, 2, true)]
    [InlineData(3, 3, 3, false)]
    public void OnlyTheHighestLevelUnlocksAndTheLastHidesNext(int level, int unlocked, int after, bool next)
    {
        Preferences.Instance.Level = level;
        Preferences.Instance.LevelUnlock = unlocked;
        Sdk(Seq(AdNetwork.EMPTY), Seq(AdNetwork.SABLOINTERSTITIAL));
        Gameplay(3);
        Play(0.1f);
        gm.LevelComplete();
        Host.Run(0.1f);
        // Level 1 with 2 unlocked and level 3 with 3 unlocked both leave LevelUnlock unchanged,
        // and the last of three levels hides Next.
        Assert.Equal(after, Preferences.Instance.LevelUnlock);
        Assert.Equal(next, gm.nextButton.activeSelf);
        // Completion shows the banner once, and a Promo is expected from the SABLO-only second
        // sequence.
        Assert.Equal(1, Logged("Show SmartBanner banner"));
        Assert.True(GameObject.Find("Promo"));
    }

    [Fact]
    public void ALostLevelCannotCompleteNorACompletedOneBeLost()
    {
        Gameplay(1);
        Play(0.1f);
        // Once the game is over, a later LevelComplete must not show the complete panel.
        gm.GameOver();
        gm.LevelComplete();
        Host.Run(0.1f);
        Assert.True(gm.pnGameOver.activeSelf);
        Assert.False(gm.pnLevelComplete.activeSelf);

        Host.Reset();
        NewScene();
        Gameplay(1);
        Play(0.1f);
        gm.LevelComplete();
        // The reverse also holds: after LevelComplete, GameOver must not show its panel.
        gm.GameOver();
        Host.Run(0.1f);
        Assert.False(gm.pnGameOver.activeSelf);
    }

    [Fact]
    public void TimerCountsDownShakesUnder20SecondsAndEndsTheGame()
    {
        Gameplay(1);
        gm.timerBG = Add<Image>("Timer", gm.transform);
        var text = Add<Text>("Text", gm.timerBG.transform);
        Play(0.1f);
        gm.Timer(80.7f);
        Host.Run(0.5f);
        // 80.7 s minus 0.5 s leaves 80.2 s, shown as 1:20.
        Assert.Equal(" 1:20", text.text);
        Host.Run(60);
        // At 60.5 s elapsed, 20.2 s remain and the timer has not moved. Another 0.5 s leaves 19.7
        // s, which is under 20, so it shakes.
        Assert.Equal(Vector3.zero, gm.timerBG.transform.position);
        Host.Run(0.5f);
        Assert.NotEqual(Vector3.zero, gm.timerBG.transform.position);
        Host.Run(20);
        // At zero the text stops at 0:00 and the game-over panel appears.
        Assert.Equal(" 0:00", text.text);
        Assert.True(gm.pnGameOver.activeSelf);
    }

    [Fact]
    public void PauseResumeAndTheSceneButtons()
    {
        Preferences.Instance.Level = 2;
        Gameplay(2);
        Play(0.1f);
        gm.btn_pause();
        // Pausing stops time and audio and swaps the gameplay panel for the pause panel, and
        // resume reverses all four.
        Assert.Equal((0f, true, false, true), (Time.timeScale, AudioListener.pause, gm.pnGamePlay.activeSelf, gm.pnPause.activeSelf));
        gm.btn_resume();
        Assert.Equal((1f, false, true, false), (Time.timeScale, AudioListener.pause, gm.pnGamePlay.activeSelf, gm.pnPause.activeSelf));
        Assert.Equal((1, 2), (Logged("Show SmartBanner banner"), Logged("Hide SmartBanner banner")));
        gm.btn_MainMenu();
        // The main menu loads one frame after the button.
        Assert.NotEqual("MainMenu", SceneManager.GetActiveScene().name);
        Host.Frame();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        NewScene();
        Gameplay(2);
        Play(0.1f);
        // With Level 2 of two levels, Next keeps Level at 2 and loads the loading scene.
        gm.btn_Next();
        Assert.Equal(2, Preferences.Instance.Level);
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CarSettingsSlideInWhileTimeStopsAndAChoiceSetsTheController()
    {
        Gameplay(1);
        var buttons = Add<RCC_MobileButtons>("MobileButtons");
        Play(0.1f);
        gm.Setting();
        Host.Run(0.6f);
        // Settings must have stopped time and slid the panel to y = 200 by 0.6 s.
        Assert.Equal((0f, 200f), (Time.timeScale, gm.controllSetting.transform.localPosition.y));
        gm.Steering();
        Host.Run(0.6f);
        // Choosing steering restores time, slides the panel back to y = 750 and sets the
        // controller.
        Assert.Equal((1f, 750f, RCC_Settings.MobileController.SteeringWheel), (Time.timeScale, gm.controllSetting.transform.localPosition.y, buttons.controller));
    }

    [Fact]
    public void FeedbackOpensAnEscapedMailLink()
    {
        Add<EmailSender>("Email").SendEmail();
        // Spaces in the subject and body must be escaped as %20 in the opened link.
        Assert.Equal(1, Logged("OpenURL mailto:feedback@mail.example?subject=Bad%20Review&body=***%20THIS%20IS"));
    }

    [Fact]
    public void DelayedCallsRunAfterTheirDelayOrAtOnce()
    {
        Gameplay(1);
        var target = Make("Target", null, false);
        Play(0.1f);
        gm.ActiveLate(1);
        // Without a target, ActiveLate only logs that none is set.
        Assert.Equal(1, Logged("GameObject not set"));
        gm.SetGameObject(target);
        gm.ActiveLate(1);
        int calls = 0;
        gm.DelayedCall(() => calls++, 0);
        gm.DelayedCall(() => calls++, 2);
        // A zero delay runs the call at once, while the 2 s call waits.
        Assert.Equal(1, calls);
        Host.Run(1.1f);
        Assert.True(target.activeSelf);
        gm.DeActiveLate(0.5f);
        Host.Run(1);
        Assert.False(target.activeSelf);
        // The later call has run by the last check, about 2.1 s after it was queued.
        Assert.Equal(2, calls);
    }
}
