/*
 * Exercises the chef's cooking actions inside a built Kitchen. Each test adds an action component
 * to the chef and wires its fields inside the Kitchen.Build callback, capturing the created
 * objects in locals that start as null. It then puts an item in a hand with Hold, calls the
 * action, and advances simulated time with Host.Run or Host.Step. The asserts check IK stick
 * targets and hand weights, item state, spawned clones and the text of the Warning object. The
 * timings in the asserts, such as 1.1 s after a call, are the waits each action needs before its
 * effect shows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>The cooking actions, driven through the chef's hands by IK.</summary>
public class CookingTests : GameTest
{
    static AvatarIKGoal Right => AvatarIKGoal.RightHand;

    // ---- chopping --------------------------------------------------------------------------

    static (Kitchen, Choping, FruitInfo) ChoppingKitchen(bool withKnife = true)
    {
        // These are filled in by the Build callback, so they are only usable after Kitchen.Build
        // has returned.
        Choping chop = null;
        FruitInfo fruit = null;
        Pickable knife = null;
        Kitchen k = Kitchen.Build(kit =>
        {
            chop = kit.chef.gameObject.AddComponent<Choping>();
            chop.choppingBtn = new GameObject("Chop");
            chop.endBtn = new GameObject("End");
            chop.SliceBtn = kit.sliceButton;
            chop.leftCrossHair = kit.leftAim.gameObject;
            chop.rightCrossHair = kit.rightAim.gameObject;
            chop.leftHandPoint = kit.leftPoint;
            chop.rightHandPoint = kit.rightPoint;
            chop.Cameras = new[] { Camera.main.transform, kit.camera2 };
            chop.slicePositionCont = kit.rightPoint.gameObject.AddComponent<TweenPosition>();
            chop.slicePositionCont.duration = 0.3f;
            chop.sliceRotationCont = kit.rightPoint.gameObject.AddComponent<TweenRotation>();
            fruit = Kitchen.Item<FruitInfo>("Cucumber");
            // The fruit gets four child pieces spaced 0.03 apart on local x. The chopping test
            // expects three still counted once chopping has started, and three loose pieces at the
            // root at the end.
            fruit.Slices = Enumerable.Range(0, 4).Select(i =>
            {
                var piece = new GameObject("Piece" + i).transform;
                piece.SetParent(fruit.transform, false);
                piece.localPosition = new Vector3(0.03f * i, 0, 0);
                return piece;
            }).ToArray();
            if (withKnife) knife = Kitchen.Item<Pickable>("Knife", 0.5f);
        });
        k.Hold(fruit, left: true);
        // The left hand gets the fruit and the right hand the knife, the pair the chopping start
        // checks for. Without the knife, the start refuses with a warning.
        if (withKnife) { knife.gameObject.AddComponent<Knife>(); k.Hold(knife, left: false); }
        return (k, chop, fruit);
    }

    [Fact]
    public void Chopping_cuts_slices_until_none_are_left_then_drops_what_remains()
    {
        var (k, chop, fruit) = ChoppingKitchen();
        chop.StartChopingCall();
        // Starting takes time. After 0.7 s the chef is chopping, the slice count has dropped from
        // four to three, the right hand's IK target is the right point with the first slice on it,
        // the camera is held, and the chef's transform has no parent.
        Host.Run(0.7f);
        Assert.True(chop.chopping);
        Assert.Equal(3, fruit.NumOfSlices);
        Assert.Same(k.rightPoint, k.chef.rightStickTarget);
        Near(fruit.Slices[0].position, k.rightPoint.position);
        Assert.True(k.player.cameraHeld);
        Assert.Null(chop.transform.parent);

        // Each Slice followed by 0.6 s removes one slice: 3 becomes 2, then 1, then 0. On the last
        // cut the FruitInfo may be gone, so a null fruit counts as zero.
        for (int i = 1; i <= 3; i++)
        {
            Assert.True(chop.chopping);
            chop.Slice();
            Host.Run(0.6f);
            Assert.Equal(3 - i, fruit == null ? 0 : fruit.NumOfSlices);
        }
        // After the last slice, chopping ends by itself. The left hand is empty, no FruitInfo
        // remains, the leftover Cucumber object and three pieces sit at the scene root, the camera
        // is released, and the chef is parented again.
        Assert.False(chop.chopping);
        Assert.Null(k.chef.leftCurPicked);
        Assert.Null(Object.FindObjectOfType<FruitInfo>());
        Transform rest = GameObject.Find("Cucumber").transform;
        Assert.Null(rest.parent);
        Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Piece") && t.parent == null));
        Assert.False(k.player.cameraHeld);
        Assert.NotNull(chop.transform.parent);
    }

    [Fact]
    public void Chopping_again_soon_after_ending_keeps_the_hands_on_their_points()
    {
        var (k, chop, _) = ChoppingKitchen();
        chop.StartChopingCall();
        Host.Run(0.7f);
        // Ending and restarting after only 1 s must still leave both hands on their points. Three
        // seconds on, the right-hand weight is back above 0.9.
        chop.EndChoping();
        Host.Run(1);
        chop.StartChopingCall();
        Host.Run(3);
        Assert.True(chop.chopping);
        Assert.Same(k.rightPoint, k.chef.rightStickTarget);
        Assert.Same(k.leftPoint, k.chef.leftStickTarget);
        Assert.True(k.chef.rightHandPWeight > 0.9f);
    }

    [Fact]
    public void Chopping_needs_a_fruit_in_the_left_hand_and_a_knife_in_the_right()
    {
        var (k, chop, _) = ChoppingKitchen(withKnife: false);
        chop.StartChopingCall();
        // With no knife in the right hand, one frame is enough for the start to be refused and the
        // warning text set.
        Host.Step();
        Assert.False(chop.chopping);
        Assert.Equal("Pick Up Knife In Your Right Hand To Chop", GameObject.Find("Warning").GetComponent<Text>().text);
    }

    // ---- pouring ---------------------------------------------------------------------------

    [Fact]
    public void Pouring_milk_fills_the_cup_and_an_empty_carrier_stops_with_a_warning()
    {
        Pouring pouring = null;
        LiquidCarrier milk = null;
        LiquidGrow cup = null;
        Kitchen k = Kitchen.Build(kit =>
        {
            pouring = kit.chef.gameObject.AddComponent<Pouring>();
            pouring.myController = kit.chef;
            pouring.anim = kit.anim;
            pouring.rightAim = kit.rightAim;
            milk = Kitchen.Item<LiquidCarrier>("Milk");
            milk.GetComponent<BoxCollider>().isTrigger = true;
            milk.RightIkTarget = new GameObject("MilkIk").transform;
            Kitchen.Tilt(milk.RightIkTarget);
            milk.IKElevation = 0.3f;
            // One unit of milk. About 3.6 s after Pour, it must be used up while the cup is still
            // short of full.
            milk.liquidAmount = 1;
            milk.middleDropAmnt = milk.startDropAmnt = milk.endDropAmnt = 0.5f;
            milk.streamStartSpeed = milk.streamEndSpeed = 0.2f;
            milk.middleThresholdValue = 0.5f;
            milk.StreamMiddleSpeed = 1;
            milk.streamMesh = new GameObject("Stream").AddComponent<MeshRenderer>();
            milk.streamMesh.material = new Material();
            // The tilted milk's surface already touches the lid.
            milk.lid = Kitchen.Box("Lid", Vector3.one * 5, Vector3.one * 0.3f, trigger: true).AddComponent<Lid>();
            GameObject surface = Kitchen.Box("Surface", Vector3.one * 5, Vector3.one * 0.1f);
            surface.tag = "LiquidSurface";
            surface.AddComponent<Rigidbody>().isKinematic = true;
            milk.surface = surface.AddComponent<LiquidSurface>();
            milk.surface.lid = milk.lid;
            milk.surface.SurfaceMesh = new GameObject("SurfaceMesh").transform;
            // OnContainerPicked is attached by hand here and fired directly at 196, so the carrier
            // runs its pick-up handling for this setup.
            milk.GetComponent<Pickable>().OnPicked.AddListener(milk.OnContainerPicked);
            cup = Kitchen.Box("Cup", Vector3.zero, Vector3.one * 0.2f).AddComponent<LiquidGrow>();
            cup.gameObject.AddComponent<MeshRenderer>().material = new Material();
            cup.growTimePerUnit = 2;
            cup.scale = new[] { Vector3.zero, Vector3.one * 0.5f, Vector3.one };
            milk.LiquidWastageChecker = cup;
        });
        k.Hold(milk, left: false);
        milk.GetComponent<Pickable>().OnPicked.Invoke();
        // The cup is moved onto the milk only after Hold has placed the carrier in the hand, so
        // both share the carrier's final position.
        cup.transform.position = milk.transform.position;

        pouring.Pour();
        // Pour moves the carrier's IK target before any frame runs: 0.3 up, which equals
        // IKElevation, and 0.05 back from the counter. It also becomes the chef's right stick
        // target at once.
        Near(Kitchen.Counter + new Vector3(0, 0.3f, -0.05f), milk.RightIkTarget.position);
        Assert.Same(milk.RightIkTarget, k.chef.rightStickTarget);
        // The stream starts within 1.1 s. Half a second later, liquid has left the carrier and
        // reached the cup.
        Host.Run(1.1f);
        Assert.True(milk.pouring);
        Host.Run(0.5f);
        Assert.True(cup.filledAmount > 0);
        Assert.True(milk.liquidAmount < 1);

        // Two more seconds empty the carrier, and pouring stops on its own. Assert.Contains takes
        // the text as the expected item and the array as the collection, so the warning must equal
        // that one string.
        Host.Run(2);
        Assert.False(milk.pouring);
        Assert.True(milk.liquidAmount <= 0);
        Assert.True(cup.filledAmount < 1);
        Assert.Contains(GameObject.Find("Warning").GetComponent<Text>().text, new[] { "Oop! You Wasted All Milk." });

        // After EndPouring the right hand is released within 1.1 s and the pouring flag for that
        // hand clears.
        pouring.EndPouring();
        Host.Run(1.1f);
        Assert.Null(k.chef.rightStickTarget);
        Assert.False(pouring.RightHandStillPouring);
    }

    [Fact]
    public void Pouring_powder_from_the_left_hand_drops_its_pile()
    {
        Pouring pouring = null;
        PowderCarrier powder = null;
        Transform pile = null;
        int poured = 0;
        Kitchen k = Kitchen.Build(kit =>
        {
            pouring = kit.chef.gameObject.AddComponent<Pouring>();
            pouring.myController = kit.chef;
            pouring.leftAim = kit.leftAim;
            powder = Kitchen.Item<PowderCarrier>("Flour");
            powder.LeftIkTarget = new GameObject("FlourIk").transform;
            Kitchen.Tilt(powder.LeftIkTarget);
            // The pile starts as an inactive, kinematic child with its Ingredient disabled. After
            // pouring, each of these must be flipped, the pile unparented and put on layer
            // Camera1, and the dummy surface hidden.
            pile = new GameObject("Pile").transform;
            pile.SetParent(powder.transform);
            pile.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            pile.gameObject.AddComponent<Ingredient>().enabled = false;
            pile.gameObject.SetActive(false);
            powder.pile = pile;
            powder.DummySurface = new GameObject("FlourSurface");
            // Counts OnPour calls, and exactly one is expected for the single pour.
            powder.OnPour.AddListener(() => poured++);
        });
        k.Hold(powder, left: true);

        pouring.Pour();
        Assert.Same(powder.LeftIkTarget, k.chef.leftStickTarget);
        Host.Run(1.2f);
        Assert.True(pile.gameObject.activeSelf);
        Assert.Null(pile.parent);
        Assert.False(pile.GetComponent<Rigidbody>().isKinematic);
        Assert.True(pile.GetComponent<Ingredient>().enabled);
        Assert.False(powder.DummySurface.activeSelf);
        Assert.Equal(LayerMask.NameToLayer("Camera1"), pile.gameObject.layer);
        Assert.Equal(1, poured);
    }

    // ---- sauces ----------------------------------------------------------------------------

    static Sauce Bottle(string name)
    {
        Sauce sauce = Kitchen.Item<Sauce>(name);
        sauce.StreamParticles = new GameObject(name + "Stream");
        sauce.StreamTrigger = new GameObject(name + "Trigger");
        sauce.LeftStreamTrigger = new GameObject(name + "LeftTrigger");
        // A quantity of 10 is the baseline the bottle test compares against: it must fall below 10
        // once the stream runs.
        sauce.Quantity = 10;
        sauce.EjectionSpeed = 1;
        return sauce;
    }

    [Fact]
    public void The_sauce_bottle_pours_at_the_aimed_point_and_stops()
    {
        BottleControl bottle = null;
        Sauce ketchup = null;
        Kitchen k = Kitchen.Build(kit =>
        {
            bottle = kit.chef.gameObject.AddComponent<BottleControl>();
            bottle.myController = kit.chef;
            bottle.rightAim = kit.rightAim;
            bottle.rightIKTarget = new GameObject("BottleIk").transform;
            Kitchen.Tilt(bottle.rightIKTarget);
            ketchup = Bottle("Ketchup");
        });
        k.Hold(ketchup, left: false);

        bottle.StartPouring();
        // StartPouring places the bottle's IK target at once, 0.03 right, 0.2 up and 0.15 back
        // from the counter.
        Near(Kitchen.Counter + new Vector3(0.03f, 0.2f, -0.15f), bottle.rightIKTarget.position);
        Host.Run(1.1f);
        Assert.True(ketchup.Pouring);
        Assert.True(ketchup.StreamParticles.activeSelf && ketchup.StreamTrigger.activeSelf);
        Assert.True(ketchup.Quantity < 10);

        // EndPouring stops the sauce and hides its stream without waiting for a frame. Releasing
        // the hand and unwinding the rotation tween to factor 0 takes up to 1.1 s.
        bottle.EndPouring();
        Assert.False(ketchup.Pouring);
        Assert.False(ketchup.StreamParticles.activeSelf);
        Host.Run(1.1f);
        Assert.Null(k.chef.rightStickTarget);
        Assert.Equal(0f, bottle.rightIKTarget.GetComponent<TweenRotation>().tweenFactor);
    }

    [Fact]
    public void Saucing_turns_the_player_detaches_the_arm_and_restores_it()
    {
        SauceControl saucing = null;
        Sauce mayo = null;
        Kitchen k = Kitchen.Build(kit =>
        {
            var chop = kit.chef.gameObject.AddComponent<Choping>();
            chop.choppingBtn = chop.endBtn = new GameObject("Chop");
            chop.Cameras = new[] { Camera.main.transform, kit.camera2 };
            saucing = kit.chef.gameObject.AddComponent<SauceControl>();
            saucing.LeftIkPos = kit.leftIk;
            mayo = Bottle("Mayo");
        });
        k.Hold(mayo, left: true);
        // The chef's parent before saucing is kept so the test can check it is restored exactly.
        Transform rig = k.chef.transform.parent;

        // SuacingCall acts before any frame runs. It turns the player to a yaw of 270, holds the
        // camera, unparents the chef and sets the left IK target. The sauce itself only flows some
        // seconds later.
        saucing.SuacingCall();
        Assert.Equal(270f, k.player.transform.eulerAngles.y, 3);
        Assert.True(k.player.cameraHeld);
        Assert.Null(k.chef.transform.parent);
        Assert.Same(k.leftIk, k.chef.leftStickTarget);
        Host.Run(3.5f);
        Assert.True(mayo.Pouring);

        // EndSaucing undoes all of it at once: the sauce stops, the left target clears, and the
        // chef returns to the saved rig. The main camera is parented under the chef again, the
        // camera is released, and the chef is on layer Camera2.
        saucing.EndSaucing();
        Assert.False(mayo.Pouring);
        Assert.Null(k.chef.leftStickTarget);
        Assert.Same(rig, k.chef.transform.parent);
        Assert.Same(k.chef.transform, Camera.main.transform.parent);
        Assert.False(k.player.cameraHeld);
        Assert.Equal(LayerMask.NameToLayer("Camera2"), k.chef.gameObject.layer);
    }

    // ---- scoop, beater, spread, egg --------------------------------------------------------

    [Fact]
    public void The_scoop_fills_in_the_tub_and_drops_its_ball_where_it_pours()
    {
        ScoopControll control = null;
        Scoop scoop = null;
        GameObject tub = null;
        Kitchen k = Kitchen.Build(kit =>
        {
            control = kit.chef.gameObject.AddComponent<ScoopControll>();
            control.myController = kit.chef;
            control.rightAim = kit.rightAim;
            control.rightIKTarget = new GameObject("ScoopIk").transform;
            Kitchen.Tilt(control.rightIKTarget);
            scoop = Kitchen.Item<Scoop>("Scoop");
            scoop.ScoobBall = new GameObject("Ball");
            scoop.ScoobBall.AddComponent<MeshRenderer>();
            scoop.ScoobBall.SetActive(false);
            scoop.FallingScoop = new GameObject("FallingBall");
            scoop.FallingScoop.AddComponent<MeshRenderer>();
            scoop.rightHandOffset = new Vector3(0.1f, 0, 0.2f);
            // The tub starts 5 below, away from the scoop, tagged ScoobFillingEnable, with a
            // material named Vanilla. It is moved onto the scoop only after scooping has started.
            tub = Kitchen.Box("Tub", new Vector3(0, -5, 0), Vector3.one * 0.3f, trigger: true);
            tub.tag = "ScoobFillingEnable";
            tub.AddComponent<MeshRenderer>().material = new Material { name = "Vanilla" };
        });
        k.Hold(scoop, left: false);

        control.StartScoobing();
        Assert.Same(control.rightIKTarget, k.chef.rightStickTarget);
        Assert.True(control.RightHandScoobing);
        // One frame of contact with the tagged tub fills the scoop, and the ball takes on the
        // tub's material name.
        tub.transform.position = scoop.transform.position;
        Host.Step();
        Assert.True(scoop.fill);
        Assert.Equal("Vanilla", scoop.ScoobBall.GetComponent<MeshRenderer>().material.name);
        control.EndScoobing();
        Host.Run(1.1f);
        Assert.False(control.RightHandScoobing);

        // Starting again with a filled scoop pours instead. The fill clears and an instantiated
        // copy of FallingBall appears; Unity names copies with a "(Clone)" suffix. The copy
        // carries the Vanilla material.
        control.StartScoobing();
        Host.Run(1.1f);
        Assert.False(scoop.fill);
        GameObject ball = GameObject.Find("FallingBall(Clone)");
        Assert.Equal("Vanilla", ball.GetComponent<MeshRenderer>().material.name);
        control.EndPouring();
        Host.Run(1.1f);
        Assert.False(control.RightHandStillPouring);
        Assert.Null(k.chef.rightStickTarget);
    }

    [Fact]
    public void The_beater_spins_its_arms_while_running()
    {
        BeaterController control = null;
        Beater beater = null;
        Kitchen k = Kitchen.Build(kit =>
        {
            control = kit.chef.gameObject.AddComponent<BeaterController>();
            control.myController = kit.chef;
            control.anim = kit.anim;
            control.rightCrossHair = kit.rightAim;
            beater = Kitchen.Item<Beater>("Beater");
            beater.leftArm = new GameObject("LeftArm").transform;
            beater.rightArm = new GameObject("RightArm").transform;
            beater.leftArmCollider = beater.leftArm.gameObject.AddComponent<BoxCollider>();
            beater.rightArmCollider = beater.rightArm.gameObject.AddComponent<BoxCollider>();
            beater.leftArmCollider.enabled = beater.rightArmCollider.enabled = false;
            // rtation is the per-frame turn given to the arms, 10 degrees about y.
            beater.rtation = new Vector3(0, 10, 0);
        });
        k.Hold(beater, left: false);

        control.RunBeater(true);
        Host.Step(3);
        Assert.True(k.anim.GetBool("BeaterRunning"));
        // While running, the right hand's position sits at the counter, 0.05 back.
        Near(Kitchen.Counter + new Vector3(0, 0, -0.05f), k.chef.rPos);
        // Three steps after RunBeater(true), the right arm reads 40 degrees and the arm colliders
        // are on.
        Assert.Equal(40f, beater.rightArm.eulerAngles.y, 3);
        Assert.True(beater.leftArmCollider.enabled);

        control.RunBeater(false);
        Host.Step(2);
        Assert.False(k.anim.GetBool("BeaterRunning"));
        Assert.False(beater.leftArmCollider.enabled);
        // After stopping, the colliders turn off and the arm keeps its 40 degrees: no further
        // turning happens once the beater stops.
        Assert.Equal(40f, beater.rightArm.eulerAngles.y, 3);
    }

    [Fact]
    public void Spreading_drops_the_ingredient_with_the_hand_animator_on()
    {
        IngredientSpread spread = null;
        IngredientToSpread cheese = null;
        Kitchen k = Kitchen.Build(kit =>
        {
            spread = kit.chef.gameObject.AddComponent<IngredientSpread>();
            spread.LeftIkPos = kit.leftIk;
            spread.RightIkPos = kit.rightIk;
            cheese = Kitchen.Item<IngredientToSpread>("Cheese");
            cheese.obj = new GameObject("Crumb");
            cheese.obj.AddComponent<Rigidbody>();
            // The delay sets the spacing of dropped crumbs. At 0.5 s, at most six intervals fit in
            // the 3 s run, hence the upper bound of 6 below.
            cheese.delay = 0.5f;
        });
        k.Hold(cheese, left: false);

        spread.SpreadIngredients();
        Host.Run(3);
        Assert.True(cheese.spreading && cheese.spreadedOnce);
        // Spreading turns on the Animator on the right IK point. EndSpreading turns it off again.
        Assert.True(k.rightIk.GetComponent<Animator>().enabled);
        int crumbs = Object.FindObjectsOfType<Transform>().Count(t => t.name == "Crumb(Clone)");
        Assert.InRange(crumbs, 2, 6);

        spread.EndSpreading();
        Host.Run(1);
        Assert.False(cheese.spreading);
        Assert.False(k.rightIk.GetComponent<Animator>().enabled);
        Assert.Null(k.chef.rightStickTarget);
        // The crumb count is unchanged after ending, so no crumbs are dropped once spreading
        // stops.
        Assert.Equal(crumbs, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Crumb(Clone)"));
    }

    [Fact]
    public void An_egg_cracks_spawns_its_growing_yolk_and_the_hand_comes_back()
    {
        EggBreak breaking = null;
        EggBrokenShellReplace egg = null;
        Kitchen k = Kitchen.Build(kit =>
        {
            breaking = kit.chef.gameObject.AddComponent<EggBreak>();
            breaking.myController = kit.chef;
            breaking.anim = kit.anim;
            breaking.rightCrossHair = kit.rightAim;
            egg = Kitchen.Item<EggBrokenShellReplace>("Egg");
            egg.gameObject.AddComponent<MeshRenderer>();
            egg.shells = new GameObject("Shells");
            egg.shells.SetActive(false);
            breaking.YolkPrefab = new GameObject("Yolk");
            // The prefab is inactive, so its instantiated copy starts inactive too.
            breaking.YolkPrefab.SetActive(false);
            YolkScalling yolk = breaking.YolkPrefab.AddComponent<YolkScalling>();
            yolk.targetScale = Vector3.one * 0.2f;
            yolk.speed = 0.5f;
        });
        k.Hold(egg, left: false);

        breaking.BreakEgg();
        Assert.True(k.anim.GetBool("R_BreakEgg"));
        // BreakEgg only sets the animator bool. RightHandEggBreaking raises the right-hand weight
        // above 0.9 within a second.
        breaking.RightHandEggBreaking();
        Host.Run(1);
        Assert.True(k.chef.rightHandPWeight > 0.9f);

        breaking.GenerateYolkFromRightHand();
        // GameObject.Find skips inactive objects, so the inactive yolk copy is looked up through
        // Resources.FindObjectsOfTypeAll as a fallback.
        GameObject yolkCopy = GameObject.Find("Yolk(Clone)") ?? (GameObject)Resources.FindObjectsOfTypeAll(typeof(GameObject)).First(o => o.name == "Yolk(Clone)");
        yolkCopy.SetActive(true);
        Assert.True(egg.broken);
        Assert.False(egg.GetComponent<MeshRenderer>().enabled);
        Assert.True(egg.shells.activeSelf);
        // Within a second, the yolk, at speed 0.5, reaches its 0.2 target scale and the right-hand
        // weight falls back below 0.1.
        Host.Run(1);
        Near(Vector3.one * 0.2f, yolkCopy.transform.localScale);
        Assert.True(k.chef.rightHandPWeight < 0.1f);
    }

    // ---- burner and fridge -----------------------------------------------------------------

    static (Kitchen, HearthBurner) BurnerKitchen()
    {
        HearthBurner burner = null;
        Kitchen k = Kitchen.Build(kit =>
        {
            // The counter is hidden and a kinematic trigger knob is placed at Kitchen.Counter.
            // Both the right and left IK positions point at the knob.
            kit.counter.SetActive(false);
            GameObject knob = Kitchen.Box("Knob", Kitchen.Counter, Vector3.one * 0.4f, trigger: true);
            knob.AddComponent<Rigidbody>().isKinematic = true;
            burner = knob.AddComponent<HearthBurner>();
            burner.IkPos = burner.leftIkPos = knob.transform;
            burner.Fire = new GameObject("Fire");
            burner.Fire.SetActive(false);
        });
        return (k, burner);
    }

    [Fact]
    public void The_burner_knob_turns_the_fire_on_then_off_with_each_grab()
    {
        var (k, burner) = BurnerKitchen();
        // The right aim's burner call sets the knob as the right target at once. Within 4 s the
        // fire is on, the knob is turned to (90, -180, 0), and the hand is released.
        k.rightAim.BrnrBtnCall();
        Assert.Same(burner.IkPos, k.chef.rightStickTarget);
        Host.Run(4);
        Assert.True(burner.State);
        Assert.True(burner.Fire.activeSelf);
        Near(Quaternion.Euler(90, -180, 0), burner.transform.localRotation);
        Assert.Null(k.chef.rightStickTarget);

        // A second grab toggles the state back and hides the fire.
        k.rightAim.BrnrBtnCall();
        Host.Run(4);
        Assert.False(burner.State);
        Assert.False(burner.Fire.activeSelf);
    }

    [Fact]
    public void The_left_hand_reaches_the_burner_even_while_the_right_hand_is_full()
    {
        var (k, burner) = BurnerKitchen();
        // With the right hand marked occupied, the left aim's call targets the knob's left IK
        // position and still lights the fire.
        k.chef.rightHandOccupied = true;
        k.leftAim.BrnrBtnCall();
        Assert.Same(burner.leftIkPos, k.chef.leftStickTarget);
        Host.Run(4);
        Assert.True(burner.State);
        Assert.True(burner.Fire.activeSelf);
    }

    [Fact]
    public void The_fridge_door_opens_and_closes_with_the_hand_on_its_handles()
    {
        FridgeOpener opener = null;
        OpenningObject door = null;
        Kitchen k = Kitchen.Build(kit =>
        {
            opener = kit.chef.gameObject.AddComponent<FridgeOpener>();
            opener.myController = kit.chef;
            kit.rightAim.fridgeOpener = opener;
            door = Kitchen.Box("Door", Kitchen.Counter, new Vector3(1, 1, 0.1f)).AddComponent<OpenningObject>();
            door.Info.IKPos = new GameObject("Handle").transform;
            door.Info.ClosingIkPos = new GameObject("ClosingHandle").transform;
            door.Info.FridgeDoorTween = door.gameObject.AddComponent<TweenRotation>();
            door.Info.FridgeDoorTween.to = new Vector3(0, 90, 0);
            door.Info.ClosingTagObject = new GameObject("Inside");
            door.Info.ClosingTagObject.SetActive(false);
        });
        int opened = 0, closed = 0;
        door.OnOpen.AddListener(() => opened++);
        door.OnClose.AddListener(() => closed++);

        // Opening puts the right hand on the opening handle. Within 1.1 s the door counts as open,
        // the inside object is shown and OnOpen fires once. After another 1.1 s, the hand is
        // released and the door tween has reached 90 degrees.
        k.rightAim.FridgeBtnCall();
        Assert.Same(door.Info.IKPos, k.chef.rightStickTarget);
        Host.Run(1.1f);
        Assert.True(door.Info.FridgeOpened);
        Assert.True(door.Info.ClosingTagObject.activeSelf);
        Assert.Equal(1, opened);
        Host.Run(1.1f);
        Assert.Null(k.chef.rightStickTarget);
        Assert.Equal(90f, door.transform.localEulerAngles.y, 3);

        // While the door is open, the same call uses the closing handle instead. Closing takes up
        // to 2.2 s, then fires OnClose once and returns the door to 0 degrees.
        k.rightAim.FridgeBtnCall();
        Assert.Same(door.Info.ClosingIkPos, k.chef.rightStickTarget);
        Host.Run(2.2f);
        Assert.False(door.Info.FridgeOpened);
        Assert.False(door.Info.ClosingTagObject.activeSelf);
        Assert.Equal(1, closed);
        Assert.Equal(0f, door.transform.localEulerAngles.y, 3);
    }

    // ---- fill image and mixing -------------------------------------------------------------

    [Fact]
    public void A_fill_image_fills_on_enable_and_by_its_repeating_fill()
    {
        FilImage fill = null;
        Host.Build(() =>
        {
            fill = new GameObject("Fill").AddComponent<FilImage>();
            fill.imageToFill = fill.gameObject.AddComponent<Image>();
            fill.ifFillImage = true;
            fill.fillRate = 0.5f;
        });
        int filled = 0;
        fill.onFill.AddListener(() => filled++);
        // Within five frames of being enabled with ifFillImage set, the image is full and onFill
        // has fired once.
        Host.Step(5);
        Assert.Equal(1f, fill.imageToFill.fillAmount);
        Assert.Equal(1, filled);

        // StartFilling empties the image at once. Within 0.6 s it is full again, onFill has fired
        // a second time, and the repeating FillImage invoke is no longer scheduled.
        fill.StartFilling();
        Assert.Equal(0f, fill.imageToFill.fillAmount);
        Host.Run(0.6f);
        Assert.Equal(2, filled);
        Assert.Equal(1f, fill.imageToFill.fillAmount);
        Assert.False(fill.IsInvoking("FillImage"));

        // With fill on enable turned off, enabling again leaves the image empty.
        fill.ifFillOnEnable = false;
        fill.gameObject.SetActive(false);
        fill.gameObject.SetActive(true);
        Host.Step(5);
        Assert.Equal(0f, fill.imageToFill.fillAmount);
    }

    [Fact]
    public void Mixing_fades_the_overlay_as_the_mix_completes()
    {
        Mixable mix = null;
        Host.Build(() =>
        {
            mix = new GameObject("Bowl").AddComponent<Mixable>();
            mix.gameObject.AddComponent<MeshRenderer>().material = new Material();
            mix.newMaterial = new Material { name = "Batter" };
            mix.newMaterial.SetColor("_Color", new Color(1, 0.9f, 0.5f, 1));
        });
        Host.Step();
        // A progress of 0.25 swaps in the Batter material, sets its alpha to 0.75 (one minus the
        // progress) and moves the main texture offset away from zero.
        mix.MixingVisualEffect(0.25f);
        Material m = mix.GetComponent<MeshRenderer>().material;
        Assert.Equal("Batter", m.name);
        Assert.Equal(0.75f, m.GetColor("_Color").a, 3);
        Assert.NotEqual(Vector2.zero, m.GetTextureOffset("_MainTex"));
    }
}
