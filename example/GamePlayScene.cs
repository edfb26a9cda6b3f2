/*
 * Builds the whole barber gameplay scene in code, setting the objects and fields that an inspector
 * would otherwise hold. GamePlay makes the canvas, the HUD and the Manager. It then calls Panels,
 * LevelEndPanel, Shop, Hands and Barber, and last builds ten Level objects. All of these share one
 * Rig, which carries the pieces a later builder needs from an earlier one. The order matters:
 * Hands reads the station that Shop made, Barber reads the converter that Hands made, and Level
 * and Tutorial read the apron mark, customer collider, hints, indicators and the children of the
 * FPS and barber panels. The shop floor and the player sit around PlayerAt, while the barber
 * camera and every level's hair sit around BarberCameraAt.
 */
using System.Collections.Generic;
using Greyman;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using static Kit;

/// <summary>
/// The barber shop. The player stands at the station with the tools laid along the crosshair's
/// line: the apron, then the customer (a drop place), the scissor and a locked golden trimmer. The
/// apron dropped in front of the customer snaps onto the level's apron point, which makes the tools
/// pickable. A picked tool opens the barber station, whose button switches to barber mode: a camera
/// on the customer's hair, where a touch on the tool cuts the hair it is dragged over.
/// </summary>
public static partial class Scenes
{
    // The hair patch sits 2 units in front of the barber camera; the shop is away from it.
    static readonly Vector3 BarberCameraAt = new Vector3(0, 1.5f, 0);
    /// <summary>
    /// Ten units along x from BarberCameraAt. Every shop-floor object is placed as PlayerAt plus an
    /// offset, so changing this moves the whole floor together.
    /// </summary>
    static readonly Vector3 PlayerAt = new Vector3(10, 0, 0);

    /// <summary>
    /// Passes the objects one builder makes to the builders that run after it. Each field stays
    /// empty until its builder has run.
    /// </summary>
    class Rig
    {
        /// <summary>
        /// Set by Shop. The scissor, brush and razor are also handed to every level's LevelManager
        /// and IndicatorControl.
        /// </summary>
        public Pickable apron, scissor, premiumScissor, trimmer, brush, razor;
        /// <summary>
        /// The apron's AdjustMe, which each level's apron point lists as its only adjusting object.
        /// </summary>
        public AdjustMe apronMark;
        /// <summary>
        /// The customer's trigger box, which each level's apron point disables once the apron is
        /// adjusted.
        /// </summary>
        public Collider customerPlace;
        public GameObject station, customer;
        public ChefController chef;
        /// <summary>
        /// The right crosshair, kept so the level 1 tutorial can reach it.
        /// </summary>
        public CrossHair rightAim;
        public ControllerConverter converter;
        /// <summary>
        /// fpsPanel is where Tutorial finds the Joystick, TouchPad, TapIcon and FocusImage pictures
        /// that Hands makes.
        /// </summary>
        public Transform canvas, fpsPanel;
        /// <summary>
        /// One off-screen indicator, shared by every level's IndicatorControl.
        /// </summary>
        public OffScreenIndicator indicators;
        /// <summary>
        /// One foam material, shared by the hair strands of every level.
        /// </summary>
        public Material foam;
        /// <summary>
        /// Must be set before Level runs. Level registers GoNearCustomer as a method group, which
        /// reads this field at registration. Shop's listeners are lambdas, so they read it only
        /// when they fire.
        /// </summary>
        public HintForLevels hints;
    }

