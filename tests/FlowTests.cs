using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FlowTests : SceneTest
{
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
        menu.btnSelectLevel(2);
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);

        NewScene();
        Gameplay(3, "First", "Second");
        mission.onComplete.AddListener(() => GameManager.instance.LevelComplete());
        Play(1.5f);
        Assert.Equal(new[] { false, true, false }, gm.levelManager.Levels.Select(l => l.activeSelf));
        Assert.Same(mission, MissionAI.instance);
        mission.MissionDone();
        Assert.Equal("First", Briefing);
        mission.MissionDone();
        Assert.Equal("Second", Briefing);
        Assert.False(gm.pnLevelComplete.activeSelf);
        mission.MissionDone();
        Host.Run(0.1f);
        Assert.True(gm.pnLevelComplete.activeSelf);
        Assert.Equal(3, Preferences.Instance.LevelUnlock);
    }
}
