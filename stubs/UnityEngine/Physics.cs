// Stand-in for Unity's physics, kept plain: colliders are world-aligned boxes around their bounds
// (Box by center and size, Sphere by radius, others a unit box), Raycast finds the nearest enabled
// collider on the mask, and each physics step sends OnTriggerEnter/Stay/Exit for overlapping pairs
// where one collider is a trigger and one of the two has a Rigidbody. Nothing falls or collides.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Approximates Unity's physics for the scripts: Raycast walks the live colliders on the layer
    /// mask and keeps the nearest box hit. Physics.Step, which the host runs once a frame while
    /// time moves, rebuilds the set of overlapping trigger pairs from each collider's world box and
    /// compares it with the previous step's set to choose Enter, Stay or Exit.
    /// </summary>
    public class Collider : Component
    {
        bool enabledFlag = true;
        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        public bool isTrigger;
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();

        internal virtual (Vector3 center, Vector3 extents) LocalBox => (Vector3.zero, Vector3.one * 0.5f);

        /// <summary>The world box around this collider.</summary>
        internal (Vector3 min, Vector3 max) WorldBounds()
        {
            var (c, e) = LocalBox;
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                Vector3 p = transform.TransformPoint(c + corner);
                min = Vector3.Min(min, p); max = Vector3.Max(max, p);
            }
            return (min, max);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override (Vector3, Vector3) LocalBox => (center, size * 0.5f);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        /// <summary>
        /// The sphere counts as the cube around it, so a ray or trigger near one of its corners
        /// hits here where Unity's round sphere would miss.
        /// </summary>
        internal override (Vector3, Vector3) LocalBox => (center, Vector3.one * radius);
    }

    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public CollisionDetectionMode collisionDetectionMode;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        // A pair is also told apart by the bodies its colliders hang on, so a collider that gets or
        // loses a Rigidbody (picked up, dropped) enters again, as Unity re-registers it.
        internal readonly record struct Pair(Collider a, Collider b, Rigidbody bodyA, Rigidbody bodyB);
        internal static readonly HashSet<Pair> touching = new HashSet<Pair>();

        static IEnumerable<Collider> Live() =>
            Host.Find(typeof(Collider), false).Cast<Collider>().Where(c => c.enabled);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool hit = false;
            float best = maxDistance;
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var (min, max) = c.WorldBounds();
                if (Intersect(ray, min, max, out float t, out Vector3 normal) && t <= best)
                {
                    best = t;
                    hit = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = normal, collider = c };
                }
            }
            return hit;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

        // Slab test; a ray that starts inside a box does not hit it, as in Unity.
        static bool Intersect(Ray ray, Vector3 min, Vector3 max, out float tEnter, out Vector3 normal)
        {
            tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            normal = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = ray.origin[axis], d = ray.direction[axis], lo = min[axis], hi = max[axis];
                if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                float sign = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1; }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
                }
                tExit = Math.Min(tExit, t2);
                if (tEnter > tExit) return false;
            }
            return tEnter >= 0;
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;

        /// <summary>One physics step: trigger messages for pairs that start, go on or stop touching.</summary>
        internal static void Step()
        {
            var live = Live().Select(c => (c, box: c.WorldBounds(), body: c.attachedRigidbody)).ToList();
            var now = new HashSet<Pair>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var a = live[i]; var b = live[j];
                    // Layers play no part here: any trigger pair with a Rigidbody fires, whereas
                    // Unity skips pairs whose layers its collision matrix keeps apart.
                    if (!(a.c.isTrigger || b.c.isTrigger) || (a.body == null && b.body == null)) continue;
                    if (a.c.gameObject == b.c.gameObject || (a.body != null && a.body == b.body)) continue;
                    if (a.c.id > b.c.id) (a, b) = (b, a);
                    if (Overlap(a.box, b.box)) now.Add(new Pair(a.c, b.c, a.body, b.body));
                }
            var liveSet = new HashSet<Collider>(live.Select(l => l.c));
            var before = new HashSet<Pair>(touching);
            touching.Clear();
            foreach (Pair pair in before)
                // A collider switched off or gone just leaves the pair, with no message, as in Unity.
                if (!now.Contains(pair) && liveSet.Contains(pair.a) && liveSet.Contains(pair.b)) Tell(pair, "OnTriggerExit");
            foreach (Pair pair in now)
            {
                if (!pair.a || !pair.b || !pair.a.enabled || !pair.b.enabled) continue;
                touching.Add(pair);
                Tell(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
        }

        static void Tell(Pair pair, string message)
        {
            Send(pair.a, pair.b, message);
            Send(pair.b, pair.a, message);
        }

        static void Send(Collider self, Collider other, string message)
        {
            if (!self || !other) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                    if (go.activeInHierarchy) Messages.Send(b, message, other);
        }
    }
}
