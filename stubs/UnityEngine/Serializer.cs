// Stand-in for what Unity's serializer does to a script's fields: a new component gets its
// serialized fields filled as the inspector shows them (empty arrays and lists, empty strings, new
// [Serializable] classes and UnityEvents), and Instantiate copies a hierarchy field by field, with
// references into the copied hierarchy pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Serializer
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine") continue;
                foreach (FieldInfo f in t.GetFields(Fields)) yield return f;
            }
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static bool SerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
            && t.GetConstructor(Type.EmptyTypes) != null;

        internal static void InitFields(object target, int depth = 0)
        {
            // Nested [Serializable] classes stop being filled once the depth passes 6, a shallower
            // cut than Unity's serializer, which nests ten levels deep.
            if (depth > 6) return;
            foreach (FieldInfo f in AllFields(target.GetType()))
            {
                if (!Serialized(f) || f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray && t.GetArrayRank() == 1) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (typeof(Events.UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) value = Activator.CreateInstance(t);
                else if (SerializableClass(t)) { value = Activator.CreateInstance(t); InitFields(value, depth + 1); }
                if (value != null) f.SetValue(target, value);
            }
        }

        internal static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case Events.UnityEventBase e: return e.Copy();
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            if (SerializableClass(value.GetType()))
            {
                object copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            // Copies every writable field, private and NonSerialized ones included, whereas
            // Unity's Instantiate carries over only serialized fields and leaves the others as the
            // new object's constructor set them.
            foreach (FieldInfo f in AllFields(from.GetType()))
                if (!f.IsInitOnly) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }
    }

    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                if (original is Material m) return new Material(m);
                // Only GameObjects, Components and Materials can be cloned in this stub; any other
                // object, a ScriptableObject for one, throws here with the null message, while
                // Unity's Instantiate copies it.
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Host.Build(() =>
            {
                copy = CopyObject(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c) CopyComponent(c, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                else { copy.transform.position = source.transform.position; copy.transform.rotation = source.transform.rotation; }
            });
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            if (source.transform is RectTransform) copy.AddComponent<RectTransform>();
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(nc);
                if (nc is MonoBehaviour b) Host.behaviours.Add(b);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children.ToArray())
                CopyObject(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        // Every field below Component, the engine's own data (a collider's size, a transform's pose)
        // and the script's, except the hierarchy and the lifecycle state.
        static readonly HashSet<string> skipped = new HashSet<string> { "awoken", "live", "started", "parentTransform", "children" };

        static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
        {
            // As in CopyFields, script fields that Unity would not serialize are copied as well,
            // so a clone keeps private state that Unity's Instantiate would reset.
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !skipped.Contains(f.Name)) f.SetValue(to, Serializer.CopyValue(f.GetValue(from), map));
        }
    }
}
