// The start: plays the host's part. It builds the game's scenes as Unity would load them, plays
// level 1 by driving a vehicle through its checkpoints, and prints what the game shows.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    static void Main()
    {
        // The main menu scene, with the kept ad SDK.
        var menuScene = Make("MainMenu", null, false);
        var selection = Make("LevelSelection", menuScene.transform).AddComponent<LevelSelection>();
        selection.pleaseWait = Make("PleaseWait", menuScene.transform);
        selection.mainMenu = Make("Menu", menuScene.transform, false);
        selection.levelSelection = Make("Levels", menuScene.transform);
        selection.levels = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            selection.levels[i] = Make("Level" + (i + 1), selection.levelSelection.transform).AddComponent<Button>();
            Make("Lock", selection.levels[i].transform);
        }
        var sdkObject = Make("ZalrefenSdk", null, false);
        var sdk = sdkObject.AddComponent<ZalrefenSdk>();
        sdk.ZalrefenCrossPromo = Make("CrossPromo", Make("Prefabs", menuScene.transform, false).transform);
        sdk.ZalrefenCrossPromo.AddComponent<CrossPromo>();
        Make("Promo", sdk.ZalrefenCrossPromo.transform, false);
        sdk.adSequences = new[] { new AdSequence { adSequence = new[] { AdNetwork.SABLOINTERSTITIAL } } };
        sdkObject.SetActive(true);
        menuScene.SetActive(true);
        Host.Run(0.5f);
        for (int i = 0; i < 3; i++)
            Console.WriteLine("> Level " + (i + 1) + (selection.levels[i].enabled ? " open" : " locked"));
        selection.btnSelectLevel(1);
        Console.WriteLine("> Scene " + SceneManager.GetActiveScene().name + ", level " + Preferences.Instance.Level);

        // The gameplay scene: level 1 has two checkpoints, each an objective.
        var scene = Make("Gameplay", null, false);
        var gm = Make("GameManager", scene.transform).AddComponent<GameManager>();
        gm.pnGamePlay = Make("GamePlay", scene.transform);
        gm.pnLevelComplete = Make("LevelComplete", scene.transform, false);
        gm.nextButton = Make("Next", gm.pnLevelComplete.transform);
        gm.pnPleaseWait = Make("PleaseWait", scene.transform);
        gm.pnPleaseWait.AddComponent<Image>();
        gm.btnSetting = Make("Setting", scene.transform);
        gm.msnBriefing = Make("Briefing", scene.transform, false);
        var briefing = Make("Text", gm.msnBriefing.transform).AddComponent<Text>();
        gm.percentage = Make("Percentage", scene.transform);
        gm.percentText = Make("Text", gm.percentage.transform).AddComponent<Text>();
        gm.percentImg = Make("Fill", gm.percentage.transform).AddComponent<Image>();
        gm.levelManager = Make("LevelManager", scene.transform).AddComponent<LevelManager>();
        gm.levelManager.Levels = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            gm.levelManager.Levels[i] = Make("Level" + (i + 1), scene.transform, false);
            var ai = gm.levelManager.Levels[i].AddComponent<MissionAI>();
            ai.activePercent = true;
            ai.onStartStatement = "Drive the tractor to the barn.";
            ai.missionObjectives = new[]
            {
                new MissionAI.MissionObjectives { objectiveBriefing = "Well done. Now drive to the field." },
                new MissionAI.MissionObjectives { objectiveBriefing = "The field is reached." },
            };
        }
        var level = gm.levelManager.Levels[0].transform;
        for (int i = 1; i <= 2; i++)
        {
            var checkpoint = Make("Checkpoint" + i, level, false);
            checkpoint.transform.position = new Vector3(10 * i, 0, 0);
            checkpoint.AddComponent<OnTriggerAction>().On_Trigger.AddListener(() => MissionAI.instance.MissionDone());
            checkpoint.SetActive(true);
        }
        var tractor = Make("Tractor", level);
        tractor.AddComponent<Rigidbody>();
        tractor.AddComponent<BoxCollider>();
        scene.SetActive(true);

        string shown = null, percent = null;
        for (int frame = 0; frame < 60 * 60 && !gm.pnLevelComplete.activeSelf; frame++)
        {
            tractor.transform.position += new Vector3(0.1f, 0, 0);
            Host.Frame();
            if (gm.msnBriefing.activeSelf && briefing.text != shown) Console.WriteLine("> Briefing: " + (shown = briefing.text));
            if (gm.percentage.activeSelf && gm.percentText.text != "" && gm.percentText.text != percent) Console.WriteLine("> Done: " + (percent = gm.percentText.text) + "%");
        }
        if (!gm.pnLevelComplete.activeSelf) throw new Exception("level 1 did not complete");
        Console.WriteLine("> Level complete. Levels open: " + Preferences.Instance.LevelUnlock);
    }
}
