// Stand-in for the Unity engine's static services (not Unity's code): time, input, application, saved
// preferences, logging, sphere overlap queries, the immediate-mode GUI and WWW requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;

        public static int frameCount { get; private set; }
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get { return scale; } set { scale = value; } }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = Player.FrameTime * scale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            realtimeSinceStartup += Player.FrameTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            deltaTime = time = timeSinceLevelLoad = realtimeSinceStartup = 0f;
            scale = 1f;
        }
    }

    public enum KeyCode { A, D, Escape }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static Vector2? touch;

        // True in the one frame after the host released the key.
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
        public static Vector3 acceleration { get; internal set; }

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { position = touch.Value };
        }

        internal static void Reset()
        {
            keysUp.Clear();
            touch = null;
            acceleration = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        // The last address OpenURL was given, and whether Quit was called; the host reads them.
        public static string lastOpenedURL { get; private set; }
        public static bool quitRequested { get; private set; }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit() { quitRequested = true; }

        // As in Unity, the level is loaded at the end of the frame.
        public static void LoadLevel(string name)
        {
            if (Player.inFrame) Player.pendingLevel = name;
            else Player.LoadLevel(name);
        }

        internal static void Reset()
        {
            loadedLevelName = null;
            lastOpenedURL = null;
            quitRequested = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    // Kept in memory, written to a file on Save and read at start. The file is PLAYERPREFS_FILE, else
    // PlayerPrefs.json in the working folder.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> data = new Dictionary<string, string>();

        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json"; }
        }

        internal static void Load()
        {
            data = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(data)); }
        public static bool HasKey(string key) { return data.ContainsKey(key); }
        public static void DeleteAll() { data.Clear(); }

        private static string Get(string key, char type)
        {
            string v;
            return data.TryGetValue(key, out v) && v[0] == type ? v.Substring(2) : null;
        }

        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static void SetString(string key, string value) { data[key] = "s:" + value; }
    }

    public static class Physics
    {
        // The active colliders whose position lies within the radius and whose layer is in the mask.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Player.Objects
                .Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .Select(o => o.GetComponent<Collider>())
                .Where(c => c && c.enabled && (c.transform.position - position).sqrMagnitude <= radius * radius)
                .ToArray();
        }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    // Draws nothing; Label keeps its text for the host to show, Button is true when the host's tap for this
    // frame lies in its rectangle.
    public static class GUI
    {
        internal static Vector2? tap;

        public static GUISkin skin { get; set; } = new GUISkin();
        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text) { Player.guiLabels.Add(text); }
        public static bool Button(Rect position, string text) { return tap.HasValue && position.Contains(tap.Value); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    // Posts the form over HTTP when made and waits for the answer, so a coroutine yielding it resumes on the
    // next frame. error is null on success, as in Unity.
    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }

        public WWW(string url, WWWForm form)
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                    text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                text = string.Empty;
                error = (e.InnerException ?? e).Message;
            }
        }
    }
}