    static void GamePlay()
    {
        var rig = new Rig();
        FadeObject();
        AdObjects();
        rig.canvas = NewCanvas();
        Transform canvas = rig.canvas;
        AndroidBridge(canvas);
        Obj("InAppConsoli").Add<InAppConsoli>();
        // Kept so Panels can wire the shop's purchase and restore buttons to it.
        InAppHandler store = Obj("InAppHandler").Add<InAppHandler>();
        Obj("Cube.033", Obj("BarberShop", Obj("Environment").transform).transform);

        GameObject warning = Obj("Warning", canvas);
        WarningText warningText = warning.Add<WarningText>();
        // The warning slides by a TweenPosition with Kit's 0.3 second duration, and its text is a
        // child label.
        warningText.tween = Tween<TweenPosition>(warning);
        warningText.text = Label("Text", warning.transform);

        GameObject hud = Obj("GamePlay", canvas);
        // The timer label lives on the HUD, but its TimerClock component sits on a separate root
        // object.
        Obj("TimerClock").Add<TimerClock>().timerText = Label("Timer", hud.transform);

        GameObject managerObject = Obj("Manager");
        // This AudioSource is on the Manager object itself, in addition to the separate Music
        // source below.
        managerObject.Add<AudioSource>();
        Manager manager = managerObject.Add<Manager>();
        manager.GamePlayMusic = Obj("Music").Add<AudioSource>();
        manager.levelCompleteSound = Sound("LevelComplete");
        manager.levelFailSound = Sound("LevelFail");
        manager.buttonClickSound = Sound("Click");
        manager.customerBell = Sound("Bell");
        manager.LevelFailEffect = Sound("FailEffect");
        manager.volOn = Art("VolumeOn");
        manager.volOff = Art("VolumeOff");
        manager.scissorMat = Mat("Scissor");
        manager.trimmerMat = Mat("Trimmer");
        manager.razorMat = Mat("Razor");
        // Each of the three tools gets the same gold tint (1, 0.84, 0) and a white default colour.
        manager.scissorCol = new Color(1, 0.84f, 0);
        manager.scissorDefaultCol = Color.white;
        manager.trimmerCol = new Color(1, 0.84f, 0);
        manager.trimmerDefaultCol = Color.white;
        manager.razorCol = new Color(1, 0.84f, 0);
        manager.razorDefaultCol = Color.white;
        manager.canvas = canvas.gameObject;
        manager.DirectionalLight = Obj("Directional Light");
        manager.menu = Obj("Menu").transform;
        manager.OrderPlace = Obj("OrderPlace");

        // The game's screen: pause, objective, shop, volume, the task dialogue and the done button.
        Btn("Pause", hud.transform, manager.Pause);
        Btn("Objective", hud.transform, manager.obj);
        Btn("Shop", hud.transform, manager.Shop);
        manager.Volume = Btn("Volume", hud.transform, manager.VolumeOffOn);
        manager.removeAdsButton = Btn("RemoveAds", hud.transform, manager.RemoveAds).gameObject;
        // The coin labels are an array; this scene supplies only one.
        manager.CoinTxt = new[] { Label("Coins", hud.transform) };
        manager.GPTaskStyle = Picture("TaskImage", hud.transform);
        Button taskStyle = Btn("TaskStyle", hud.transform, manager.StylesDialogue);
        // The task button's scale tween starts from 0.2 on x and y, and it is kept on the Manager.
        manager.TaskStyle = Tween<TweenScale>(taskStyle.gameObject);
        manager.TaskStyle.from = new Vector3(0.2f, 0.2f, 1);
        Label("Text", taskStyle.transform);
        // The second label starts hidden with empty text.
        Label("Text (1)", taskStyle.transform, "", false);
        // doneButton and doneInstruction are set through Kit.Set, which reaches non-public fields
        // by reflection. The Done button starts inactive.
        Set(manager, "doneButton", Btn("Done", hud.transform, false, manager.Submit).gameObject);
        Set(manager, "doneInstruction", Label("DoneInstruction", hud.transform, "", false).gameObject);
        // The hint picture is a child of the HUD and starts hidden.
        rig.hints = hud.Add<HintForLevels>();
        rig.hints.Hint = Picture("Hint", hud.transform, false).gameObject;
        rig.hints.hintText = Label("Text", rig.hints.Hint.transform);

        GameObject indicatorsObject = Obj("Indicators", canvas);
        manager.IndicatorCnv = indicatorsObject.Add<Canvas>();
        // The same OffScreenIndicator goes to the Manager and, through the rig, to each level's
        // IndicatorControl.
        rig.indicators = manager.offScnInd = indicatorsObject.Add<OffScreenIndicator>();

        // Shop must run before Hands, which adds the ControllerConverter to rig.station. Hands
        // must run before Barber, which hangs its labels on the converter's barber panel.
        Panels(manager, store, canvas);
        LevelEndPanel(manager, canvas);
        Shop(manager, rig);
        Hands(manager, rig);
        Barber(manager, rig);

        var levels = new List<GameObject>();
        Transform levelRoot = Obj("Levels").transform;
        // Builds ten inactive levels, Level1 to Level10, under one root. Their order in the array
        // follows their number.
        for (int n = 1; n <= 10; n++) levels.Add(Level(n, manager, rig, levelRoot));
        manager.levels = levels.ToArray();
    }

    static void Panels(Manager manager, InAppHandler store, Transform canvas)
    {
        // Every panel here is a Picture made inactive, so none shows until it is switched on.
        manager.PausePenal = Picture("PausePanel", canvas, false).gameObject;
        Btn("Resume", manager.PausePenal.transform, manager.Resume);
        Btn("Restart", manager.PausePenal.transform, manager.Restart);
        Btn("MainMenu", manager.PausePenal.transform, manager.MainMenu);
        manager.ObjectivePenal = Picture("ObjectivePanel", canvas, false).gameObject;
        Label("Text", manager.ObjectivePenal.transform, "Cut the customer's hair to the style shown");
        Btn("OK", manager.ObjectivePenal.transform, manager.OK);
        manager.NotePanel = Picture("NotePanel", canvas, false).gameObject;
        Btn("OK", manager.NotePanel.transform, manager.NoteOk);

        // The in-level shop: a video for 250 coins, and the store's products.
        manager.ShopPenal = Picture("ShopPanel", canvas, false).gameObject;
        // The shop panel's tween is created but not kept in any field.
        Tween<TweenPosition>(manager.ShopPenal);
        Transform shop = manager.ShopPenal.transform;
        Btn("WatchVideo", shop, manager.WatchVideoForCoins);
        // The three purchase buttons differ only in the product id they pass to the store.
        Btn("RemoveAds", shop, () => store.MyBuyProduct("android.barbershop.purchased"));
        Btn("UnlockAllLevels", shop, () => store.MyBuyProduct("android.barbershop.unlockalllevels"));
        Btn("UnlockAll", shop, () => store.MyBuyProduct("android.barbershop.unlockall"));
        Btn("Restore", shop, store.Restore);
        // Close calls the same Shop handler that the HUD's Shop button calls.
        Btn("Close", shop, manager.Shop);

        manager.vidNotPanel = Picture("VideoNotAvailable", canvas, false).gameObject;
        Tween<TweenPosition>(manager.vidNotPanel);
        manager.adNotAvailablePanelForDoubleAbility = Picture("AdNotAvailable", canvas, false).gameObject;
        // Here the tween is put on the text label, not on the panel.
        Tween<TweenPosition>(Label("Text", manager.adNotAvailablePanelForDoubleAbility.transform, "No video available now").gameObject);
        // Close only deactivates the panel; it calls no Manager method.
        Btn("Close", manager.adNotAvailablePanelForDoubleAbility.transform, () => manager.adNotAvailablePanelForDoubleAbility.SetActive(false));
        manager.loading = Picture("Loading", canvas, false).gameObject;
        manager.ResumePanel = Picture("ResumePanel", canvas, false).gameObject;
        // resumeLoading is the Bar image inside the ResumePanel.
        manager.resumeLoading = Picture("Bar", manager.ResumePanel.transform);
        Btn("Continue", manager.ResumePanel.transform, manager.checking);
        manager.RateUsPenal = Picture("RateUsPanel", canvas, false).gameObject;
        Btn("Later", manager.RateUsPenal.transform, manager.Later);
        manager.LevelCompletePenal = Picture("LevelCompletePanel", canvas, false).gameObject;
        manager.LevelFailPenal = Picture("LevelFailPanel", canvas, false).gameObject;
        // The fail panel gets only one button, wired to ResumeLevel rather than Resume.
        Btn("Resume", manager.LevelFailPenal.transform, manager.ResumeLevel);
        // Both video-button lists are empty arrays rather than null.
        manager.pauseVidBtns = new GameObject[0];
        manager.failVidBtns = new GameObject[0];
    }

