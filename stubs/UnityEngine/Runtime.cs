// Stand-in for the rest of the Unity engine that the scripts call: time, input, application, log,
// PlayerPrefs, WWW, rendering, animation, particles, audio and scene loading. Plain, in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime { get { return 0.02f; } }
        /// <summary>
        /// Every frame counts as exactly 1/60 s instead of the measured frame time Unity reports,
        /// so with timeScale 0.5 deltaTime is 1/120.
        /// </summary>
        public static float unscaledDeltaTime { get { return 1f / 60; } }
        public static float deltaTime { get { return Host.inFixedUpdate ? fixedDeltaTime : unscaledDeltaTime * timeScale; } }
        public static float time { get { return (float)(Host.inFixedUpdate ? Host.fixedTime : Host.time); } }
    }

    public static class Input
    {
        static bool pressed, down, up;
        static Input() { Host.resets += () => { pressed = down = up = false; mousePosition = Vector3.zero; }; }
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// The button argument is ignored: every button number reports the one button that SetMouse
        /// drives.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return down; }
        public static bool GetMouseButtonUp(int button) { return up; }

        // Stand-in only: the host moves the mouse and presses or releases its button.
        public static void SetMouse(Vector3 position, bool buttonPressed)
        {
            mousePosition = position;
            down |= buttonPressed && !pressed;
            up |= !buttonPressed && pressed;
            pressed = buttonPressed;
        }
        internal static void EndFrame() { down = up = false; }
    }

    public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer }
    public enum LogType { Error, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static Application() { Host.resets += () => { logMessageReceived = null; identifier = "com.company.game"; platform = RuntimePlatform.WindowsPlayer; }; }
        public static string identifier { get; set; } = "com.company.game";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        /// <summary>
        /// Listeners always get an empty stack trace, unlike Unity.
        /// </summary>
        internal static void Log(string message, LogType type) { logMessageReceived?.Invoke(message, "", type); }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }
        static Debug() { Host.resets += () => isDebugBuild = false; }
        public static void Log(object message) { Log(message, LogType.Log); }
        public static void LogError(object message) { Log(message, LogType.Error); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        internal static void Log(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(text);
            Application.Log(text, type);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static PlayerPrefs() { Host.resets += ints.Clear; }
        public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A real HTTP GET, through the process's proxy setting (HttpClient.DefaultProxy).
    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        readonly HttpClient client = new HttpClient();

        public WWW(string url)
        {
            client.GetAsync(url).ContinueWith(t =>
            {
                if (t.IsFaulted) error = t.Exception.GetBaseException().Message;
                else if (!t.Result.IsSuccessStatusCode) error = (int)t.Result.StatusCode + " " + t.Result.ReasonPhrase;
                else text = t.Result.Content.ReadAsStringAsync().Result;
                client.Dispose();
                isDone = true;
            });
        }
        public void Dispose() { client.Dispose(); }
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material() { }
        public Material(Material source) { color = source.color; offsets = new Dictionary<string, Vector2>(source.offsets); }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out var v) ? v : Vector2.zero; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool instanced;
        // Reading material gives this renderer its own copy, as Unity does.
        public Material material
        {
            get { if (!instanced) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); instanced = true; } return sharedMaterial; }
            set { sharedMaterial = value; instanced = false; }
        }
        public Material[] materials { get { return sharedMaterial == null ? new Material[0] : new[] { material }; } }
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) ? (int)v : 0; }
        /// <summary>
        /// Always an empty state, length 0 and IsName false, whatever parameters were set.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
    }
    public struct AnimatorStateInfo
    {
        public float length;
        public bool IsName(string name) { return false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying only ever becomes true, since there is no Stop here, unlike Unity's
        /// ParticleSystem.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Debug.Log("PlayOneShot " + (clip == null ? "none" : clip.name)); }
    }
    public static class AudioListener
    {
        public static bool pause;
        static AudioListener() { Host.resets += () => pause = false; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        static string active = "";
        static SceneManager() { Host.resets += () => active = ""; }
        public static Scene GetActiveScene() { return new Scene { name = active }; }
        // Destroys every object that DontDestroyOnLoad did not keep; the host then builds the scene.
        public static void LoadScene(string name)
        {
            // Objects are destroyed at once here, while Unity's LoadScene finishes the switch on
            // the next frame.
            foreach (var g in Host.objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Host.DestroyNow(g);
            active = name;
            Debug.Log("LoadScene " + name);
        }
    }
}
