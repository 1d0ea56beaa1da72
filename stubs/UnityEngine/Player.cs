// Stand-in for the Unity engine's player loop (not Unity's code): frames, script messages found by name,
// coroutines, end-of-frame destroys and level loading. Its public members are the host program's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public const float FrameTime = 1f / 60f;

        // Builds the named level's objects; the host registers it. Returns false for a level it does not know.
        public static Func<string, bool> sceneLoader;
        public static int exceptions;
        public static readonly List<string> guiLabels = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool loading, inFrame;
        internal static string pendingLevel;
        private static readonly List<Action> input = new List<Action>();
        private static readonly HashSet<KeyCode> keysReleased = new HashSet<KeyCode>();
        private static Vector2? nextTap;
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o).ToArray(); } }

        // A new run: no objects (nor their components), time at zero, the saved PlayerPrefs read again.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) MarkDestroyed(go);
            objects.Clear();
            scripts.Clear();
            routines.Clear();
            destroyQueue.Clear();
            input.Clear();
            keysReleased.Clear();
            nextTap = null;
            pendingLevel = null;
            exceptions = 0;
            Time.Reset();
            Input.Reset();
            Application.Reset();
            PlayerPrefs.Load();
        }

        // Input from the host reaches the scripts in the next frame, after Start and before Update.
        public static void Queue(Action action) { input.Add(action); }
        public static void ReleaseKey(KeyCode key) { keysReleased.Add(key); }
        public static void Tap(Vector2 guiPoint) { nextTap = guiPoint; }
        public static void SetTouch(Vector2? position) { Input.touch = position; }
        public static void SetTilt(float x) { Input.acceleration = new Vector3(x, 0f, 0f); }

        public static void Frame()
        {
            inFrame = true;
            Time.Advance();
            Input.keysUp = new HashSet<KeyCode>(keysReleased);
            keysReleased.Clear();
            // Scripts turned on by another's Start start in the same frame.
            MonoBehaviour[] starting;
            while ((starting = Running(false).Where(s => !s.started).ToArray()).Length > 0)
            {
                foreach (MonoBehaviour s in starting)
                {
                    s.started = true;
                    Send(s, "Start");
                }
            }
            Action[] actions = input.ToArray();
            input.Clear();
            foreach (Action a in actions) Guard("input", a);
            // No FixedUpdate is sent and no physics step runs in this stub. Unity calls
            // FixedUpdate at a fixed rate before Update.
            foreach (MonoBehaviour s in Running(true)) Send(s, "Update");
            StepCoroutines();
            foreach (MonoBehaviour s in Running(true)) Send(s, "LateUpdate");
            guiLabels.Clear();
            GUI.tap = nextTap;
            nextTap = null;
            // OnGUI runs once a frame and gets the queued tap, if any. Unity calls it at least
            // twice a frame, once for each GUI event such as layout and repaint.
            foreach (MonoBehaviour s in Running(true)) Send(s, "OnGUI");
            GUI.tap = null;
            Input.keysUp.Clear();
            inFrame = false;
            EndOfFrame();
        }

        private static MonoBehaviour[] Running(bool startedOnly)
        {
            return scripts.Where(s => s && s.awoken && s.enabled && s.gameObject.activeInHierarchy && (!startedOnly || s.started)).ToArray();
        }

        private static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadLevel(level);
            }
        }

        // Destroys the scene's objects but those kept with DontDestroyOnLoad, builds the level, then
        // Awake and OnEnable run on the scripts of its active objects.
        public static void LoadLevel(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go && go.transform.parent == null && !go.kept) DestroyNow(go);
            }
            Application.loadedLevelName = name;
            Time.timeSinceLevelLoad = 0f;
            int first = objects.Count;
            loading = true;
            bool known;
            try
            {
                known = sceneLoader != null && sceneLoader(name);
            }
            finally
            {
                loading = false;
            }
            // An unknown level still leaves the old scene destroyed and loadedLevelName set to the
            // new name. Unity logs an error and keeps the current scene.
            if (!known) Debug.Log("Level '" + name + "' is not built yet");
            foreach (GameObject go in objects.Skip(first).ToArray())
            {
                if (go && go.transform.parent == null) AwakeNew(go);
            }
            EndOfFrame();
        }

        internal static void AwakeNew(GameObject root)
        {
            foreach (MonoBehaviour s in root.GetComponentsInChildren<MonoBehaviour>())
            {
                if (s && !s.awoken && s.gameObject.activeInHierarchy) Awaken(s);
            }
        }

        internal static void Awaken(MonoBehaviour s)
        {
            s.awoken = true;
            Send(s, "Awake");
            if (s && s.enabled && s.gameObject.activeInHierarchy) Send(s, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                var s = c as MonoBehaviour;
                if (s == null || !s || loading) continue;
                if (nowActive)
                {
                    if (!s.awoken) Awaken(s);
                    else if (s.enabled) Send(s, "OnEnable");
                }
                else
                {
                    if (s.awoken && s.enabled) Send(s, "OnDisable");
                    routines.RemoveAll(r => r.owner == s);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
            }
        }

        private static void DestroyNow(Object o)
        {
            if (!o) return;
            var go = o as GameObject;
            if (go == null)
            {
                var c = (Component)o;
                var s = c as MonoBehaviour;
                if (s != null)
                {
                    if (s.awoken && s.enabled && c.gameObject.activeInHierarchy) Send(s, "OnDisable");
                    if (s.awoken) Send(s, "OnDestroy");
                    routines.RemoveAll(r => r.owner == s);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            MonoBehaviour[] all = go.GetComponentsInChildren<MonoBehaviour>(true);
            if (go.activeInHierarchy) ActiveChanged(go, false);
            foreach (MonoBehaviour s in all)
            {
                if (s.awoken) Send(s, "OnDestroy");
            }
            go.transform.parentTransform(null);
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                routines.RemoveAll(r => r.owner == c);
            }
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { owner = owner, routine = routine, method = method, startFrame = Time.frameCount };
            routines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            bool more = false;
            Guard(c.owner.GetType().Name + " coroutine", () => more = c.routine.MoveNext());
            if (!more)
            {
                c.done = true;
                routines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            var seconds = c.wait as WaitForSeconds;
            if (seconds != null) c.resumeAt = Time.time + seconds.seconds;
        }

        // yield null resumes on the next frame; WaitForSeconds in scaled time; a Coroutine when it is done;
        // a WWW is done when it is made.
        private static void StepCoroutines()
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (!routines.Contains(c)) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(c);
                    continue;
                }
                if (c.startFrame == Time.frameCount && c.wait == null) continue;
                if (c.wait is WaitForSeconds && Time.time < c.resumeAt) continue;
                if (c.wait is Coroutine && !((Coroutine)c.wait).done) continue;
                Step(c);
            }
        }

        // Sends a message to every script on the object, as the physics engine and NGUI do.
        public static void SendMessage(GameObject go, string message, object argument = null)
        {
            foreach (MonoBehaviour s in go.components.OfType<MonoBehaviour>().ToArray()) Send(s, message, argument);
        }

        // Calls a script's method by name whatever its access, as Unity calls its messages.
        public static object Send(MonoBehaviour s, string name, object argument = null)
        {
            MethodInfo m = Method(s.GetType(), name);
            if (m == null) return null;
            object result = null;
            Guard(s.GetType().Name + "." + name, () => result = m.Invoke(s, m.GetParameters().Length == 0 ? null : new[] { argument }));
            return result;
        }

        private static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            methods[key] = found;
            return found;
        }

        // An exception in a script is printed and the frame goes on, as in Unity.
        private static void Guard(string where, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                exceptions++;
                Console.WriteLine("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
            }
        }
    }
}