    /// <summary>The level-end panel, at the paths Manager fills in.</summary>
    static void LevelEndPanel(Manager manager, Transform canvas)
    {
        // The end panel is a plain object with no image. The visible Panel inside it is a Picture,
        // and everything else hangs under that Panel.
        manager.LevelEndPanel = Obj("LevelEndPanel", canvas, false);
        Transform panel = Picture("Panel", manager.LevelEndPanel.transform).transform;
        Transform stats = Obj("Stats", panel).transform;
        // Accuracy, Time Taken and CoinsEarned each hold a Text caption and a Value label.
        // Accuracy also has a Bar between the two.
        Transform accuracy = Obj("Accuracy", stats).transform;
        Label("Text", accuracy);
        manager.AccuracyBar = Picture("Bar", accuracy);
        // The Filled type makes the bar show only the part of its sprite set by its fill amount.
        manager.AccuracyBar.type = Image.Type.Filled;
        manager.AccuracyTxt = Label("Value", accuracy);
        Transform time = Obj("Time Taken", stats).transform;
        Label("Text", time);
        manager.TimeTaken = Label("Value", time);
        Transform coins = Obj("CoinsEarned", stats).transform;
        Label("Text", coins);
        // The coin count starts as the text "0".
        manager.CoinCount = Label("Value", coins, "0");
        manager.LETaskStyle = Picture("TaskImage", panel);
        manager.LEScreenShot = Picture("ScreenShot", panel);
        // The complete and fail headings start hidden. Each has a scale tween kept on the Manager.
        manager.LevelCompleteHeading = Tween<TweenScale>(Label("LevelComplete", panel, "Level complete", false).gameObject);
        manager.LevelFailHeading = Tween<TweenScale>(Label("LevelFailed", panel, "Level failed", false).gameObject);

        manager.doubleAbilityBoosterButton = Btn("GetDoubleAbility", panel, manager.ShowRewardedVideoToGetDoubleAbilityBooster).gameObject;
        Label("Text", manager.doubleAbilityBoosterButton.transform);
        // WatchVideoPanel is a button whose click runs WatchVideoForCoinsComplete.
        manager.WatchVideoPanel = Btn("WatchVideo", panel, manager.WatchVideoForCoinsComplete).gameObject;
        Label("Text", manager.WatchVideoPanel.transform);
        manager.YouGotPanel = Picture("You Got Panel", panel, false).gameObject;
        Label("Text", manager.YouGotPanel.transform);
        manager.YouGotText = Label("Message", manager.YouGotPanel.transform);

        // The button row starts inactive and has a TweenPosition kept as LEPanelBtns.
        GameObject buttons = Obj("Btn", panel, false);
        manager.LEPanelBtns = Tween<TweenPosition>(buttons);
        manager.nextLevelBtn = Btn("NextLevel", buttons.transform, manager.NextLevel).gameObject;
        // Revive starts inactive, unlike NextLevel, Restart, MainMenu and SkipLevel, which are
        // active inside the hidden row.
        manager.reviveLevelBtn = Btn("ReviveLevel", buttons.transform, false, manager.ShowRewardedVideoToGetRevived).gameObject;
        Label("Text", manager.reviveLevelBtn.transform);
        Btn("Restart", buttons.transform, manager.Restart);
        Btn("MainMenu", buttons.transform, manager.MainMenu);
        Btn("SkipLevel", buttons.transform, manager.skipNextLevel);
    }

