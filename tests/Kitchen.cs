/*
 * Builds a kitchen for controller tests, outside any game scene, and returns its parts. Build
 * makes a counter and a warning text. It adds a player whose hands rig holds two cameras at eye
 * height, chef arms with hand colliders and hold points, hand points and IK targets. It wires two
 * crosshairs to the chef and lets the caller add more before one frame runs. Item, Hold and Tilt
 * then place objects on the counter, in a hand or in a tween.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// A kitchen no scene of the game loads: the chef's arms with the cooking controllers, a camera with
/// both crosshairs looking at a counter one unit ahead, and the UI the controllers switch.
/// </summary>
class Kitchen
{
    public FirstPersonController player;
    public ChefController chef;
    public Animator anim;
    public CrossHair rightAim, leftAim;
    public Transform camera2, leftPoint, rightPoint, leftIk, rightIk;
    public GameObject counter, sliceButton;

    /// <summary>
    /// The counter is at the cameras' eye height of 1.6, one unit ahead, so an aim straight forward
    /// hits it.
    /// </summary>
    public static readonly Vector3 Counter = new Vector3(0, 1.6f, 1);

    /// <summary>
    /// more runs inside the build after the standard parts exist, so it can use the kitchen's
    /// fields; one Step then runs before the kitchen is returned.
    /// </summary>
    public static Kitchen Build(System.Action<Kitchen> more = null)
    {
        var k = new Kitchen();
        Host.Build(() =>
        {
            k.counter = Box("Counter", Counter, new Vector3(2, 0.2f, 0.1f));
            var warning = new GameObject("Warning").AddComponent<WarningText>();
            warning.text = warning.gameObject.AddComponent<Text>();
            warning.tween = warning.gameObject.AddComponent<TweenPosition>();

            k.player = new GameObject("Player").AddComponent<FirstPersonController>();
            Transform rig = Child("HandsRig", k.player.transform, Vector3.zero);
            Transform cam = Child("Camera", rig, new Vector3(0, 1.6f, 0));
            cam.gameObject.AddComponent<Camera>().tag = "MainCamera";
            k.camera2 = Child("Camera2", rig, new Vector3(0, 1.6f, 0));
            GameObject arms = Child("Chef", rig, new Vector3(0, 0.9f, 0)).gameObject;
            k.anim = arms.AddComponent<Animator>();
            k.chef = arms.AddComponent<ChefController>();
            k.chef.rightHandBentRange = 0.3f;
            // Hand returns its Hold child, so each array holds hold points, the right one at x 0.2
            // and the left at -0.2.
            k.chef.InhandObjects = new[] { Hand("RightHand", arms.transform, 0.2f) };
            k.chef.leftInhandObjects = new[] { Hand("LeftHand", arms.transform, -0.2f) };
            k.leftPoint = Child("LeftHandPoint", rig, new Vector3(-0.2f, 1.4f, 0.5f));
            k.rightPoint = Child("RightHandPoint", rig, new Vector3(0.2f, 1.4f, 0.5f));
            k.leftIk = Child("LeftIkPos", rig, new Vector3(-0.2f, 1.4f, 0.6f));
            k.rightIk = Child("RightIkPos", rig, new Vector3(0.2f, 1.4f, 0.6f));
            k.leftIk.gameObject.AddComponent<Animator>().enabled = false;
            k.rightIk.gameObject.AddComponent<Animator>().enabled = false;

            var canvas = new GameObject("Canvas").transform;
            k.rightAim = Aim("RightCrossHair", false, k, canvas, cam.GetComponent<Camera>());
            k.leftAim = Aim("LeftCrossHair", true, k, canvas, cam.GetComponent<Camera>());
            k.sliceButton = new GameObject("Slice");
            more?.Invoke(k);
        });
        Host.Step();
        return k;
    }

    static Transform Child(string name, Transform parent, Vector3 local)
    {
        var t = new GameObject(name).transform;
        // Parenting without keeping the world position, then setting the local position, places
        // the child relative to its parent.
        t.SetParent(parent, false);
        t.localPosition = local;
        return t;
    }

    public static GameObject Box(string name, Vector3 at, Vector3 size, bool trigger = false)
    {
        var go = new GameObject(name);
        go.transform.position = at;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    static Transform Hand(string name, Transform arms, float side)
    {
        Transform hand = Child(name, arms, new Vector3(side, 0.6f, 0.3f));
        hand.tag = "PickingHand";
        // The hand sits on the Camera2 layer, which the crosshairs' HittingMask leaves out, so aim
        // rays are not stopped by the hands' trigger boxes.
        hand.gameObject.layer = LayerMask.NameToLayer("Camera2");
        BoxCollider box = hand.gameObject.AddComponent<BoxCollider>();
        box.size = Vector3.one * 0.4f;
        box.isTrigger = true;
        return Child("Hold", hand, Vector3.zero);
    }

    static CrossHair Aim(string name, bool left, Kitchen k, Transform canvas, Camera camera)
    {
        var go = new GameObject(name);
        go.transform.SetParent(canvas);
        CrossHair aim = go.AddComponent<CrossHair>();
        aim.crossHair = go.AddComponent<Image>();
        aim.leftCrosshair = left;
        // All layers but Camera2.
        aim.HittingMask = ~(1 << LayerMask.NameToLayer("Camera2"));
        aim.controller = k.chef;
        aim.mainCam = camera;
        aim.curAimmingObj = new GameObject("Aim").AddComponent<Text>();
        aim.PickBtn = new GameObject("Pick").AddComponent<Image>().gameObject.AddComponent<Button>();
        aim.BrnrBtn = new GameObject("Burner");
        aim.FridgeBtn = new GameObject("Fridge");
        aim.LockBtn = new GameObject("Lock");
        return aim;
    }

    /// <summary>Puts an object in a hand, as a finished pick leaves it.</summary>
    public T Hold<T>(T item, bool left) where T : Component
    {
        // The item must carry a Pickable, or the flag writes below throw. It goes under the hand
        // at the hold point's local position, tagged Picked, and the chef and the pickable are
        // marked for the chosen side.
        Pickable pickable = item.GetComponent<Pickable>();
        // Build puts one hold point per side, so index 0 is that side's only one.
        Transform hold = (left ? chef.leftInhandObjects : chef.InhandObjects)[0];
        item.transform.SetParent(hold.parent);
        item.transform.localPosition = hold.localPosition;
        item.gameObject.tag = "Picked";
        if (left) { chef.leftCurPicked = pickable; chef.leftHandOccupied = true; pickable.LeftGoingToPick = true; }
        else { chef.curPicked = pickable; chef.rightHandOccupied = true; pickable.RightGoingToPick = true; }
        pickable.Picked = true;
        return item;
    }

    /// <summary>A pickable item lying on the counter.</summary>
    public static T Item<T>(string name, float x = 0) where T : Component
    {
        // Worked: the counter is centred at y 1.6 and 0.2 thick, so its top is 1.7; an item 0.1
        // tall centred 0.15 higher, at 1.75, rests on it. x moves it along the counter.
        GameObject go = Box(name, Counter + new Vector3(x, 0.15f, 0), Vector3.one * 0.1f);
        // Kinematic, so physics does not move it off the counter.
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<Pickable>();
        // Returns the component already there when T is one that Box or this method added,
        // otherwise adds it.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static TweenRotation Tilt(Transform target)
    {
        TweenRotation tilt = target.gameObject.AddComponent<TweenRotation>();
        tilt.duration = 0.5f;
        tilt.to = new Vector3(0, 0, 90);
        return tilt;
    }
}
