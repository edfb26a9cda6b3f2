// Stand-in for UnityEngine.Object and GameObject: names, Unity's null for destroyed objects,
// Destroy at the end of the frame, Instantiate (a copy of a hierarchy with its references remapped),
// object searches, activation with OnEnable/OnDisable, components and messages by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => id;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Host.pendingDestroys.Add((obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity only keeps a root object, or a component on one, and warns for anything else.
            // This stub instead marks the root of the given object's hierarchy as persistent, so
            // passing a child here keeps its whole root hierarchy.
            if (go) go.transform.root.gameObject.persistent = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = (T)Cloner.Clone(original, null);
            Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Host.Find(type, false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Host.Find(typeof(T), false).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Host.TypedArray(type, Host.Find(type, false));
    }

    public sealed class GameObject : Object
    {
        internal Transform tr;
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        bool selfActive = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Host.objects.Add(this);
            tr = new Transform();
            Attach(tr);
            Host.roots.Add(tr);
            foreach (Type t in components) if (GetComponent(t) == null) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy
        {
            get { for (Transform t = tr; t != null; t = t.parent) if (!t.gameObject.selfActive) return false; return !destroyed; }
        }
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Host.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.type != null && GetComponent(r.type) == null) AddComponent(r.type);
            if (type == typeof(RectTransform) || typeof(UI.Graphic).IsAssignableFrom(type)) tr.MakeRect();
            if (type == typeof(RectTransform)) return tr;
            var c = (Component)Activator.CreateInstance(type, true);
            Serializer.InitFields(c);
            Attach(c);
            if (c is MonoBehaviour b) Host.behaviours.Add(b);
            Host.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            // The search starts at this object whatever its own state; below it, objects switched
            // off are skipped unless includeInactive.
            var found = new List<T>();
            void Walk(Transform t, bool root)
            {
                if (!root && !includeInactive && !t.gameObject.activeSelf) return;
                found.AddRange(t.gameObject.GetComponents<T>());
                foreach (Transform c in t.children.ToArray()) Walk(c, false);
            }
            Walk(tr, true);
            return found.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                // Objects that are switched off are not skipped on the way up. Unity's overload
                // without includeInactive passes over inactive parents, so this stub can return a
                // component that Unity would not.
                if (c != null && !(c is Object o && !o)) return c;
            }
            return default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            Deliver(GetComponents<MonoBehaviour>(), "SendMessage", methodName, value, options);
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) =>
            Deliver(GetComponentsInChildren<MonoBehaviour>(), "BroadcastMessage", methodName, value, options);

        static void Deliver(MonoBehaviour[] receivers, string call, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour b in receivers) received |= Messages.Send(b, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError(call + " " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // A name with '/' is a path: its first part names any active object, the rest its children.
            string[] parts = name.TrimStart('/').Split('/');
            bool rootOnly = name.StartsWith("/");
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[0] || (rootOnly && go.tr.parent != null)) continue;
                Transform t = go.tr;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public static class Resources
    {
        public static Object[] FindObjectsOfTypeAll(Type type) => Host.TypedArray(type, Host.Find(type, true));
    }
}