    /// <summary>The shop floor: the customer, and the tools laid along the crosshair's line.</summary>
    static void Shop(Manager manager, Rig rig)
    {
        rig.foam = Mat("Foam");
        // The customer starts inactive at z 0.9, at the same 1.6 height as the tools. It sits
        // between the apron at 0.6 and the scissor at 1.2, so a straight line along z meets the
        // apron, the customer, the scissor and then the golden trimmer.
        rig.customer = At("Customer", null, PlayerAt + new Vector3(0, 1.6f, 0.9f), false);
        rig.customer.tag = "Dropable";
        // The 0.3 by 0.3 by 0.1 trigger box is kept in rig.customerPlace so that a level can
        // switch it off after the apron is adjusted.
        rig.customerPlace = Box(rig.customer, new Vector3(0.3f, 0.3f, 0.1f), true);
        manager.GameCharacter = rig.customer;

        // The apron gets a null parent, so it stays out of DefaultTools and out of both tool
        // lists.
        GameObject apron = Tool("Cape", null, new Vector3(0, 1.6f, 0.6f), "Pickable");
        rig.apron = apron.GetComponent<Pickable>();
        rig.apronMark = apron.Add<AdjustMe>();
        // These lambdas read rig.hints when they fire, not when they are registered.
        rig.apron.OnPicked.AddListener(() => rig.hints.ApprenPicked());
        rig.apron.OnDropped.AddListener(() => rig.hints.ApprenDroped());

        // Picking a tool opens the barber station around the player.
        rig.station = At("BarberStation", null, PlayerAt + new Vector3(0, 0.9f, 0), false);
        Box(rig.station, new Vector3(2, 2, 2), true);

        // Both parents are created at the root. Default tools go under DefaultTools, and the
        // premium scissor goes under PremiumTools.
        manager.defaultToolsParent = Obj("DefaultTools");
        manager.premiumToolsParent = Obj("PremiumTools");
        Transform tools = manager.defaultToolsParent.transform;
        rig.scissor = Tool("Scissor", tools, new Vector3(0, 1.6f, 1.2f), "Pickable").GetComponent<Pickable>();
        // The indexes 0, 2, 4 and 6 used here match Scissor, Trimmer, Brush and Razor in Barber's
        // names array, where the odd indexes are the left-hand copies.
        rig.scissor.gameObject.Add<Scissor>().shiftControllerIndex = 0;
        // The premium scissor has the same position as the default one.
        rig.premiumScissor = Tool("Scissor", manager.premiumToolsParent.transform, new Vector3(0, 1.6f, 1.2f), "Pickable").GetComponent<Pickable>();
        rig.premiumScissor.gameObject.Add<Scissor>().shiftControllerIndex = 0;

        // The golden trimmer is tagged Locked instead of Pickable. Its LcokedPickable holds a
        // price of 300, 2 videos and the name it is stored under once unlocked.
        GameObject golden = Tool("GoldenTrimmer", tools, new Vector3(0, 1.6f, 1.4f), "Locked");
        golden.Add<Trimmer>().shiftControllerIndex = 2;
        LcokedPickable locked = golden.Add<LcokedPickable>();
        locked.Price = 300;
        locked.numVideos = 2;
        locked.PurchasedName = "GoldenTrimmer Unlocked";
        locked.image = Art("GoldenTrimmer");

        // Trimmer, brush and razor wait on a side table, out of the crosshair's line.
        rig.trimmer = Tool("Trimmer", tools, new Vector3(-1, 1.6f, 1), "Pickable").GetComponent<Pickable>();
        rig.trimmer.gameObject.Add<Trimmer>().shiftControllerIndex = 2;
        // The brush and razor start Untagged, while the trimmer is tagged Pickable.
        rig.brush = Tool("Brush", tools, new Vector3(-1, 1.6f, 1.3f), "Untagged").GetComponent<Pickable>();
        rig.brush.gameObject.Add<Trimmer>().shiftControllerIndex = 4;
        rig.razor = Tool("Razor", tools, new Vector3(-1, 1.6f, 1.6f), "Untagged").GetComponent<Pickable>();
        rig.razor.gameObject.Add<Trimmer>().shiftControllerIndex = 6;
        // Each listed tool's pick opens the station. The listener reads only rig.station, not the
        // loop variable.
        foreach (Pickable tool in new[] { rig.scissor, rig.premiumScissor, rig.trimmer, rig.brush, rig.razor })
            tool.OnPicked.AddListener(() => rig.station.SetActive(true));
        // Tool added a Pickable to the golden trimmer as well, so it gets the same listener.
        golden.GetComponent<Pickable>().OnPicked.AddListener(() => rig.station.SetActive(true));

        // The brush and razor are in neither list.
        manager.defaultTools = new[] { rig.scissor.gameObject, golden, rig.trimmer.gameObject };
        manager.premiumTools = new[] { rig.premiumScissor.gameObject };
    }

    /// <summary>
    /// Makes a shop tool at PlayerAt plus offset in world space. It gets a 0.15 solid box, a
    /// non-kinematic body so that physics moves it, a mesh renderer whose material takes the tool's
    /// name, and a Pickable. A null parent leaves it at the root.
    /// </summary>
    static GameObject Tool(string name, Transform parent, Vector3 offset, string tag)
    {
        GameObject tool = At(name, parent, PlayerAt + offset);
        tool.tag = tag;
        Box(tool, Vector3.one * 0.15f);
        Body(tool, false);
        Mesh(tool, name);
        tool.Add<Pickable>();
        return tool;
    }

