// Stand-in for Unity's camera, rendering, audio and animation. The camera projects with a plain
// perspective or orthographic view (screen points to rays and world points and back); the rest
// keeps state only, as nothing is drawn or heard: colours, texture offsets, enabled flags, line
// points, audio playing flags, animator parameters and IK values. Textures read their size from a PNG header, and
// CaptureScreenshot writes a blank PNG of the screen's size.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;

        public static Camera main =>
            (Camera)Host.Find(typeof(Camera), false).FirstOrDefault(c => ((Camera)c).enabled && ((Camera)c).CompareTag("MainCamera"));

        float Aspect => (float)Screen.width / Screen.height;
        float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // The screen point in view space at depth z: a frustum for perspective, a box for orthographic.
        Vector3 View(Vector3 screen, float z)
        {
            float x = 2f * screen.x / Screen.width - 1f, y = 2f * screen.y / Screen.height - 1f;
            return orthographic
                ? new Vector3(x * orthographicSize * Aspect, y * orthographicSize, z)
                : new Vector3(x * TanHalf * Aspect * z, y * TanHalf * z, z);
        }

        public Ray ScreenPointToRay(Vector3 position) => orthographic
            ? new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward)
            : new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.rotation * View(position, 1f));
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * View(position, position.z);
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (orthographic)
                return new Vector3((v.x / (orthographicSize * Aspect) + 1f) * 0.5f * Screen.width, (v.y / orthographicSize + 1f) * 0.5f * Screen.height, v.z);
            if (Math.Abs(v.z) < 1e-6f) return new Vector3(0, 0, v.z);
            return new Vector3((v.x / v.z / (TanHalf * Aspect) + 1f) * 0.5f * Screen.width, (v.y / v.z / TanHalf + 1f) * 0.5f * Screen.height, v.z);
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes the PNG's size from its header; the pixels are not kept.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            // Only a PNG is read, and only its width and height. Unity's LoadImage also accepts
            // JPG data and decodes the pixels. Here, JPG bytes or any data shorter than 24 bytes
            // give false, and the texture keeps its earlier size.
            if (data.Length < 24 || !data.Take(8).SequenceEqual(sig)) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }

        internal static byte[] BlankPng(int width, int height)
        {
            static byte[] Be(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
            var raw = new MemoryStream();
            var row = new byte[1 + width * 4];
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            void Chunk(string type, byte[] body)
            {
                byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
                png.Write(Be(body.Length));
                png.Write(t); png.Write(body);
                png.Write(Be((int)Crc32(t.Concat(body).ToArray())));
            }
            Chunk("IHDR", Be(width).Concat(Be(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            Chunk("IDAT", raw.ToArray());
            Chunk("IEND", new byte[0]);
            return png.ToArray();
        }

        // The checksum the PNG format puts after each chunk.
        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot are ignored, and only the texture is kept. Unity's sprite stores
        /// both, so the sprite made here carries nothing of the rect or pivot it was given.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public static class ScreenCapture
    {
        static readonly List<string> pending = new List<string>();
        /// <summary>
        /// Written at the end of the frame; a relative name goes into persistentDataPath on Android
        /// and iOS, and into the working folder elsewhere.
        /// </summary>
        public static void CaptureScreenshot(string filename) => pending.Add(filename);
        internal static void WritePending()
        {
            foreach (string f in pending)
                File.WriteAllBytes(Host.Mobile ? Path.Combine(Application.persistentDataPath, f) : f, Texture2D.BlankPng(Screen.width, Screen.height));
            pending.Clear();
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Texture mainTexture;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            mainTexture = source.mainTexture;
        }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
    }

    public class Renderer : Component
    {
        bool enabledFlag = true;
        Material shared, instance;
        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        public Material sharedMaterial { get => shared; set { shared = value; instance = null; } }
        /// <summary>The renderer's own copy of its material, made at the first read.</summary>
        public Material material
        {
            get { if (instance == null && shared != null) instance = new Material(shared); return instance; }
            set { shared = value; instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions) { for (int i = 0; i < positions.Length && i < points.Length; i++) points[i] = positions[i]; }
    }

    public class ReflectionProbe : Behaviour
    {
        public int renders;
        public int RenderProbe() => ++renders;
    }

    public static class QualitySettings
    {
        static int level;
        static QualitySettings() => Host.OnReset += () => level = 0;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public class Font : Object
    {
        /// <summary>
        /// The size argument is ignored and only the name is stored. Unity builds the dynamic font
        /// at the requested size.
        /// </summary>
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font { name = fontname };

        /// <summary>The machine's own font files, by name.</summary>
        public static string[] GetOSInstalledFontNames()
        {
            var names = new List<string>();
            foreach (string dir in new[] { "/usr/share/fonts", "/usr/local/share/fonts" })
                if (Directory.Exists(dir))
                    names.AddRange(Directory.EnumerateFiles(dir, "*.*", SearchOption.AllDirectories)
                        .Where(f => f.EndsWith(".ttf") || f.EndsWith(".otf")).Select(Path.GetFileNameWithoutExtension));
            return names.Distinct().OrderBy(n => n).ToArray();
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1f;
        bool playing, paused;
        public bool isPlaying => playing && !paused;
        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<AvatarIKGoal, (float posWeight, float rotWeight, Vector3 pos, Quaternion rot)> ik =
            new Dictionary<AvatarIKGoal, (float, float, Vector3, Quaternion)>();

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            return (int)h;
        }

        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => parameters[id] = value;
        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out object v) && (bool)v;
        public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;
        /// <summary>
        /// A trigger is stored as a plain true and stays set until it is overwritten, because
        /// nothing here consumes it. In Unity, the transition it fires resets it.
        /// </summary>
        public void SetTrigger(string name) => parameters[StringToHash(name)] = true;

        (float, float, Vector3, Quaternion) Goal(AvatarIKGoal g) => ik.TryGetValue(g, out var v) ? v : (0f, 0f, Vector3.zero, Quaternion.identity);
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { var v = Goal(goal); v.Item1 = value; ik[goal] = v; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { var v = Goal(goal); v.Item2 = value; ik[goal] = v; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 value) { var v = Goal(goal); v.Item3 = value; ik[goal] = v; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion value) { var v = Goal(goal); v.Item4 = value; ik[goal] = v; }
        public float GetIKPositionWeight(AvatarIKGoal goal) => Goal(goal).Item1;
        public Vector3 GetIKPosition(AvatarIKGoal goal) => Goal(goal).Item3;
        public void SetLookAtPosition(Vector3 position) { }
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight) { }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// This always returns true, even with no clip. Unity's Play returns false when there is no
        /// default animation to play.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
        public void Stop() => isPlaying = false;
    }
}
