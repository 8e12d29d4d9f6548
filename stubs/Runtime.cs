// Stand-in for Unity's runtime services (time, input, screen, application, saved preferences,
// logging, resources, web requests, scene loading) and for its rendering, animation and audio
// components, which only keep their state: nothing is drawn and no sound is heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            deltaTime = step * timeScale;
            time += deltaTime;
        }

        internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        static bool held, nextHeld, pressed;
        static Vector3 nextPosition;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 is tracked, so any other button always reads as not held and not pressed,
        /// whereas Unity reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }

        // host: a key pressed during the next frame.
        public static void PressKey(KeyCode key) { nextKeys.Add(key); }

        // host: the mouse (or finger) from the next frame on.
        public static void SetMouse(bool down, Vector3 position) { nextHeld = down; nextPosition = position; }

        internal static void BeginFrame()
        {
            keysDown = nextKeys;
            nextKeys = new HashSet<KeyCode>();
            pressed = nextHeld && !held;
            held = nextHeld;
            mousePosition = nextPosition;
        }

        internal static void Reset() { nextKeys.Clear(); keysDown.Clear(); held = nextHeld = pressed = false; mousePosition = nextPosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;

        /// <summary>
        /// The fullscreen argument is ignored, whereas Unity also switches full-screen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Always Android, whatever machine runs the game, unlike Unity, which reports the platform
        /// it actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        // host: what OpenURL was last asked for.
        public static string openedURL { get; private set; }

        public static void OpenURL(string url) { openedURL = url; Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Only logs and the program keeps running, whereas Unity closes the player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }

        internal static void Reset() { targetFrameRate = -1; openedURL = null; }
    }

    // Kept in a JSON file so that the next start reads what the last one wrote.
    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.prefs.json";
        static Dictionary<string, string> values;

        // host: the file the preferences live in.
        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return HasKey(key) ? int.Parse(Values[key]) : 0; }
        public static string GetString(string key) { return HasKey(key) ? Values[key] : ""; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(Values));
        }

        internal static void Reset() { values = null; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() { return Engine.Components(true).OfType<T>().ToArray(); }

        /// <summary>
        /// Comes back already done, whereas Unity's unload finishes over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    // A real HTTP GET; it honours the http_proxy setting of the moment it is made.
    public sealed class WWW
    {
        readonly Task<HttpResponseMessage> request;
        string body, failure;
        bool finished;

        public WWW(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
            var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
            request = client.GetAsync(url);
        }

        internal void Wait()
        {
            if (finished) return;
            finished = true;
            try
            {
                HttpResponseMessage response = request.GetAwaiter().GetResult();
                body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.GetBaseException().Message;
            }
        }

        public string text { get { Wait(); return body; } }
        public string error { get { Wait(); return failure; } }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;
        // host: the state played last.
        public string state { get; private set; }

        public void Play(string stateName) { state = stateName; }
        /// <summary>
        /// The layer and normalizedTime arguments are ignored, so only the state name is recorded,
        /// whereas Unity would start the state at that normalized time on that layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop is called, whereas Unity clears it when a non-looping
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Mesh : Object { }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text) { this.text = text; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene loads at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName, null); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.LoadScene(sceneName, op);
            return op;
        }
    }
}