    /// <summary>The first-person hands: camera, crosshairs, the chef's arms and the barber station.</summary>
    static void Hands(Manager manager, Rig rig)
    {
        // The player starts inactive at PlayerAt.
        GameObject player = At("FPSPlayer", null, PlayerAt, false);
        player.tag = "Player";
        player.Add<FirstPersonController>();
        // A 0.6 by 1.8 by 0.6 solid box, lifted by 0.9 so that its base is at the player's feet.
        Box(player, new Vector3(0.6f, 1.8f, 0.6f)).center = new Vector3(0, 0.9f, 0);
        // The body is kinematic, by Body's default.
        Body(player);
        manager.FPSPlayer = player;

        Transform hands = Obj("HandsRig", player.transform).transform;
        GameObject cameraObject = Obj("FPSCamera", hands);
        // The eye sits at 1.6, the same height at which the shop tools and the customer are laid
        // out.
        cameraObject.transform.localPosition = new Vector3(0, 1.6f, 0);
        cameraObject.tag = "MainCamera";
        Camera fpsCamera = cameraObject.Add<Camera>();

        GameObject chefObject = Obj("Chef", hands);
        chefObject.transform.localPosition = new Vector3(0, 0.9f, 0);
        chefObject.Add<Animator>();
        ChefController chef = rig.chef = chefObject.Add<ChefController>();
        // Both hands reach 1.5 and bend at 0.3.
        chef.rightHandRange = chef.leftHandRange = 1.5f;
        chef.rightHandBentRange = chef.leftHandBentRange = 0.3f;
        // Hand returns the Hold child, which becomes the in-hand slot. The hand transform itself
        // goes out as the bone.
        chef.InhandObjects = new[] { Hand("RightHand", chef, AvatarIKGoal.RightHand, 0.4f, out chef.RightHandBone) };
        chef.leftInhandObjects = new[] { Hand("LeftHand", chef, AvatarIKGoal.LeftHand, -0.4f, out chef.LeftHandBone) };

        // The first-person controls: crosshairs and their buttons, joystick and touchpad.
        GameObject panel = Obj("FPSPanel", rig.canvas, false);
        rig.fpsPanel = panel.transform;
        manager.FPSCotrollerPanel = panel;
        // Both crosshairs share one buy panel.
        BuyPanel buy = Buying(rig.canvas);
        // The right crosshair's prefix is empty, so its buttons are Burner, Fridge and Lock. The
        // left one's are LeftBurner, LeftFridge and LeftLock.
        rig.rightAim = Aim("RightCrossHair", "", chef, fpsCamera, buy, panel.transform);
        CrossHair leftAim = Aim("LeftCrossHair", "Left", chef, fpsCamera, buy, panel.transform);
        // Both pick buttons start inactive. The right one calls PickBtnCall and the left one calls
        // LeftPickBtnCall.
        rig.rightAim.PickBtn = Btn("Pick", panel.transform, false, rig.rightAim.PickBtnCall);
        leftAim.PickBtn = Btn("LeftPick", panel.transform, false, leftAim.LeftPickBtnCall);
        Picture("Joystick", panel.transform);
        Picture("TouchPad", panel.transform);
        // TapIcon and FocusImage start hidden. Tutorial later finds all four pictures by these
        // names.
        Picture("TapIcon", panel.transform, false);
        Picture("FocusImage", panel.transform, false);

        GameObject barberPanel = Obj("BarberPanel", rig.canvas, false);
        // The converter sits on the station object, so it shares the station's active state.
        rig.converter = rig.station.Add<ControllerConverter>();
        rig.converter.handsController = chef;
        rig.converter.FPSControlPenal = panel;
        rig.converter.BarberControlPenal = barberPanel;
        // Convert starts hidden on the FPS panel. Back, on the barber panel, runs the same Shift.
        rig.converter.ConversionBtn = Btn("Convert", panel.transform, false, rig.converter.Shift).gameObject;
        rig.converter.SwitchHandBtn = Btn("SwitchHands", barberPanel.transform, false, rig.converter.SwitchHands).gameObject;
        Btn("Back", barberPanel.transform, rig.converter.Shift);
        // The animator goes on the Convert button itself.
        rig.converter.convertBtnAnim = rig.converter.ConversionBtn.Add<Animator>();
        rig.converter.r = Obj("ReflectionProbe").Add<ReflectionProbe>();
        rig.converter.Particles = Obj("ConversionParticles", null, false);
    }

    /// <summary>A hand at rest beside the aim line, so that only the hand that reaches meets what it reaches for.</summary>
    static Transform Hand(string name, ChefController chef, AvatarIKGoal goal, float side, out Transform bone)
    {
        GameObject hand = Obj(name, chef.transform);
        // side is 0.4 for the right hand and -0.4 for the left. Each hand rests 0.4 to its side,
        // 0.6 up and 0.3 forward of the chef.
        hand.transform.localPosition = new Vector3(side, 0.6f, 0.3f);
        hand.tag = "PickingHand";
        // Camera2 is the layer that each crosshair's HittingMask leaves out.
        hand.layer = LayerMask.NameToLayer("Camera2");
        // The hand has a 0.4 trigger box and the PickingHand tag.
        Box(hand, Vector3.one * 0.4f, true);
        IKHand ik = hand.Add<IKHand>();
        ik.anim = chef.GetComponent<Animator>();
        ik.goal = goal;
        bone = hand.transform;
        GameObject hold = Obj("Hold", hand.transform);
        // side / 4 puts the hold point 0.1 further out and 0.1 forward: (0.1, 0, 0.1) for the
        // right hand and (-0.1, 0, 0.1) for the left.
        hold.transform.localPosition = new Vector3(side / 4, 0, 0.1f);
        return hold.transform;
    }

    /// <summary>
    /// The avatar's hand bone, which Unity's IK carries toward its goal by the goal's weight; the
    /// engine stand-in's Animator only keeps the goal, so the hand does it here.
    /// </summary>
    class IKHand : MonoBehaviour
    {
        public Animator anim;
        public AvatarIKGoal goal;
        /// <summary>
        /// The hand's local rest position, cached in Start.
        /// </summary>
        Vector3 rest;

