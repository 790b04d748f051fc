/*
 * Base class for the scene tests. The constructor resets Host, records every log message and
 * creates an inactive "Scene" root. Make, Add and Box build objects under that root, so none of
 * them starts until Play activates it. Sdk and Gameplay assemble the ad SDK and the GameManager,
 * LevelManager and MissionAI set that the gameplay tests rely on, and Briefing reads the shown
 * objective text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds scenes as the game's scenes hold them: objects under an inactive root, fields set, then
// the root activated. Fails a test whose scripts threw.
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// Messages in arrival order; Logged counts the ones containing a given text.
    /// </summary>
    protected readonly List<string> log = new List<string>();
    protected GameObject root;
    protected GameManager gm;
    protected MissionAI mission;

    protected SceneTest()
    {
        Host.Reset();
        // Exceptions get the "Exception " prefix so Dispose can tell them from ordinary messages.
        Application.logMessageReceived += (m, s, t) => log.Add(t == LogType.Exception ? "Exception " + m : m);
        NewScene();
    }

    protected void NewScene()
    {
        root = new GameObject("Scene");
        root.SetActive(false);
    }

    /// <summary>
    /// xUnit disposes each test class instance after its test, so any exception logged during the
    /// test fails it.
    /// </summary>
    public void Dispose() { Assert.DoesNotContain(log, l => l.StartsWith("Exception")); }

    protected GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        // Every object gets a RectTransform, so UI components such as Text, Image and Button can
        // be added to it.
        var g = new GameObject(name, typeof(RectTransform));
        // Without a parent the object goes under the scene root; local values are kept rather than
        // world position.
        g.transform.SetParent(parent ?? root.transform, false);
        // An object made inactive here stays inactive when the root is activated.
        g.SetActive(active);
        g.tag = tag;
        return g;
    }

    protected T Add<T>(string name, Transform parent = null) where T : Component { return Make(name, parent).AddComponent<T>(); }

    // A box collider of the given size at the given position.
    protected GameObject Box(string name, Vector3 position, float size = 1, string tag = "Untagged", Transform parent = null)
    {
        var g = Make(name, parent, true, tag);
        g.AddComponent<BoxCollider>();
        g.transform.position = position;
        g.transform.localScale = Vector3.one * size;
        return g;
    }

    // A kinematic trigger, parked away from the scene, that the host drives onto its targets.
    protected T Vehicle<T>(string name) where T : Component
    {
        // Parked at y 50, the same spot Visit moves a vehicle back to.
        var v = Box(name, new Vector3(0, 50, 0));
        v.AddComponent<Rigidbody>().isKinematic = true;
        v.GetComponent<BoxCollider>().isTrigger = true;
        return v.AddComponent<T>();
    }

    protected void Visit(Component vehicle, GameObject target)
    {
        // Spends 0.05 s on the target, then 0.05 s away again.
        vehicle.transform.position = target.transform.position;
        Host.Run(0.05f);
        vehicle.transform.position = new Vector3(0, 50, 0);
        Host.Run(0.05f);
    }

    /// <summary>
    /// Activating the root is what starts every active component built beneath it.
    /// </summary>
    protected void Play(float seconds = 0) { root.SetActive(true); Host.Run(seconds); }

    protected int Logged(string text) { return log.Count(l => l.Contains(text)); }

    // The main menu's kept ad SDK, with one cross-promotion prefab and two ad sequences.
    protected ZalrefenSdk Sdk(params AdSequence[] sequences) { return Sdk(null, sequences); }

    protected ZalrefenSdk Sdk(Action<ZalrefenSdk> setup, params AdSequence[] sequences)
    {
        // The promo prefab and its child sit under an inactive holder.
        var prefabs = Make("Prefabs", null, false);
        var promo = Add<CrossPromo>("CrossPromo", prefabs.transform);
        Make("Promo", promo.transform, false);
        // The SDK object is built outside the scene root and stays inactive until its fields and
        // the optional setup are applied, so it starts with them already set.
        var go = new GameObject("ZalrefenSdk");
        go.SetActive(false);
        var sdk = go.AddComponent<ZalrefenSdk>();
        sdk.ZalrefenCrossPromo = promo.gameObject;
        sdk.gpAdmobBannerID = "banner";
        sdk.gpMoreFunURL = "https://more.example";
        sdk.gpAdmobInterstitialID = "inter";
        sdk.admobBanner = true;
        // With no sequences given it gets two sequences of one EMPTY network each.
        sdk.adSequences = sequences.Length > 0 ? sequences : new[] { Seq(AdNetwork.EMPTY), Seq(AdNetwork.EMPTY) };
        setup?.Invoke(sdk);
        go.SetActive(true);
        return sdk;
    }

    protected static AdSequence Seq(params AdNetwork[] networks) { return new AdSequence { adSequence = networks }; }

    // The gameplay scene: a GameManager with its panels and texts, and a LevelManager whose levels
    // each hold a MissionAI with one objective per briefing. Returns the level being played.
    protected Transform Gameplay(int levels, params string[] briefings)
    {
        // The SDK is created only when no instance exists yet.
        if (ZalrefenSdk.Instance == null) Sdk();
        gm = Add<GameManager>("GameManager");
        // Each public GameObject field of GameManager gets a child named after it.
        // pnLevelComplete, pnGameOver, pnPause and msnBriefing start hidden.
        foreach (var f in typeof(GameManager).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            f.SetValue(gm, Make(f.Name, gm.transform, f.Name != "pnLevelComplete" && f.Name != "pnGameOver" && f.Name != "pnPause" && f.Name != "msnBriefing"));
        gm.pnPleaseWait.AddComponent<Image>();
        Add<Text>("Text", gm.msnBriefing.transform);
        gm.percentText = Add<Text>("PercentText", gm.percentage.transform);
        gm.percentImg = Add<Image>("PercentImg", gm.percentage.transform);
        gm.levelManager = Add<LevelManager>("LevelManager");
        gm.levelManager.Levels = new GameObject[levels];
        for (int i = 0; i < levels; i++)
        {
            gm.levelManager.Levels[i] = Make("Level" + (i + 1), null, false);
            var ai = gm.levelManager.Levels[i].AddComponent<MissionAI>();
            ai.onStartStatement = "Start level " + (i + 1);
            ai.missionObjectives = briefings.Select(b => new MissionAI.MissionObjectives { objectiveBriefing = b, onObjectiveComplete = new UnityEvent() }).ToArray();
            // Preferences.Instance.Level is 1-based: Level 1 selects Levels[0] as the mission.
            if (i == Preferences.Instance.Level - 1) mission = ai;
        }
        return mission.transform;
    }

    /// <summary>
    /// Null while the briefing panel is hidden, otherwise the text of its first Text child.
    /// </summary>
    protected string Briefing { get { return gm.msnBriefing.activeSelf ? gm.msnBriefing.GetComponentInChildren<Text>().text : null; } }
}
