/*
 * Helpers that build scene objects in code. The core helper makes a named GameObject, optionally
 * parented and inactive; others add UI texts, images and buttons, colliders and bodies, or make
 * new sprites, clips and materials from a name. Every UI helper starts from Obj, so every piece
 * follows the same parent and active rules, and Btn builds on Picture. Set and Path reach fields
 * and objects by name.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the scene builders use to make objects as the editor would: named objects in a hierarchy,
/// UI pieces, colliders, and blank placeholders for art and sound.
/// </summary>
static class Kit
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // With worldPositionStays false, the local transform is kept, so a new object sits at its
        // parent's origin.
        if (parent != null) go.transform.SetParent(parent, false);
        // The object is deactivated after it is parented.
        if (!active) go.SetActive(false);
        return go;
    }

    public static GameObject At(string name, Transform parent, Vector3 position, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        // This is a world position, set after parenting, so the parent does not offset it.
        go.transform.position = position;
        return go;
    }

    public static T Add<T>(this GameObject go) where T : Component => go.AddComponent<T>();

    public static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = Obj(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Picture(string name, Transform parent, bool active = true)
    {
        Image image = Obj(name, parent, active).AddComponent<Image>();
        // Every picture's sprite is a new 1 by 1 sprite named after the object.
        image.sprite = Art(name);
        return image;
    }

    /// <summary>A button with an image, running the given handlers in order when clicked.</summary>
    public static Button Btn(string name, Transform parent, params UnityAction[] onClick) => Btn(name, parent, true, onClick);
    public static Button Btn(string name, Transform parent, bool active, params UnityAction[] onClick)
    {
        GameObject go = Picture(name, parent, active).gameObject;
        Button button = go.AddComponent<Button>();
        // Handlers are added in argument order. Passing none leaves the button with no listener.
        foreach (UnityAction a in onClick) button.onClick.AddListener(a);
        return button;
    }

    public static T Tween<T>(GameObject go) where T : UITweener
    {
        T tween = go.AddComponent<T>();
        // Every tween gets the same 0.3 second duration.
        tween.duration = 0.3f;
        return tween;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    public static Rigidbody Body(GameObject go, bool kinematic = true)
    {
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.isKinematic = kinematic;
        return body;
    }

    public static Sprite Art(string name)
    {
        // A new 1 by 1 texture with its pivot at the centre.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    public static AudioClip Sound(string name) => new AudioClip { name = name };

    public static Material Mat(string name) => new Material { name = name };

    public static MeshRenderer Mesh(GameObject go, string material)
    {
        MeshRenderer renderer = go.AddComponent<MeshRenderer>();
        // Each call makes its own material, named after the given string.
        renderer.sharedMaterial = Mat(material);
        return renderer;
    }

    /// <summary>Sets a private serialized field, as the inspector does.</summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    /// <summary>An object by its hierarchy path, active or not.</summary>
    public static GameObject Path(string path)
    {
        // The first segment names a root object and the rest goes to Transform.Find. For example,
        // "a/b/c" finds root a and then b/c beneath it.
        string[] parts = path.Split('/');
        // FindObjectsOfTypeAll also returns inactive objects, which GameObject.Find skips.
        foreach (GameObject go in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
        {
            if (go.transform.parent != null || go.name != parts[0]) continue;
            Transform t = parts.Length > 1 ? go.transform.Find(string.Join("/", parts, 1, parts.Length - 1)) : go.transform;
            if (t != null) return t.gameObject;
        }
        // Returns null when no root of that name holds the rest of the path.
        return null;
    }
}