        void Start() => rest = transform.localPosition;

        /// <summary>
        /// Each LateUpdate blends from the rest point to the goal's IK position by the goal's
        /// weight. The rest point is turned into world space through the parent, so it follows the
        /// chef. A weight of 0 keeps the hand at rest, 1 puts it on the goal, and 0.5 puts it
        /// halfway.
        /// </summary>
        void LateUpdate() => transform.position =
            Vector3.Lerp(transform.parent.TransformPoint(rest), anim.GetIKPosition(goal), anim.GetIKPositionWeight(goal));
    }

    /// <summary>A crosshair with its own aim text and Burner, Fridge and Lock buttons, named with its side's prefix.</summary>
    static CrossHair Aim(string name, string side, ChefController chef, Camera camera, BuyPanel buy, Transform panel)
    {
        GameObject go = Picture(name, panel).gameObject;
        CrossHair cross = go.Add<CrossHair>();
        // Only the exact string "Left" makes this a left crosshair.
        cross.leftCrosshair = side == "Left";
        // Held tools and the hands are on Camera2, so the line looks past them.
        cross.HittingMask = ~(1 << LayerMask.NameToLayer("Camera2"));
        cross.controller = chef;
        cross.crossHair = go.GetComponent<Image>();
        cross.NormalClr = Color.white;
        // Green means pickable, blue means dropable and white is the default.
        cross.PickableClr = new Color(0, 1, 0);
        cross.DropableClr = new Color(0, 0, 1);
        cross.PickSpr = Art("Pick");
        cross.DropSpr = Art("Drop");
        // The aim text and the three buttons take the side prefix, and the buttons start hidden.
        cross.curAimmingObj = Label(side + "AimText", panel);
        cross.BrnrBtn = Btn(side + "Burner", panel, false, cross.BrnrBtnCall).gameObject;
        cross.FridgeBtn = Btn(side + "Fridge", panel, false, cross.FridgeBtnCall).gameObject;
        cross.LockBtn = Btn(side + "Lock", panel, false, cross.LockedItemInteraction).gameObject;
        cross.mainCam = camera;
        cross.buyPanel = buy;
        return cross;
    }

    static BuyPanel Buying(Transform canvas)
    {
        // The buy panel starts hidden.
        GameObject panel = Picture("BuyPanel", canvas, false).gameObject;
        BuyPanel buy = panel.Add<BuyPanel>();
        buy.coin = Label("Price", panel.transform);
        buy.videoTxt = Label("Videos", panel.transform);
        buy.icon = Picture("Icon", panel.transform);
        Btn("Buy", panel.transform, buy.Buy);
        // Off mobile a video is granted at once, so watching counts straight away.
        Btn("Watch", panel.transform, buy.Watched);
        // Close runs ResumeTime first and then hides the panel, in argument order.
        Btn("Close", panel.transform, buy.ResumeTime, () => panel.SetActive(false));
        return buy;
    }

    /// <summary>The barber station's camera on the customer's hair, with the tools in barber mode.</summary>
    static void Barber(Manager manager, Rig rig)
    {
        // The controller starts inactive. The camera and all eight instruments hang under it.
        GameObject controllerObject = Obj("BarberController", null, false);
        manager.BarberController = controllerObject;
        InstrumentController controller = controllerObject.Add<InstrumentController>();
        // The camera sits at BarberCameraAt and orbits HeadTarget, 2 units ahead, from at most 2
        // away. Every level's hair grid is centred on that same point.
        GameObject cameraObject = At("BarberCamera", controllerObject.transform, BarberCameraAt);
        cameraObject.tag = "MainCamera";
        cameraObject.Add<Camera>();
        CameraMovement orbit = cameraObject.Add<CameraMovement>();
        orbit.target = At("HeadTarget", null, BarberCameraAt + new Vector3(0, 0, 2)).transform;
        orbit.maxDistance = 2;
        controller.camController = orbit;
        controller.CameraInput = cameraObject;
        // -1 sets every bit, so the mask includes all layers.
        controller.mask = -1;
        // This needs rig.converter, which Hands creates.
        controller.objectName = Label("ToolName", rig.converter.BarberControlPenal.transform);
        Picture("TapIcon", rig.converter.BarberControlPenal.transform, false);

        // The dummy hands hang under the camera, and their Animator goes to each scissor.
        GameObject dummyObject = Obj("DummyHands", cameraObject.transform);
        DummyHands dummy = dummyObject.Add<DummyHands>();
        dummy.anim = dummyObject.Add<Animator>();

        // Even indexes are right-hand tools and odd indexes are their left-hand copies. Each index
        // also becomes the tool's shiftControllerIndex.
        string[] names = { "Scissor", "ScissorLeft", "Trimmer", "TrimmerLeft", "Brush", "BrushLeft", "Razor", "RazorLeft" };
        var instruments = new Instrument[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // Right-hand tools on the right of the view, left-hand ones on the left, 2 units deep.
            GameObject tool = Obj(names[i], cameraObject.transform, false);
            tool.transform.localPosition = new Vector3(i % 2 == 0 ? 0.4f : -0.4f, -0.2f, 2);
            tool.tag = "Instrument";
            Box(tool, Vector3.one * 0.2f);
            tool.Add<AudioSource>();
            // Only the first two, Scissor and ScissorLeft, are Scissors. The brush and razor are
            // built as Trimmers, like the trimmer itself.
            Instrument instrument = i < 2 ? tool.Add<Scissor>() : (Instrument)tool.Add<Trimmer>();
            // Every instrument uses a cut delay of 1 and a stop delay of 0.2, and works on the
            // Face tag.
            instrument.instrumentCutDelay = 1f;
            instrument.instrumentStopCutDelay = 0.2f;
            instrument.InstrumentWorkingTag = "Face";
            instrument.shiftControllerIndex = i;
            instrument.IKTarget = Obj("IK", tool.transform).transform;
            GameObject blade = Obj("Blade", tool.transform);
            // Brush blades are tagged Brush and all others Blade. The hair strands list only Blade
            // in their HairTags.
            blade.tag = names[i].StartsWith("Brush") ? "Brush" : "Blade";
            BoxCollider edge = Box(blade, Vector3.one * 0.12f, true);
            // The blade's trigger box starts disabled.
            edge.enabled = false;
            Body(blade);
            instrument.TriggeringColliders = new Collider[] { edge };
            // Scissors take the dummy hands' Animator, and trimmers get a rotation speed of 5.
            // Both use a back-reach time of 1.
            if (instrument is Scissor scissor) { scissor.backReachTime = 1; scissor.dummyHandAnim = dummy.anim; }
            if (instrument is Trimmer trimmer) { trimmer.backReachTime = 1; trimmer.rotationSpeed = 5; }
            instruments[i] = instrument;
        }
        // The same array goes to both the controller and the converter.
        controller.AllIntruments = instruments;
        rig.converter.instruments = instruments;
        rig.converter.dummyHandController = dummy;
        rig.converter.instrumentController = controller;
    }

