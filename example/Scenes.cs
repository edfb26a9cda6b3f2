/*
 * Registers one builder per scene name with Host, and each builder creates in code the objects,
 * components, listeners and field values that its scene's scripts would otherwise get from the
 * inspector. The shared helpers make the fade image, the ad and analytics objects, the Android
 * bridge with its privacy panel, and a canvas. Each scene builder calls the helpers it needs, then
 * attaches its menu script, fills that script's fields and binds every button to one of its
 * methods. Panels are passed false when they are created, and the buttons that show some of them
 * call SetActive(true) directly.
 */
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The builders of the scenes the scripts load, in place of Unity's scene files: each makes the
/// objects and components that scene's scripts reach, wired as the inspector would. Build indexes
/// follow the game's build settings: level selection is scene 2.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Only these three names get a builder, and GamePlay13 is the one gameplay name registered, so
    /// the scripts must load scenes by exactly these strings.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("GamePlay13", GamePlay);
        Host.RegisterScene("LevelSelection", LevelSelection);
    }

    // ---- shared by the scenes ------------------------------------------------------------------

    /// <summary>The fade's image: black where the scene opens black (the main menu, whose Start fades it out), else clear.</summary>
    static void FadeObject(bool black = false)
    {
        Fade fade = Obj("Fade").Add<Fade>();
        fade.effect1 = Art("FadeEffect");
        fade.fImg = Picture("FadeImage", fade.transform);
        // The RGB stays black in both cases, so the two starts differ only in alpha:
        // FadeObject(true) gives (0,0,0,1), which is opaque, and FadeObject() gives (0,0,0,0),
        // which is invisible.
        fade.fImg.color = new Color(0, 0, 0, black ? 1 : 0);
    }

    /// <summary>The ad and analytics objects; they keep themselves across scenes.</summary>
    static void AdObjects()
    {
        Obj("ConsoliAds").Add<ConsoliAds>();
        GameObject ads = Obj("AdsManager");
        // The AudioSource is added to the same AdsManager object within this statement and handed
        // to the manager's audioSource field.
        ads.Add<AdsManager>().audioSource = ads.Add<AudioSource>();
        AdsAndRewardAnalyticsManager analytics = Obj("AdsAndRewardAnalyticsManager").Add<AdsAndRewardAnalyticsManager>();
        // The analytics component and mAnalyticsManager share one object, and the lambdas below
        // capture events, so every hooked ad event reaches this one instance.
        mAnalyticsManager events = analytics.gameObject.Add<mAnalyticsManager>();
        // Each placement's shows and completions go to the design events.
        analytics.rewardedVideoAdsStats.LevelCompleteGetBoosterAdEvent.OnAdShown.AddListener(() => events.FireGameDesignEvent("RV:LevelCompleteBooster:Shown"));
        // Only the booster placement reports a Shown event as well; the exit offer and both
        // adsStats events report only completions.
        analytics.rewardedVideoAdsStats.LevelCompleteGetBoosterAdEvent.OnAdCompleted.AddListener(() => events.FireGameDesignEvent("RV:LevelCompleteBooster:Completed"));
        analytics.rewardedVideoAdsStats.ExitOfferAdEvent.OnAdCompleted.AddListener(() => events.FireGameDesignEvent("RV:ExitOffer:Completed"));
        analytics.adsStats.LevelCompleteAdEvent.OnAdCompleted.AddListener(() => events.FireGameDesignEvent("IS:LevelComplete:Completed"));
        analytics.adsStats.LevelFailedAdEvent.OnAdCompleted.AddListener(() => events.FireGameDesignEvent("IS:LevelFailed:Completed"));
    }

    /// <summary>The bridge to the Java side, with its privacy panel on the canvas.</summary>
    static void AndroidBridge(Transform canvas)
    {
        // The panel is passed false, and its Close button only deactivates it again; the
        // PrivacyPanel component goes on this same object and becomes CallAndroidHelper's
        // privacyCanva.
        GameObject panel = Picture("PrivacyPanel", canvas, false).gameObject;
        Label("Text", panel.transform, "Privacy policy");
        Btn("Close", panel.transform, () => panel.SetActive(false));
        Obj("CallAndroidHelper").Add<CallAndroidHelper>().privacyCanva = panel.Add<PrivacyPanel>();
    }

    /// <summary>
    /// Each scene builds its own canvas, and every button, label and panel of that scene is
    /// parented to the Transform returned here.
    /// </summary>
    static Transform NewCanvas()
    {
        GameObject canvas = Obj("Canvas");
        canvas.Add<Canvas>();
        canvas.Add<CanvasScaler>();
        canvas.Add<GraphicRaycaster>();
        return canvas.transform;
    }

    // ---- MainMenu ------------------------------------------------------------------------------

    static void MainMenu()
    {
        Obj("Global").Add<Global>();
        FadeObject(true);
        // The ad objects are built only in MainMenu, and LevelSelection builds none of them.
        // LevelSelection's free-coins button still calls ConsoliAds.Instance, so it relies on
        // these objects having survived the scene change.
        AdObjects();
        Transform canvas = NewCanvas();
        AndroidBridge(canvas);

        GameObject menuObject = Obj("MainMenu");
        // The AudioSource is added before Main_Menu, so it is already on the object by the time
        // the menu component exists.
        menuObject.Add<AudioSource>();
        Main_Menu menu = menuObject.Add<Main_Menu>();
        menu.buttonClip = Sound("Click");
        menu.bgm = Sound("MenuMusic");
        menu.volOn = Art("VolumeOn");
        menu.volOff = Art("VolumeOff");

        Btn("Play", canvas, menu.Play);
        Btn("Settings", canvas, menu.Settings);
        Btn("Exit", canvas, menu.Back);
        // The product id is passed as a fixed string. The button's object is stored in
        // removeAdsButton, so the menu can reach that button later.
        menu.removeAdsButton = Btn("RemoveAds", canvas, () => menu.RemoveAds("android.barbershop.purchased")).gameObject;
        Btn("Restore", canvas, menu.RestorePurchase);
        Btn("More", canvas, menu.Slider);
        // This is the first of two Volume buttons that both run VolumeOffOn; the second sits in
        // the settings box.
        Button volume = Btn("Volume", canvas, menu.VolumeOffOn);

        GameObject title = Picture("Title", canvas).gameObject;
        // Each tween array holds one entry: the title moves, the logo scales, and RateUs, under
        // the Slider object, moves.
        menu.positionTweenObjects = new[] { Tween<TweenPosition>(title) };
        menu.scaleTweenObjects = new[] { Tween<TweenScale>(Picture("Logo", canvas).gameObject) };
        GameObject slider = Obj("Slider", canvas);
        menu.SliderElements = new[] { Tween<TweenPosition>(Btn("RateUs", slider.transform, menu.RateUs).gameObject) };

        // The exit panel: Yes quits, No closes it.
        menu.ExitPanel = Obj("ExitPanel", canvas, false);
        GameObject exitBox = Picture("Box", menu.ExitPanel.transform).gameObject;
        Tween<TweenPosition>(exitBox);
        Label("Text", exitBox.transform, "Quit the game?");
        Btn("Yes", exitBox.transform, menu.Yes);
        Btn("No", exitBox.transform, menu.No);

        // Settings: quality and resolution choices, and a second volume button.
        menu.SettingsPanel = Obj("SettingsPanel", canvas, false);
        GameObject settings = Picture("Box", menu.SettingsPanel.transform).gameObject;
        Tween<TweenPosition>(settings);
        Btn("Close", settings.transform, menu.SeetingsCancel);
        Button volume2 = Btn("Volume", settings.transform, menu.VolumeOffOn);
        // The order is the main-canvas button first, then the settings one.
        menu.Volume = new[] { volume, volume2 };
        // Options and sprites share one order. For example, choosing "High" sets the dropdown's
        // value to 2, runs QualitySetting, and lines up with QualitySprites[2].
        menu.QDropDown = Choices("Quality", settings.transform, menu.QualitySetting, "Low", "Medium", "High");
        menu.QImage = Picture("QualityImage", settings.transform);
        menu.QualitySprites = new[] { Art("Low"), Art("Medium"), Art("High") };
        // Index 0 is "Native", and the three sizes follow as indexes 1 to 3.
        menu.RDropDown = Choices("Resolution", settings.transform, menu.ResolutionSetting, "Native", "854x480", "1024x600", "1280x800");

        menu.NotePenal = Picture("NotePanel", canvas, false).gameObject;
        Btn("OK", menu.NotePenal.transform, menu.HideNote);

        // The double-time booster offer, opened from the menu's booster button.
        menu.offerPanel = Picture("OfferPanel", canvas, false).gameObject;
        Label("Text", menu.offerPanel.transform, "Watch a video for double time in your next level");
        Btn("Watch", menu.offerPanel.transform, menu.ShowRewardedVideoToGetBooster);
        Btn("Close", menu.offerPanel.transform, menu.HideOfferPanel);
        // The Booster button opens the offer panel directly, without a menu method; the panel's
        // Close goes through HideOfferPanel.
        Btn("Booster", canvas, () => menu.offerPanel.SetActive(true));

        menu.adNotAvailablePanel = Picture("AdNotAvailable", canvas, false).gameObject;
        // The position tween is on the label inside the panel, not on the panel itself.
        Tween<TweenPosition>(Label("Text", menu.adNotAvailablePanel.transform, "No video available now").gameObject);
        Btn("Close", menu.adNotAvailablePanel.transform, menu.DisableAdNotAvaiablePanel);
    }

    /// <summary>A dropdown whose options are buttons; a new choice runs onChange.</summary>
    static Dropdown Choices(string name, Transform parent, UnityEngine.Events.UnityAction onChange, params string[] options)
    {
        Dropdown dropdown = Obj(name, parent).Add<Dropdown>();
        // The handler drops the new index, so onChange has to read dropdown.value itself if it
        // needs the choice.
        dropdown.onValueChanged.AddListener(_ => onChange());
        for (int i = 0; i < options.Length; i++)
        {
            // Copying i gives each lambda its own index; without the copy, every button would set
            // options.Length once the loop had ended. Clicking the first option at the start does
            // nothing, because value already starts at 0 and the Dropdown skips a value that has
            // not changed.
            int value = i;
            Btn(options[i], dropdown.transform, () => dropdown.value = value);
        }
        return dropdown;
    }

    // ---- LevelSelection ------------------------------------------------------------------------

    static void LevelSelection()
    {
        // Level selection opens with a clear fade and builds neither Global nor the ad objects.
        FadeObject();
        Transform canvas = NewCanvas();
        AndroidBridge(canvas);

        GameObject selectionObject = Obj("EnvoirnmentSelection");
        selectionObject.Add<AudioSource>();
        EnvoirnmentSelection selection = selectionObject.Add<EnvoirnmentSelection>();
        selection.volOn = Art("VolumeOn");
        selection.volOff = Art("VolumeOff");
        selection.bgm = Sound("SelectionMusic");
        selection.buttonClip = Sound("Click");
        selection.Volume = Btn("Volume", canvas, selection.VolumeOffOn);
        Btn("Back", canvas, selection.Back);
        selection.Coins = new[] { Label("Coins", canvas) };
        selection.positionTweenObjects = new[] { Tween<TweenPosition>(Picture("Title", canvas).gameObject) };

        // Ten level buttons, each with its lock; they open as levels are completed.
        Transform levels = Obj("Levels", canvas).transform;
        selection.locks = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // The loop index i starts at 0 but level numbers start at 1. So at i = 0 the loop
            // makes button "Level1", which calls Level(1) and whose lock is locks[0].
            int level = i + 1;
            Button button = Btn("Level" + level, levels, () => selection.Level(level));
            // Every level starts non-interactable with its lock image showing as a child, until
            // the selection script changes that.
            button.interactable = false;
            Label("Text", button.transform, level.ToString());
            selection.locks[i] = Picture("Lock", button.transform).gameObject;
        }

        selection.loading = Picture("Loading", canvas, false).gameObject;
        selection.lodingBar = Picture("Bar", selection.loading.transform);
        // Only the Filled type lets fillAmount show loading progress on the bar.
        selection.lodingBar.type = Image.Type.Filled;
        selection.PlayBtn = Btn("Play", canvas, selection.Play).gameObject;
        selection.UnlockAllGameButton = Btn("UnlockAllGame", canvas).gameObject;
        selection.UnlockAllLevelButton = Btn("UnlockAllLevels", canvas).gameObject;
        selection.adNotAvailablePanel = Picture("AdNotAvailable", canvas, false).gameObject;
        Btn("Close", selection.adNotAvailablePanel.transform, selection.DisableAdNotAvaiablePanel);

        // The video offers; their texts are set by AnalyticsCallerManager. The button that asks
        // is remembered, so the reward goes to the level or to the shop.
        GameObject popups = Obj("Popups", canvas);
        selection.WatchVideoUnlockLevel = Obj("watchVideoUnlockLevelPanel", popups.transform, false);
        Label("Text", Picture("Image", selection.WatchVideoUnlockLevel.transform).transform);
        Button watchLevel = Btn("level", selection.WatchVideoUnlockLevel.transform);
        // The listeners run in the order they were added, so SetButton records this button before
        // the rewarded video is requested. That record is how the reward is routed to the level.
        watchLevel.onClick.AddListener(() => selection.SetButton(watchLevel.gameObject));
        watchLevel.onClick.AddListener(selection.ShowRewardedVideoToUnLockLevel);
        selection.unLockLevelButton = Btn("UnlockLevel", canvas, () => selection.WatchVideoUnlockLevel.SetActive(true)).gameObject;
        GameObject freeCoins = Obj("watchVideoFreeCoins", popups.transform, false);
        Label("Text", Picture("Image", freeCoins.transform).transform);
        Button watchCoins = Btn("shop", freeCoins.transform);
        // As with the level popup, the shop button is recorded before the video is requested.
        watchCoins.onClick.AddListener(() => selection.SetButton(watchCoins.gameObject));
        watchCoins.onClick.AddListener(() => ConsoliAds.Instance.ShowRewardedVideo(6));
        GameObject gotCoins = Obj("YouGotCoins", popups.transform, false);
        Transform gotImage = Picture("Image", gotCoins.transform).transform;
        Label("Text", gotImage);
        // The two labels under one image differ only by name, "Text" and "Text (1)".
        Label("Text (1)", gotImage);
        // AnalyticsCallerManager is added last, when all three popups already exist as children of
        // popups.
        popups.Add<AnalyticsCallerManager>();

        GameObject shop = Obj("Shop");
        shop.Add<Shop>();
        // The Shop object sits at the root rather than on the canvas, and the FreeCoins button
        // just shows the free-coins popup.
        Btn("FreeCoins", canvas, () => freeCoins.SetActive(true));
    }
}
