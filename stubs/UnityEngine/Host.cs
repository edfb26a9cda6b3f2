// The host's side of the engine stand-in: what Unity's player does around the scripts. The start and
// the tests use it to register scene builders, step frames (1/60 s each), set input, click buttons
// and reset between tests. Each frame runs, in Unity's order: scene load, Start, FixedUpdate with
// trigger messages, Update, Invoke, coroutines, OnAnimatorIK, LateUpdate, end of frame, Destroy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        internal static readonly List<Task> pendingRequests = new List<Task>();
        internal static readonly List<Action> later = new List<Action>();
        internal static readonly List<string> layers = new List<string>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int loading, pendingScene = -1;
        static AsyncOperation pendingOperation;
        static DateTime lastFrame = DateTime.UtcNow;

        internal static int activeScene = -1;
        internal static string persistentDataPath;

        /// <summary>Every line Debug.Log and its siblings wrote since the last Reset.</summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>Exceptions the scripts threw inside engine callbacks (logged, as Unity does).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>URLs passed to Application.OpenURL.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>Whether Debug output is also written to stdout.</summary>
        public static bool Echo = true;
        /// <summary>Set by Application.Quit.</summary>
        public static bool Quitting { get; internal set; }
        /// <summary>Run by Reset, for stand-ins that keep static state.</summary>
        public static event Action OnReset;

        internal struct Invocation { public MonoBehaviour owner; public string method; public float at, rate; public int frame; }

        static Host()
        {
            ResetLayers();
            persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-host-data");
        }

        static void ResetLayers()
        {
            layers.Clear();
            layers.AddRange(Enumerable.Repeat("", 32));
            layers[0] = "Default"; layers[1] = "TransparentFX"; layers[2] = "Ignore Raycast"; layers[4] = "Water"; layers[5] = "UI";
            layers[8] = "Camera1"; layers[9] = "Camera2";
        }

        /// <summary>The platform the player runs as; a test may choose Android or IPhonePlayer.</summary>
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>Whether the player runs as Android or iOS, a handheld with the ad SDKs and its own save folder.</summary>
        public static bool Mobile => Platform == RuntimePlatform.Android || Platform == RuntimePlatform.IPhonePlayer;
        public static string PersistentDataPath
        {
            get { Directory.CreateDirectory(persistentDataPath); return persistentDataPath; }
            set { persistentDataPath = value; PlayerPrefs.Unload(); }
        }

        // ---- scenes ---------------------------------------------------------------------------

        /// <summary>Registers a scene builder; its build index is the registration order.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add((name, build));
        }
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static Scene SceneAt(int index) => new Scene(index >= 0 && index < scenes.Count ? scenes[index].name : "", index);

        internal static AsyncOperation RequestScene(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded: it is not registered."); return null; }
            pendingScene = index;
            return pendingOperation = new AsyncOperation();
        }

        /// <summary>Loads a registered scene now (as the player does at start).</summary>
        public static void LoadScene(string name) { RequestScene(SceneIndex(name)); LoadPendingScene(); }

        static void LoadPendingScene()
        {
            if (pendingScene < 0) return;
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.persistent) DestroyNow(go);
            activeScene = index;
            Build(scenes[index].build);
            if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation.progress = 1f; pendingOperation = null; }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live) Messages.Send(b, "OnLevelWasLoaded", index);
        }

        /// <summary>
        /// Runs a builder as a scene load does: the objects it makes get Awake and OnEnable only once
        /// it has returned, so the fields it sets are in place first, as the inspector's are.
        /// </summary>
        public static void Build(Action build)
        {
            loading++;
            try { build(); }
            finally { loading--; }
            if (loading == 0) foreach (GameObject go in objects.ToArray()) Refresh(go, false);
        }

        // ---- lifecycle ------------------------------------------------------------------------

        /// <summary>Brings every MonoBehaviour under go in step with its active and enabled state.</summary>
        internal static void Refresh(GameObject go, bool recurse = true)
        {
            if (loading > 0 || go == null) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed || c.go != go) continue;
                if (active && !b.awoken) { b.awoken = true; Messages.Send(b, "Awake", null); }
                bool shouldLive = active && b.enabled && !b.destroyed;
                if (shouldLive && !b.live) { b.live = true; Messages.Send(b, "OnEnable", null); }
                else if (!shouldLive && b.live) { b.live = false; Messages.Send(b, "OnDisable", null); }
                if (!go.activeInHierarchy) Coroutines.Stop(co => co.owner == b);
            }
            if (recurse) foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
                foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.transform.destroyed = true;
                go.transform.parentTransform?.children.Remove(go.transform);
                roots.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.go); return; }
                if (c is MonoBehaviour b)
                {
                    if (b.live) { b.live = false; Messages.Send(b, "OnDisable", null); }
                    if (b.awoken) Messages.Send(b, "OnDestroy", null);
                    behaviours.Remove(b);
                    Coroutines.Stop(co => co.owner == b);
                    invokes.RemoveAll(i => i.owner == b);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static Object[] TypedArray(Type type, IEnumerable<Object> items)
        {
            var list = items.ToList();
            var array = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) array.SetValue(list[i], i);
            return (Object[])array;
        }

        // ---- frames ---------------------------------------------------------------------------

        /// <summary>Runs frames; while a web request is in flight a frame takes 1/60 s of real time.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !Quitting; i++) Frame();
        }

        /// <summary>Runs frames for this many seconds of frame time.</summary>
        public static void Run(float seconds) => Step(Math.Max(1, (int)Math.Round(seconds / FrameTime)));

        static void Frame()
        {
            LoadPendingScene();
            Time.Advance(FrameTime);
            Input.BeginFrame();
            foreach (Action a in later.ToArray()) { later.Remove(a); Guard(a); }

            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && !b.started)
                {
                    b.started = true;
                    if (Messages.Send(b, "Start", null, out object result) && result is System.Collections.IEnumerator e) b.StartCoroutine(e);
                }

            if (Time.timeScale > 0)
            {
                Each("FixedUpdate", null);
                Physics.Step();
            }
            Each("Update", null);
            RunInvokes();
            Coroutines.Resume(false);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                Animator anim = b.live && b.started ? b.GetComponent<Animator>() : null;
                if (anim != null && anim.enabled) Messages.Send(b, "OnAnimatorIK", 0);
            }
            Each("LateUpdate", null);
            Coroutines.Resume(true);
            ScreenCapture.WritePending();
            foreach (var d in pendingDestroys.ToArray())
                if (Time.time >= d.at) { pendingDestroys.Remove(d); DestroyNow(d.obj); }
            Pace();
        }

        static void Each(string message, object arg)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && b.started) Messages.Send(b, message, arg);
        }

        // A repeating invoke faster than the frame catches up, several calls in one frame.
        static void RunInvokes()
        {
            foreach (Invocation first in invokes.ToArray())
            {
                Invocation inv = first;
                for (int calls = 0; calls < 1000; calls++)
                {
                    if (Time.time < inv.at || Time.frameCount <= inv.frame || !invokes.Contains(inv)) break;
                    invokes.Remove(inv);
                    if (inv.owner.destroyed) break;
                    if (inv.rate >= 0)
                        invokes.Add(inv = new Invocation { owner = inv.owner, method = inv.method, at = inv.at + Math.Max(inv.rate, 1e-4f), frame = inv.frame, rate = inv.rate });
                    if (!Messages.Send(inv.owner, inv.method, null))
                        Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                    if (inv.rate < 0) break;
                }
            }
        }

        static void Pace()
        {
            pendingRequests.RemoveAll(t => t.IsCompleted);
            if (pendingRequests.Count > 0)
            {
                TimeSpan left = TimeSpan.FromSeconds(FrameTime) - (DateTime.UtcNow - lastFrame);
                if (left > TimeSpan.Zero) Task.WhenAny(pendingRequests).Wait(left);
            }
            lastFrame = DateTime.UtcNow;
        }

        /// <summary>Runs an engine-side callback on the next frame (used by the SDK stand-ins).</summary>
        internal static void Later(Action action) => later.Add(action);

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- the player's input ---------------------------------------------------------------

        public static void KeyDown(KeyCode key) => Input.heldKeys.Add(key);
        public static void KeyUp(KeyCode key) => Input.heldKeys.Remove(key);
        /// <summary>Holds a key for one frame, then lets it go for the next.</summary>
        public static void Press(KeyCode key) { KeyDown(key); Step(); KeyUp(key); Step(); }
        public static void MouseButton(int button, bool down) { if (down) Input.heldButtons.Add(button); else Input.heldButtons.Remove(button); }
        public static void MousePosition(Vector2 position) => Input.pendingMouse = position;
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
        /// <summary>Puts a finger down, moves it, or (position null) lifts it.</summary>
        public static void Touch(int fingerId, Vector2? position) => Input.SetTouch(fingerId, position);

        /// <summary>Clicks a Button as the player would: only an active, interactable one responds.</summary>
        public static bool Click(UI.Button button)
        {
            if (!button || !button.gameObject.activeInHierarchy || !button.enabled || !button.interactable) return false;
            Guard(() => button.onClick.Invoke());
            return true;
        }

        // ---- between tests --------------------------------------------------------------------

        /// <summary>Starts over: no objects, scenes or preferences, time 0, default platform and screen.</summary>
        public static void Reset()
        {
            loading = 0;
            foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); roots.Clear(); behaviours.Clear(); invokes.Clear(); pendingDestroys.Clear();
            later.Clear(); pendingRequests.Clear(); scenes.Clear();
            Coroutines.running.Clear();
            Physics.touching.Clear();
            pendingScene = -1; pendingOperation = null; activeScene = -1;
            Time.Reset();
            Input.Reset();
            Random.rng = new System.Random(0);
            ResetLayers();
            Platform = RuntimePlatform.LinuxPlayer;
            // The save folder of the previous start goes with it, when a Reset made it.
            if (Path.GetFileName(persistentDataPath ?? "").StartsWith("unity-host-") && Directory.Exists(persistentDataPath))
                Directory.Delete(persistentDataPath, true);
            PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-host-" + Guid.NewGuid().ToString("N"));
            Screen.SetResolution(1280, 720, true);
            AudioListener.volume = 1;
            Quitting = false;
            Logs.Clear(); Exceptions.Clear(); OpenedUrls.Clear();
            AndroidJavaObject.Reset();
            OnReset?.Invoke();
        }
    }
}