    static GameObject Level(int n, Manager manager, Rig rig, Transform root)
    {
        // Each level starts inactive under the Levels root.
        GameObject level = Obj("Level" + n, root, false);
        LevelManager levelManager = level.Add<LevelManager>();
        // The time grows by 10 per level: 60 for level 1, 100 for level 5 and 150 for level 10.
        levelManager.levelTime = 50 + 10 * n;
        // The optimal time of 60 and the minimum accuracy of 60 are the same for every level.
        levelManager.OptimalTime = 60;
        levelManager.MinimumAccuracy = 60;
        levelManager.scissor = rig.scissor;
        // The razor levels start with the brush: foam first, then the razor.
        if (n == 3 || n == 5 || n == 7 || n == 9 || n == 10)
        {
            levelManager.Brush = rig.brush;
            levelManager.razor = rig.razor;
        }
        levelManager.particles = Obj("Particles", level.transform, false);
        levelManager.TaskStyle = Art("Task" + n);
        levelManager.cutSceneExtraCamera = Obj("CutSceneCamera", level.transform);
        // The cut-scene camera is the only object listed to switch off.
        levelManager.CutSceneObjectsToBeOff = new[] { levelManager.cutSceneExtraCamera };

        // The apron point in front of the customer; once the apron is on, the tools can be picked.
        GameObject point = At("ApronPoint", level.transform, PlayerAt + new Vector3(0, 1.8f, 0.9f), false);
        // The point is 0.2 above the customer at the same z, with a 0.3 trigger box and a marker
        // mesh.
        Box(point, Vector3.one * 0.3f, true);
        Mesh(Obj("Marker", point.transform), "ApronMarker");
        AdjustingPoint adjusting = point.Add<AdjustingPoint>();
        // Every level's point lists the one shared apron mark.
        adjusting.adjustingObjects = new[] { rig.apronMark };
        levelManager.ApronAdjustingPoint = point;
        // NearCustomer starts inactive. It is the same 2-unit trigger around the player as the
        // station, and the apron's adjustment turns it on.
        GameObject near = At("NearCustomer", level.transform, PlayerAt + new Vector3(0, 0.9f, 0), false);
        Box(near, new Vector3(2, 2, 2), true);
        OnTriggerEnterAction nearCustomer = near.Add<OnTriggerEnterAction>();
        // Player is the tag that Hands gives the player object.
        nearCustomer.Tag = "Player";
        nearCustomer.Action.AddListener(manager.MakeToolsPickable);
        // This method group is read now, so rig.hints must already exist.
        nearCustomer.OnItemPicked.AddListener(rig.hints.GoNearCustomer);
        // On adjustment, in this order: the customer's box switches off, NearCustomer switches on,
        // and the hints are told the apron was dropped right.
        adjusting.OnAdjustment.AddListener(() => rig.customerPlace.enabled = false);
        adjusting.OnAdjustment.AddListener(() => near.SetActive(true));
        adjusting.OnAdjustment.AddListener(rig.hints.ApprenDropedRight);

        // An inactive, per-level control over the shared indicator and the rig's tools.
        IndicatorControl indicators = Obj("IndicatorControl", level.transform, false).Add<IndicatorControl>();
        indicators.indicatorMgr = rig.indicators;
        indicators.aprin = rig.apron;
        indicators.aprinAdjustingPoint = adjusting;
        indicators.Razor = rig.razor;
        indicators.brush = rig.brush;
        indicators.defaultScissor = rig.scissor;
        indicators.premiumScissor = rig.premiumScissor;
        levelManager.indicatorControl = indicators;

        // The hair: three rows to cut at the customer's sides, and a styling row above to keep.
        ObjectPooling pool = Obj("HairParticles", level.transform).Add<ObjectPooling>();
        // The pool's prefab is an inactive child of the pool itself.
        pool.prefab = Obj("Particle", pool.transform, false);
        Transform hair = Obj("Hair", level.transform).transform;
        // The AccuracyCalculator comes from the LevelManager; it is not created here.
        AccuracyCalculator accuracy = levelManager.accuracyChecker;
        // Removing hair weighs 70 and styling hair 30, for a total of 100.
        accuracy.TotalRemovingHairWeightage = 70;
        accuracy.TotalStylingHairWeightage = 30;
        // Four rows of five strands, 20 in all: 15 to remove and 5 to keep.
        for (int row = 0; row < 4; row++)
            for (int col = 0; col < 5; col++)
            {
                // Rows 0 to 2 sit at y -0.05, 0 and 0.05, and row 3 sits higher at 0.2. Columns
                // run from x -0.2 to 0.2 in steps of 0.1, so strand 1-3 is at BarberCameraAt plus
                // (0.1, 0, 2).
                float y = row < 3 ? -0.05f + 0.05f * row : 0.2f;
                // At sets a world position, so all ten levels' grids occupy the same points in
                // front of the barber camera.
                GameObject strand = At("Hair " + row + "-" + col, hair, BarberCameraAt + new Vector3(-0.2f + 0.1f * col, y, 2));
                strand.tag = "Hair";
                Box(strand, Vector3.one * 0.05f);
                Mesh(strand, "Hair");
                Triggerr1 trigger = strand.Add<Triggerr1>();
                // Each strand lists only the Blade tag, so brush blades are not among its
                // HairTags.
                trigger.HairTags.Add("Blade");
                trigger.HairParticlePool = pool;
                trigger.generateParticles = true;
                trigger.foamMaterial = rig.foam;
                (row < 3 ? accuracy.RemovingHairs : accuracy.StylingHaris).Add(strand);
            }
        // Only the razor levels get a FoamChecker, with a threshold of 10 and pointed at the
        // razor.
        if (levelManager.Brush != null)
        {
            FoamChecker foam = Obj("FoamChecker", level.transform).Add<FoamChecker>();
            foam.threshold = 10;
            foam.razor = rig.razor.gameObject;
        }
        // Only level 1 gets the tutorial.
        if (n == 1) Tutorial(level, levelManager, adjusting, rig);
        return level;
    }

