// Stand-in for UnityEngine.Time, Input and Screen. Time moves by Host's frames (1/60 s of real time,
// scaled by timeScale), not by the wall clock. Input is what Host was told the player does; each
// frame turns it into held, pressed-this-frame and released-this-frame states and touch phases.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> heldButtons = new HashSet<int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector2 pendingMouse;
        static readonly Dictionary<int, Vector2?> pendingTouches = new Dictionary<int, Vector2?>();
        static HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        static HashSet<int> buttonsNow = new HashSet<int>(), buttonsBefore = new HashSet<int>();
        static List<Touch> touchList = new List<Touch>();

        internal static void SetTouch(int fingerId, Vector2? position) => pendingTouches[fingerId] = position;

        internal static void BeginFrame()
        {
            keysBefore = keysNow; keysNow = new HashSet<KeyCode>(heldKeys);
            buttonsBefore = buttonsNow; buttonsNow = new HashSet<int>(heldButtons);
            mousePosition = pendingMouse;
            var next = new List<Touch>();
            foreach (Touch t in touchList)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                if (pendingTouches.TryGetValue(t.fingerId, out Vector2? p))
                {
                    pendingTouches.Remove(t.fingerId);
                    if (p == null) { next.Add(new Touch { fingerId = t.fingerId, phase = TouchPhase.Ended, position = t.position }); continue; }
                    Vector2 delta = p.Value - t.position;
                    next.Add(new Touch { fingerId = t.fingerId, phase = delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved, position = p.Value, deltaPosition = delta });
                }
                else next.Add(new Touch { fingerId = t.fingerId, phase = TouchPhase.Stationary, position = t.position });
            }
            foreach (var p in pendingTouches.ToArray())
            {
                if (p.Value == null) continue;
                next.Add(new Touch { fingerId = p.Key, phase = TouchPhase.Began, position = p.Value.Value });
                pendingTouches.Remove(p.Key);
            }
            touchList = next.OrderBy(t => t.fingerId).ToList();
        }

        internal static void Reset()
        {
            heldKeys.Clear(); heldButtons.Clear(); axes.Clear(); pendingTouches.Clear();
            keysNow.Clear(); keysBefore.Clear(); buttonsNow.Clear(); buttonsBefore.Clear();
            touchList.Clear();
            pendingMouse = Vector2.zero;
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) => keysNow.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysNow.Contains(key) && !keysBefore.Contains(key);
        public static bool GetMouseButton(int button) => buttonsNow.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttonsNow.Contains(button) && !buttonsBefore.Contains(button);
        public static bool GetMouseButtonUp(int button) => !buttonsNow.Contains(button) && buttonsBefore.Contains(button);
        public static Vector3 mousePosition { get; private set; }
        /// <summary>An axis the host set, else Unity's default key axes (WASD and the arrows).</summary>
        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out float v)) return v;
            float Keys(KeyCode plus, KeyCode plusAlt, KeyCode minus, KeyCode minusAlt) =>
                (GetKey(plus) || GetKey(plusAlt) ? 1f : 0f) - (GetKey(minus) || GetKey(minusAlt) ? 1f : 0f);
            // The key axes jump straight to -1, 0 or 1, as GetAxisRaw would, while Unity's GetAxis
            // eases toward that value over several frames; holding both directions, such as D and
            // A, gives 1 - 1 = 0.
            if (axisName == "Horizontal") return Keys(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Keys(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
            // An axis name that is neither set by the host nor one of these two gives 0 here,
            // where Unity throws an ArgumentException for an axis that is not set up.
            return 0f;
        }
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Count) throw new System.ArgumentException("Index out of bounds.");
            return touchList[index];
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The size changes at once and fullscreen is ignored, where Unity switches resolution
            // only after the current frame ends and applies the fullscreen flag.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum KeyCode
    {
        Escape = 27, A = 97, D = 100, F = 102, P = 112, S = 115, W = 119, X = 120,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }
}