    /// <summary>Level 1's guided first session, with its three trigger zones around the player.</summary>
    static void Tutorial(GameObject level, LevelManager levelManager, AdjustingPoint adjusting, Rig rig)
    {
        GameObject tutorial = Obj("Tutorial", level.transform);
        FirstTimeUserExperience ftue = tutorial.Add<FirstTimeUserExperience>();
        // Three zones, Step0 to Step2. All sit at the same spot as the station and NearCustomer,
        // as 2-unit inactive trigger cubes around the player, and each answers to the Player tag.
        ftue.actions = new OnTriggerEnterAction[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject zone = At("Step" + i, tutorial.transform, PlayerAt + new Vector3(0, 0.9f, 0), false);
            Box(zone, new Vector3(2, 2, 2), true);
            ftue.actions[i] = zone.Add<OnTriggerEnterAction>();
            ftue.actions[i].Tag = "Player";
        }
        Transform panel = rig.fpsPanel;
        // These children are found by name on the FPS panel and must exist from Hands; otherwise
        // Find returns null and the .gameObject access throws.
        ftue.joyStick = panel.Find("Joystick").gameObject;
        ftue.touchPad = panel.Find("TouchPad").gameObject;
        ftue.tapIcon = panel.Find("TapIcon").gameObject;
        ftue.focusImg = panel.Find("FocusImage").gameObject;
        // The barber panel's TapIcon comes from Barber.
        ftue.cuttingToolTapIcon = rig.converter.BarberControlPenal.transform.Find("TapIcon").gameObject;
        // The adjusting point is passed twice: once as its GameObject and once as the component.
        ftue.appronAdjustingPoint = adjusting.gameObject;
        ftue.apronAjustingPoint = adjusting;
        // The mirror buttons are plain inactive objects.
        ftue.showMirrorButton = Obj("ShowMirror", panel, false);
        ftue.hideMirrorButton = Obj("HideMirror", panel, false);
        ftue.crosshair = rig.rightAim;
        ftue.apron = rig.apron;
        ftue.scissor = rig.scissor;
        ftue.scissorPremium = rig.premiumScissor;
        ftue.controllerConverter = rig.converter;
        ftue.thisLevelManager = levelManager;
        ftue.joystickInstruction = Label("JoystickInstruction", panel, "", false).gameObject;
        ftue.touchPadInstruction = Obj("TouchPadInstruction", panel, false);
        Label("JoystickInstruction (2)", ftue.touchPadInstruction.transform);
        ftue.crossAirPickInstruction = Label("PickInstruction", panel, "Aim at the apron and press Pick", false).gameObject;
        ftue.crossAirDropInstruction = Label("DropInstruction", panel, "Aim at the customer and press Pick to put the apron on", false).gameObject;
        // The timer instruction goes under the HUD, found by its name GamePlay.
        ftue.timerClockInstruction = Label("TimerInstruction", rig.canvas.Find("GamePlay"), "", false).gameObject;
        ftue.showMirrorInstruction = Obj("ShowMirrorInstruction", panel, false);
        ftue.hideMirrorInstruction = Obj("HideMirrorInstruction", panel, false);
    }
}
