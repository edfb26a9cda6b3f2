/*
 * Runs one gameplay scene of a hair-cutting game: it loads settings and coins, turns on the chosen
 * level, tracks cutting progress, and drives the level-end screens, rewards, pausing, ads and
 * scene reloads. The one instance is kept in the static manager field, which other code reads. On
 * enable, ResetValues turns on the level root numbered LevelNum and takes its LevelManager and
 * time limit. When play ends, SetLevelEndParameters animates the results, works out the coin
 * reward and calls LevelComplete or LevelFailed, which freeze Time.timeScale until a Resume,
 * revive, restart or next-level button sets it back. Coins live in Global.Coin, are saved under
 * the "Coin" preference, and are shown again through UpdateCoin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;
using Greyman;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// Names the three root screens. Nothing else in this class reads the enum or CurrentScreen.
    /// </summary>
    public enum Screens
    {
        MainMenu,
        LevelSelection,
        GamePlay,
    }

    /// <summary>
    /// Static handle to the first Manager that wakes. A later instance does not replace it.
    /// </summary>
    public static Manager manager;

    public bool testingMode;
    public Screens CurrentScreen;

    public GameObject doubleAbilityBoosterButton;
    public GameObject removeAdsButton;

    //BU levels
    public int LevelNum;
    /// <summary>
    /// Level roots in play order. LevelNum is 1-based, so level 3 uses levels[2], and every lookup
    /// checks the range 1..levels.Length first.
    /// </summary>
    public GameObject[] levels;
    public GameObject[] LevelOns;
    public GameObject FPSPlayer;
    public Transform cuttingPlayer;
    public GameObject canvas, GameCharacter, LevelEndPanel;
    public TweenPosition LEPanelBtns;
    public Image AccuracyBar;
    public Text AccuracyTxt, TimeTaken, CoinCount;
    public TweenScale LevelCompleteHeading, LevelFailHeading;
    public bool Submited;
    [SerializeField]
    private bool accuracyChecked;
    [SerializeField]
    private GameObject doneButton, doneInstruction;

    public Image LEScreenShot;
    public GameObject FPSCotrollerPanel;
    public GameObject BarberController;
    public GameObject ObjectivePenal,
        PausePenal, LevelCompletePenal, LevelFailPenal, RateUsPenal, NotePanel;
    public GameObject loading;
    public AudioSource GamePlayMusic;
    public Image GPTaskStyle, LETaskStyle;

    public TweenScale TaskStyle;
    public Text[] CoinTxt;
    public GameObject ShopPenal;
    public AudioClip levelCompleteSound;
    public AudioClip levelFailSound;
    public AudioSource source;
    public bool LevelCompSoundPlay;
    public AudioClip buttonClickSound;
    public GameObject nextLevelBtn;
    public GameObject reviveLevelBtn;
    public Sprite volOn, volOff;
    public Button Volume;
    public GameObject vidNotPanel;
    public GameObject[] pauseVidBtns, failVidBtns;
    public GameObject ResumePanel;
    public Image resumeLoading;
    public bool GPED;
    public GameObject DirectionalLight;

    /// <summary>
    /// Orders needed per level, read at index LevelNum - 1 by CheckAllOrdersDelivered.
    /// </summary>
    public int[] OrdersCountLevelwise;
    /// <summary>
    /// Counts pings from PingOnEachOrderPlacement. Completion is checked against
    /// OrdersCountLevelwise.
    /// </summary>
    public int OrderPlacementCount;
    public GameObject OrderPlace;
    public Transform generalOrderPlacingPositions;
    public AudioClip customerBell;
    public OffScreenIndicator offScnInd;
    public Transform menu;
    public GameObject Tutorial;
    public AudioClip LevelFailEffect;
    public Canvas IndicatorCnv;

    [Header("Scene Accumulation Data")]
    public GameObject MainMenuRoot;
    public GameObject LevelSelectionRoot;
    public GameObject GamePlayRoot;



    Vector3 PlayerInitPos;

    //Related To Hair Cutting
    public GameObject[] defaultTools;
    /// <summary>
    /// Premium counterparts of defaultTools. Global.hasPremium decides which array the pick-tag
    /// methods touch.
    /// </summary>
    public GameObject[] premiumTools;

    /// <summary>
    /// Per-side hair meshes. hairChunksSingleMesh, hairChunksMultiMesh and playerSidesPos share one
    /// index, so a side number must be valid in all three.
    /// </summary>
    public GameObject[] hairChunksSingleMesh;
    public GameObject[] hairChunksMultiMesh;
    public Transform[] playerSidesPos;


    public LevelManager levelManager;
    /// <summary>
    /// Index of the side last passed to ChangeCuttingSide.
    /// </summary>
    public int side;

    public GameObject defaultToolsParent, premiumToolsParent;


    //related to object disable/activate deshboard
    public GameObject[] objectsToDisable;
    /// <summary>
    /// Toggle state for DisableObjects. It starts false, so the first call hides the objects and
    /// the next call shows them again.
    /// </summary>
    bool disableObjects;
    public void DisableObjects()
    {
        disableObjects = !disableObjects;
        for (int i = 0; i < objectsToDisable.Length; i++)
        {
            if (disableObjects)
            {
                objectsToDisable[i].SetActive(false);
            }
            else
            {
                objectsToDisable[i].SetActive(true);
            }
        }
    }

    public GameObject WatchVideoPanel, YouGotPanel;
    public Text YouGotText;

    public Material scissorMat, trimmerMat, razorMat;
    public Color scissorCol, scissorDefaultCol;
    public Color trimmerCol, trimmerDefaultCol;
    public Color razorCol, razorDefaultCol;

    public GameObject adNotAvailablePanelForDoubleAbility; 

    /// <summary>
    /// True while the task-style dialogue is open. StylesDialogue flips it together with
    /// Time.timeScale.
    /// </summary>
    bool SDExpanded;
    /// <summary>
    /// Reward worked out in SetLevelEndParameters, kept as a float so the label can round it.
    /// </summary>
    float coinCount;

    /// <summary>
    /// Sets up the singleton and the volume icon, and writes the UI labels by child path before any
    /// panel is shown.
    /// </summary>
    private void Awake()
    {
        Debug.Log("Awake()...");
        // Keeps the first instance as the static handle. A second Manager in the scene still runs
        // this Awake but does not take over.
        if (manager == null)
        {
            manager = this;
        }

        // A missing "Volume" preference defaults to 1 (on), so the check below only mutes on an
        // explicit 0.
        if (!PlayerPrefs.HasKey("Volume"))
        {
            PlayerPrefs.SetInt("Volume", 1);
        }
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            Volume.GetComponent<Image>().sprite = volOff;
            Global.SoundOff();
        }

        // Each SetText call finds a child by its path under the given root. The paths must match
        // the panel hierarchy exactly.
        FindchildWithCondition.Instance.SetText(TaskStyle.transform, "Text", "点击这里继续…");
        FindchildWithCondition.Instance.SetText(TaskStyle.transform, "Text (1)", "提示");
        doneInstruction.GetComponent<Text>().text = "完成后单击此按钮!";
        FindchildWithCondition.Instance.SetText(LevelEndPanel.transform, "Panel/Stats/Accuracy/Text", "准确度");
        FindchildWithCondition.Instance.SetText(LevelEndPanel.transform, "Panel/Stats/Time Taken/Text", "时间");
        FindchildWithCondition.Instance.SetText(LevelEndPanel.transform, "Panel/Stats/CoinsEarned/Text", "金币");
        FindchildWithCondition.Instance.SetText(LevelEndPanel.transform, "Panel/GetDoubleAbility/Text", "双倍金币");
        FindchildWithCondition.Instance.SetText(LevelEndPanel.transform, "Panel/WatchVideo/Text", "看视频获得双倍金币");
        FindchildWithCondition.Instance.SetText(LevelEndPanel.transform, "Panel/You Got Panel/Text", "恭喜");
        FindchildWithCondition.Instance.SetText(LevelEndPanel.transform, "Panel/Btn/ReviveLevel/Text", "要继续吗？");

        // Finds the object by its full scene path and flips it 180 degrees about X, but only when
        // it exists.
        GameObject g = GameObject.Find("Environment/BarberShop/Cube.033");
        if(g)
            g.transform.localEulerAngles += new Vector3(180f, 0f, 0f);
        // The remove-ads button starts hidden, and SetLevelEndParameters hides it again at every
        // level end.
        removeAdsButton.SetActive(false);
    }

    /// <summary>
    /// Runs on every enable. It restores saved coins, applies the tool set, and starts the level
    /// through ResetValues.
    /// </summary>
    private void OnEnable()
    {
        if (PlayerPrefs.HasKey("Coin"))
        {
            Global.Coin = PlayerPrefs.GetInt("Coin");
        }
        source = GetComponent<AudioSource>();
        CheckShop();
        // Waits one second before clearing the pick tags, so the tools cannot be grabbed until
        // MakeToolsPickable runs.
        Invoke("MakeToolsNotPickable", 1);
        ResetValues();
    }
    #region ChangeToolsColor On HasPurchased
    /// <summary>
    /// Picks the tool colours and the visible tool set from Global.hasPremium. Only one of the two
    /// parents is ever left active.
    /// </summary>
    public void CheckShop()
    {
        if (Global.hasPremium == false)
        {
            AssignDefaultColor();
            defaultToolsParent.SetActive(true);
            premiumToolsParent.SetActive(false);
            Global.hasPremium = false;
        }

        else
        {
            AssignPremiumColor();
            defaultToolsParent.SetActive(false);
            premiumToolsParent.SetActive(true);
            Global.hasPremium = true;
        }
    }
    private void AssignPremiumColor()
    {
        // Changes the shared material assets, so every object using these materials changes colour
        // together.
        scissorMat.SetColor("_Color", scissorCol);
        trimmerMat.SetColor("_Color", trimmerCol);
        razorMat.SetColor("_Color", razorCol);
    }
    private void AssignDefaultColor()
    {
        scissorMat.SetColor("_Color", scissorDefaultCol);
        trimmerMat.SetColor("_Color", trimmerDefaultCol);
        razorMat.SetColor("_Color", razorDefaultCol);
    }
    #endregion

    #region Get Double Ability Booster Instantly 
    /// <summary>
    /// On Android and iPhone the booster comes only from a finished rewarded ad. On any other
    /// platform it is granted at once.
    /// </summary>
    public void ShowRewardedVideoToGetDoubleAbilityBooster()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (AdsManager.Instance)
            {
                if (AdsManager.Instance.RewardedVideoAvaible(Invector.v3rdParty.RewardManger.RewardedTypes.Standard))
                {
                    AdsManager.Instance.ShowRewardedVideo(Invector.v3rdParty.RewardManger.RewardedTypes.Standard);

                    if (ConsoliAds.Instance)
                    {
                        // Subscribes after asking for the ad. The handler removes itself, so each
                        // ad grants the booster once.
                        ConsoliAds.onRewardedVideoAdCompletedEvent += GetDoubleAbilityInstantBooster;
                    }

                    if(AdsAndRewardAnalyticsManager.Instance)
                        AdsAndRewardAnalyticsManager.Instance.rewardedVideoAdsStats.LevelCompleteGetBoosterAdEvent.OnAdShown.Invoke();
                }
                else
                {
                    // With no ad ready, the not-available panel shows and its first tweener plays.
                    adNotAvailablePanelForDoubleAbility.SetActive(true);
                    if (adNotAvailablePanelForDoubleAbility.GetComponentInChildren<UITweener>())
                        adNotAvailablePanelForDoubleAbility.GetComponentInChildren<UITweener>().PlayForward();
                }
            }
        }

        else
        {
            GetDoubleAbilityInstantBooster();
        }
    }

    /// <summary>
    /// Sets the booster flag, which SetLevelEndParameters clears at the next level end, then fires
    /// the completion analytics and reloads an ad.
    /// </summary>
    void GetDoubleAbilityInstantBooster()
    {
        Global.hasDoubleAbilityReward = true;

        Debug.Log("Double Booster Reward On OneTimeOfferPanel... ");
        ConsoliAds.onRewardedVideoAdCompletedEvent -= GetDoubleAbilityInstantBooster;
        if (AdsAndRewardAnalyticsManager.Instance)
        {
            AdsAndRewardAnalyticsManager.Instance.rewardedVideoAdsStats.LevelCompleteGetBoosterAdEvent.OnAdCompleted.Invoke();
        }

        if (AdsManager.Instance)
        {
            AdsManager.Instance.PlayAchievementSound();
            // Reloads the Standard rewarded video so the next offer has an ad ready.
            AdsManager.Instance.LoadRewardedVideo(Invector.v3rdParty.RewardManger.RewardedTypes.Standard);
        }
    }
    #endregion

    #region Ask For Revive Level on TimeUp
    /// <summary>
    /// The revive is handed to the Android helper with code "200". GetRevived runs only when the
    /// helper calls back.
    /// </summary>
    public void ShowRewardedVideoToGetRevived()
    {
        MonoSingleton<CallAndroidHelper>.instance.CallAndroid("200", (msg) =>
        {
            GetRevived();
        });
    }

    /// <summary>
    /// Undoes the level-end freeze so the same attempt goes on with a revived timer.
    /// </summary>
    void GetRevived()
    {
        Time.timeScale = 1;
        LevelFailHeading.gameObject.SetActive(false);
        LevelCompleteHeading.gameObject.SetActive(false);
        reviveLevelBtn.SetActive(false);
        TimerClock.instance.TimerRevived();
        // Clears Submited before the completion check restarts, so that check does not see the old
        // submission.
        manager.Submited = false;
        // Starts the level's completion check again, since the old check ended when the level
        // finished.
        StartCoroutine(levelManager.LevelCompleteChecking());
        LevelEndPanel.SetActive(false);
        // Tells later code that a rewarded ad was used. ResetValues clears this flag for the next
        // level.
        Global.rewardedVideo = true;
        if (!GamePlayMusic.isPlaying)
        {
            GamePlayMusic.Play();
        }

        Debug.Log("Double Booster Reward On OneTimeOfferPanel... ");
    }
    #endregion

    #region Related To Hair Cutting
    /// <summary>
    /// Moves the active tool set from its idle tags to usable ones: Untagged becomes Pickable and
    /// Untagged1 becomes Locked. MakeToolsNotPickable reverses the same pairs, so the two calls
    /// round-trip a tool's tag.
    /// </summary>
    public void MakeToolsPickable()
    {
        if (Global.hasPremium == false)
        {
            for (int i = 0; i < defaultTools.Length; i++)
            {
                if (defaultTools[i].tag == "Untagged")
                {
                    defaultTools[i].tag = "Pickable";
                }
                else if (defaultTools[i].tag == "Untagged1")
                {
                    defaultTools[i].tag = "Locked";
                }
            }
        }
        else
        {
            for (int i = 0; i < premiumTools.Length; i++)
            {
                if (premiumTools[i].tag == "Untagged")
                {
                    premiumTools[i].tag = "Pickable";
                }
                else if (premiumTools[i].tag == "Untagged1")
                {
                    premiumTools[i].tag = "Locked";
                }
            }
        }
    }

    /// <summary>
    /// Reverse of MakeToolsPickable. If Global.hasPremium changes between the two calls, the tags
    /// on the other tool set are left as they were.
    /// </summary>
    public void MakeToolsNotPickable()
    {
        if (Global.hasPremium == false)
        {
            for (int i = 0; i < defaultTools.Length; i++)
            {
                if (defaultTools[i].tag == "Pickable")
                {
                    defaultTools[i].tag = "Untagged";
                }
                else if (defaultTools[i].tag == "Locked")
                {
                    defaultTools[i].tag = "Untagged1";
                }
            }
        }
        else
        {
            for (int i = 0; i < premiumTools.Length; i++)
            {
                if (premiumTools[i].tag == "Pickable")
                {
                    premiumTools[i].tag = "Untagged";
                }
                else if (premiumTools[i].tag == "Locked")
                {
                    premiumTools[i].tag = "Untagged1";
                }
            }
        }
    }

    /// <summary>
    /// Shows every single-mesh chunk except the chosen side and hides every multi-mesh chunk except
    /// it. For nextSide 2, single chunk 2 is hidden, multi chunk 2 is shown, and the player moves
    /// to playerSidesPos[2].
    /// </summary>
    public void ChangeCuttingSide(int nextSide)
    {
        // Resets all chunks first, so the side shown before is undone before the new side is set.
        ActiveSingleMeshes();
        hairChunksSingleMesh[nextSide].SetActive(false);
        DeActiveMultiMeshes();
        hairChunksMultiMesh[nextSide].SetActive(true);

        cuttingPlayer.transform.localPosition = playerSidesPos[nextSide].transform.localPosition;
        cuttingPlayer.transform.localRotation = playerSidesPos[nextSide].transform.localRotation;

        side = nextSide;
    }

    void ActiveSingleMeshes()
    {
        for (int i = 0; i < hairChunksSingleMesh.Length; i++)
        {
            hairChunksSingleMesh[i].SetActive(true);
        }
    }

    void DeActiveSingleMeshes()
    {
        for (int i = 0; i < hairChunksSingleMesh.Length; i++)
        {
            hairChunksSingleMesh[i].SetActive(false);
        }
    }

    void ActiveMultiMeshes()
    {
        for (int i = 0; i < hairChunksMultiMesh.Length; i++)
        {
            hairChunksMultiMesh[i].SetActive(true);
        }
    }

    void DeActiveMultiMeshes()
    {
        for (int i = 0; i < hairChunksMultiMesh.Length; i++)
        {
            hairChunksMultiMesh[i].SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// Shows a six-second tool hint for levels 1 to 10. Any other LevelNum shows nothing.
    /// </summary>
    void SetHitText()
    {
        if (manager.LevelNum == 1)
        {
            WarningText.warning.ShowWarning("提示: 只使用剪刀理发.", 6f);
        }
        if (manager.LevelNum == 2)
        {
            WarningText.warning.ShowWarning("提示: 只使用电推子理发.", 6f);
        }
        if (manager.LevelNum == 3)
        {
            WarningText.warning.ShowWarning("提示: 使用剃刀理发.", 6f);
        }
        if (manager.LevelNum == 4)
        {
            WarningText.warning.ShowWarning("提示: 使用剪刀理发.", 6f);
        }
        if (manager.LevelNum == 5)
        {
            WarningText.warning.ShowWarning("提示: 使用剃刀理发.", 6f);
        }
        if (manager.LevelNum == 6)
        {
            WarningText.warning.ShowWarning("提示: 使用电推子理发.", 6f);
        }
        if (manager.LevelNum == 7)
        {
            WarningText.warning.ShowWarning("提示: 使用剃刀理发.", 6f);
        }
        if (manager.LevelNum == 8)
        {
            WarningText.warning.ShowWarning("提示: 使用电推子理发.", 6f);
        }
        if (manager.LevelNum == 9)
        {
            WarningText.warning.ShowWarning("提示: 使用剃刀理发.", 6f);
        }
        if (manager.LevelNum == 10)
        {
            WarningText.warning.ShowWarning("提示: 使用剃刀理发.", 6f);
        }
    }

    /// <summary>
    /// Asks the level for its accuracy only until a pass has been seen. After accuracyChecked is
    /// set, later calls do nothing.
    /// </summary>
    public void CheckAccuracy()
    {
        Debug.Log("CheckAccuracy(Outer)...");
        if (levelManager != null && !accuracyChecked)
        {
            Debug.Log("CheckAccuracy(Middle)...");
            levelManager.GetAccuracy();
        }
    }

    /// <summary>
    /// Latches at 50 or more: 49.9 changes nothing, while 50 shows the done button and its
    /// instruction and stops further CheckAccuracy queries.
    /// </summary>
    public void CheckCurrentAccuracy(float currentAccuracy)
    {

        Debug.Log("CheckAccuracy(Value IS)...: " + currentAccuracy);
        if (currentAccuracy >= 50f)
        {
            Debug.Log("CheckAccuracy(Inner)...");
            accuracyChecked = true;
            doneButton.SetActive(true);
            doneInstruction.SetActive(true);
        }
    }

    /// <summary>
    /// Starts a fresh attempt. It clears the end-of-level flags, chooses LevelNum, turns on that
    /// level root and sets the timer from the level's levelTime.
    /// </summary>
    void ResetValues()
    {
        // Removes itself from the fade event, so a subscription made for one fade runs once.
        Fade.OnFadedIn -= ResetValues;

        //check for rewarded ad watched from level fail or level complete
        Global.rewardedVideo = false;

        Global.timeUp = false;
        Global.cut = false;
        GPED = false;
        Submited = false;
        if (GamePlayMusic)
        {
            GamePlayMusic.Play();
        }
        LevelCompSoundPlay = false;

        // On Android and iPhone the level always comes from Global.Level. Elsewhere a nonzero
        // LevelNum from the inspector is kept, and only 0 falls back to Global.Level.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            LevelNum = Global.Level;
        }

        if (LevelNum == 0)
        {
            LevelNum = Global.Level;
        }

        // An out-of-range LevelNum activates no level and leaves levelManager as it was.
        if (LevelNum > 0 && LevelNum <= levels.Length)
        {
            levels[LevelNum - 1].SetActive(true);
            levelManager = levels[LevelNum - 1].transform.GetComponent<LevelManager>();
            TimerClock.instance.SetQuizTimer(levelManager.levelTime);
        }
        SetHitText();
        // Every level except the first opens the task dialogue at the start, which also pauses
        // time.
        if (LevelNum != 1)
        {
            StylesDialogue();
        }

        if (AdsAndRewardAnalyticsManager.Instance)
        {
            AdsAndRewardAnalyticsManager.Instance.LevelStartEvent();
        }
        UpdateCoin();
    }

    /// <summary>
    /// Turns off every level root. GoToGamePlay calls this before ResetValues, so only the chosen
    /// level ends up active.
    /// </summary>
    void ResetAllLevels()
    {
        Fade.OnFadedIn -= ResetAllLevels;
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetActive(false);
        }
    }

    /// <summary>
    /// Hides the first-person player, the barber controller and the character, and moves the player
    /// to PlayerInitPos.
    /// </summary>
    public void SetStateOfEverythingBack()
    {
        FPSPlayer.SetActive(false);
        FPSPlayer.transform.position = PlayerInitPos;
        BarberController.SetActive(false);
        GameCharacter.SetActive(false);
    }

    // "Styles" here stand for "tasks" / "step by step instructions" :)
    public void StylesDialogue()
    {
        // If the current state is closed...
        if (!SDExpanded)
        {
            // Opening plays the tween forward, shows the hint and freezes time. Closing reverses
            // all three.
            TaskStyle.PlayForward();
            StartCoroutine(WarningText.warning.DisplayHint());
            SDExpanded = true;
            Time.timeScale = 0f;
            // Needs at least two children under TaskStyle. Child 1 is visible only while the
            // dialogue is open.
            TaskStyle.transform.GetChild(1).gameObject.SetActive(true);
        }
        // if the current state is expanded...
        else
        {
            StartCoroutine(WarningText.warning.HideHint());
            TaskStyle.PlayReverse();
            SDExpanded = false;
            Time.timeScale = 1f;
            TaskStyle.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Coin ad through ConsoliAds slot 0. With no ad ready, only a log line is written.
    /// </summary>
    public void WatchVideoForCoins()
    {
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(0))
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent += WatchedVideo;
            ConsoliAds.Instance.ShowRewardedVideo(0);
        }
        else
        {
            Debug.Log("Video Not Available");
        }
    }

    /// <summary>
    /// Removes itself first, so one finished ad pays 250 coins once. Then it saves and refreshes
    /// the labels.
    /// </summary>
    public void WatchedVideo()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= WatchedVideo;

        Global.Coin += 250;
        PlayerPrefs.SetInt("Coin", Global.Coin);
        UpdateCoin();
    }

    /// <summary>
    /// Writes the same Global.Coin value into every coin label.
    /// </summary>
    public void UpdateCoin()
    {
        for (int i = 0; i < CoinTxt.Length; i++)
        {
            CoinTxt[i].text = Global.Coin.ToString();
        }
    }

    public void WatchVideoForCoinsComplete()
    {
        bool adReady = ConsoliAds.Instance.IsRewardedVideoAvailable(Invector.v3rdParty.RewardManger.RewardedTypes.Standard);
        // With an ad ready its completion grants the coins, so Java's answer then grants nothing.
        MonoSingleton<CallAndroidHelper>.instance.CallAndroid("200", adReady ? null : (System.Action<string>)((msg) =>
        {
            WatchedVideoComplete();
        }));

        // Only with an ad ready does the ad's completion event get the grant, and both the offer
        // panel and the booster button are hidden.
        if (adReady)
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent += WatchedVideoComplete;
            ConsoliAds.Instance.ShowRewardedVideo(Invector.v3rdParty.RewardManger.RewardedTypes.Standard);
            WatchVideoPanel.SetActive(false);
            doubleAbilityBoosterButton.SetActive(false);
        }
        else
        {
            // With no ad, the not-available panel shows while the Android helper's answer stays
            // the only path to the grant.
            adNotAvailablePanelForDoubleAbility.SetActive(true);
            if (adNotAvailablePanelForDoubleAbility.GetComponentInChildren<UITweener>())
                adNotAvailablePanelForDoubleAbility.GetComponentInChildren<UITweener>().PlayForward();
        }
    }

    /// <summary>
    /// Adds the amount shown in the CoinCount label, then doubles the label. A label of "167" adds
    /// 167 coins and then reads "334". A second call would add 334.
    /// </summary>
    public void WatchedVideoComplete()
    {
        YouGotPanel.SetActive(true);
        ConsoliAds.onRewardedVideoAdCompletedEvent -= WatchedVideoComplete;
        Global.Coin += int.Parse(CoinCount.text);
        YouGotText.text = "你额外获得了" + CoinCount.text + " 个金币.";
        CoinCount.text = (int.Parse(CoinCount.text) * 2).ToString();
        PlayerPrefs.SetInt("Coin", Global.Coin);
        UpdateCoin();
    }

    /// <summary>
    /// Toggles the shop. Opening restarts its slide tween from the start.
    /// </summary>
    public void Shop()
    {
        if (ShopPenal.activeSelf == false)
        {
            ShopPenal.SetActive(true);
            ShopPenal.GetComponent<TweenPosition>().ResetToBeginning();
            ShopPenal.GetComponent<TweenPosition>().PlayForward();
        }
        else
        {
            ShopPenal.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the note and sets normal time again.
    /// </summary>
    public void NoteOk()
    {
        NotePanel.SetActive(false);
        Time.timeScale = 1f;
    }

    public void MenuIndicator()
    {
        offScnInd.AddIndicator(menu, 0);
    }

    /// <summary>
    /// Clears all indicators, then points at the first child of OrderPlace.
    /// </summary>
    public void MenuPicked()
    {
        AddIndicatorTarget(OrderPlace.transform.GetChild(0), 0);
    }

    public void CustomerCall()
    {

        source.PlayOneShot(customerBell);
        Dialogue.DLG.UpdateDlg("Pick Up Menu & Take Order From Customer.");
    }

    /// <summary>
    /// Turns on the current level after a delay. Invoke finds SpawnInvoke by its name string and
    /// counts scaled time.
    /// </summary>
    public void SpawnLevelManager(float delay)
    {
        Invoke("SpawnInvoke", delay);
    }

    public void SpawnInvoke()
    {
        if (LevelNum > 0 && LevelNum <= levels.Length)
        {
            levels[LevelNum - 1].SetActive(true);
        }
    }


    /// <summary>
    /// Uses OrderPlace's child at index LevelNum, not LevelNum - 1. Child 0 is the target that
    /// MenuPicked points at.
    /// </summary>
    public void OrderPlacing()
    {
        Transform temp = OrderPlace.transform.GetChild(LevelNum);
        temp.gameObject.SetActive(true);
        generalOrderPlacingPositions = temp;
        StartCoroutine(CheckAllOrdersDelivered());
    }


    public void PingOnEachOrderPlacement()
    {
        OrderPlacementCount++;
    }

    /// <summary>
    /// Waits each frame until enough orders are placed. For level 2 with OrdersCountLevelwise {3,
    /// 4}, four pings end the level through LevelComplete(1).
    /// </summary>
    IEnumerator CheckAllOrdersDelivered()
    {
        yield return new WaitUntil(() => OrderPlacementCount >= OrdersCountLevelwise[(LevelNum - 1)]);
        LevelComplete(1);
    }


    /// <summary>
    /// Closes the resume panel and restarts music and time. GPED is cleared so a later Restart does
    /// not delete the screenshot.
    /// </summary>
    public void checking()
    {
        //resume game music
        GamePlayMusic.Play();
        Time.timeScale = 1f;
        GPED = false;
        ResumePanel.SetActive(false);
    }


    public void WatchVideoToResume()
    {
    }

	/// <summary>
	/// Closes the fail panel. Every level but 9 gets the message, and DontRequireReceiver avoids an
	/// error when no component handles it.
	/// </summary>
	public void ResumeLevel()
	{
		LevelFailPenal.SetActive(false);
		if(LevelNum!=9)
			levels[LevelNum-1].transform.SendMessage("EnemiesOffOnLevelResume",SendMessageOptions.DontRequireReceiver);
		Time.timeScale = 1;
		
	}

    /// <summary>
    /// Marks the attempt as submitted. GetRevived and ResetValues clear the flag.
    /// </summary>
    public void Submit() {
        Submited = true;    
    }

    /// <summary>
    /// Animates the results, pays coins and routes to LevelComplete or LevelFailed. The accuracy
    /// bar runs alongside, but only the time tween is waited for.
    /// </summary>
    public IEnumerator SetLevelEndParameters(float accuracy, float timeTaken, float optimalTime, float timeOfLevel, bool LevelCompletionStatus)
    {
        StartCoroutine(TweekAccuracyBar(accuracy));
        yield return StartCoroutine(TweekTimeTaken(timeTaken));

        coinCount = timeTaken - optimalTime;
        if (coinCount< 0) 
        {
            coinCount = 250;
        }
        else
        {
            // Coins come from the difference between timeTaken and optimalTime. A negative
            // difference pays a flat 250. Otherwise the pay is 125 + 125 / (difference / 30), so a
            // difference of 60 gives 187.5 and 150 gives 150. The pay falls toward 125 as the
            // difference grows, and a difference under 30 pays more than 250.
            coinCount = 125 + 125 / (coinCount / 30);
        }


        yield return new WaitForSeconds(0.25f);
        if (LevelCompletionStatus)
        {

            // The label rounds while the cast below truncates. 166.67 shows "167" and adds 166,
            // and WatchedVideoComplete later pays from the label.
            CoinCount.text = coinCount.ToString("0");
            nextLevelBtn.SetActive(true);
            reviveLevelBtn.SetActive(false);

            LevelCompleteHeading.ResetToBeginning();
            LevelCompleteHeading.gameObject.SetActive(true);
            LevelCompleteHeading.PlayForward();

            // Completion processing starts with no delay, so the pause and the stored progress
            // happen while the heading tween plays.
            LevelComplete(0);
            Global.Coin += (int)coinCount;
            PlayerPrefs.SetInt("Coin", Global.Coin);

            if (AdsAndRewardAnalyticsManager.Instance)
            {
                AdsAndRewardAnalyticsManager.Instance.LevelCompleteEvent();
            }
        }
        else
        {
            CoinCount.text = "0";
            nextLevelBtn.SetActive(false);

			// The revive button appears only when the failure was a time-out.
			if(Global.timeUp)
            	reviveLevelBtn.SetActive(true);

            LevelFailHeading.ResetToBeginning();
            LevelFailHeading.gameObject.SetActive(true);
            LevelFailHeading.PlayForward();

            LevelFailed(0);
            // Counts unscaled time because LevelFailed freezes Time.timeScale half a second later.
            yield return new WaitForSecondsRealtime(0.5f);
            PlayerPrefs.SetInt("Coin", Global.Coin);
            if (Global.timeUp)
            {
                if (AdsAndRewardAnalyticsManager.Instance)
                {
                    AdsAndRewardAnalyticsManager.Instance.FailedTimeUpEvent();
                }
            }

            else
            {
                if (AdsAndRewardAnalyticsManager.Instance)
                {
                    AdsAndRewardAnalyticsManager.Instance.FailedInAccurateEvent();
                }
            }
        }

        // Clears the booster reward at every level end and shows its button for the next offer.
        Global.hasDoubleAbilityReward = false;
        doubleAbilityBoosterButton.SetActive(true);
        removeAdsButton.SetActive(false);
    }

    /// <summary>
    /// Fills the bar from 0 to the target over two seconds of scaled time. The target is a 0 to 1
    /// fraction, so 0.8 reads "80%".
    /// </summary>
    IEnumerator TweekAccuracyBar(float percentage)
    {
        AccuracyBar.fillAmount = 0;
        float t = 0;
        // Mathf.Lerp clamps at t/2 = 1 and then returns percentage exactly, which ends the loop.
        while (AccuracyBar.fillAmount != percentage)
        {
            AccuracyBar.fillAmount = Mathf.Lerp(0, percentage, t / 2);
            AccuracyTxt.text = (AccuracyBar.fillAmount * 100).ToString("0") + '%';
            t += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Counts the shown time from 0 up to timeTaken over two seconds. A timeTaken of 0 or less
    /// exits at once and leaves the label unchanged.
    /// </summary>
    IEnumerator TweekTimeTaken(float timeTaken)
    {
        float t = 0, temp = 0;
        while (temp < timeTaken)
        {
            temp = Mathf.Lerp(0, timeTaken, t / 2);
            t += Time.deltaTime;
            // Pads minutes and seconds to two digits. For temp 125, minutes are 2 and seconds 5,
            // so the label reads "02 : 05".
            TimeTaken.text = Mathf.Floor(temp / 60) >= 10 ? Mathf.Floor(temp / 60).ToString() : "0" + Mathf.Floor(temp / 60);
            TimeTaken.text += " : " + (Mathf.Floor(temp % 60) >= 10 ? Mathf.Floor(temp % 60).ToString() : "0" + (Mathf.Floor(temp % 60).ToString()));
            yield return null;
        }
    }

    /// <summary>
    /// Sets imageName, which LoadScreenShot and Restart also use, removes any old capture, and
    /// takes a screenshot without the canvas.
    /// </summary>
    public IEnumerator TakeScreenshot()
    {
        imageName = "Level.png";
        //if file exists remove it
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On Android and iPhone, Unity writes a relative screenshot name under
            // persistentDataPath, so the old file is looked for there.
            if (File.Exists(Application.persistentDataPath + "/" + imageName))
            {
                File.Delete(Application.persistentDataPath + "/" + imageName);
            }
        }
        else if (Application.platform == RuntimePlatform.OSXEditor)
        {
            if (File.Exists(imageName))
            {
                File.Delete(imageName);
            }
        }
        // Hides the canvas for the capture and turns it back on after the frame ends, so the UI is
        // left out of the image.
        canvas.SetActive(false);
        ScreenCapture.CaptureScreenshot(imageName);
        yield return new WaitForEndOfFrame();
        canvas.SetActive(true);
    }

    /// <summary>
    /// Waits ten frames so the capture has time to be written, then loads it into a sprite for the
    /// end screen.
    /// </summary>
    public IEnumerator LoadScreenShot()
    {
        for (int i = 0; i < 10; i++)
        {
            yield return null;
        }
        byte[] bytes = null;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + imageName);
        }
        else
        {
            // Other players save the capture in the working folder.
            bytes = File.ReadAllBytes(imageName);
        }

        // LoadImage resizes the texture to the file's size. The sprite rect below assumes that
        // size matches the screen.
        var tex = new Texture2D(Screen.width, Screen.height);
        var loaded = tex.LoadImage(bytes);
        yield return new WaitUntil(() => loaded);
        yield return new WaitForSeconds(1);
        Sprite sprite = Sprite.Create(tex, new Rect(0, 0, Screen.width, Screen.height), new Vector2(0.5f, 0.5f));
        LEScreenShot.sprite = sprite;
    }

    /// <summary>
    /// Sets GPED at once but runs the fail processing later. A time of 0 or less uses the default
    /// 0.5 seconds of scaled time.
    /// </summary>
    public void LevelFailed(float time)
    {
        GPED = true;
        if (time > 0)
        {
            Invoke("LevelFailProcessing", time);
        }
        else
        {
            Invoke("LevelFailProcessing", 0.5f);
        }
    }

    public void LevelFailProcessing()
    {
        // Cancels any other pending call by name, so several LevelFailed requests lead to one
        // processing run.
        CancelInvoke("LevelFailProcessing");

        //To pause all AudioSources and All Sounds
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioSource in audioSources)
        {
            audioSource.Pause();
        }

        UpdateCoin();
        GamePlayMusic.Pause();
        source.PlayOneShot(levelFailSound);
        Time.timeScale = 0f;

        LEPanelBtns.gameObject.SetActive(true);
        LEPanelBtns.PlayForward();

        // Ads show only on Android and only when the "RemoveAds" preference is not 1.
        if (Application.platform == RuntimePlatform.Android && PlayerPrefs.GetInt("RemoveAds") != 1)
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.ShowAdd(4);
                AdsManager.Instance.ShowBanner(0);
            }
        }
    }

    /// <summary>
    /// GPED is set before the delay, so Restart treats the level as ended even during the wait.
    /// </summary>
    public void LevelComplete(float delay)
    {
        GPED = true;
        StartCoroutine(LevelCompleteProcessing(delay));
    }

    public IEnumerator LevelCompleteProcessing(float delay)
    {
        // This delay counts scaled time, so it must finish before Time.timeScale is set to 0
        // below.
        yield return new WaitForSeconds(delay);

        //To pause all AudioSources and All Sounds
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioSource in audioSources)
        {
            audioSource.Pause();
        }

        GamePlayMusic.Pause();
        LevelCompSoundPlay = true;
        UpdateCoin();
        source.PlayOneShot(levelCompleteSound);
        Time.timeScale = 0f;

        // Level 10 has no next level, so its next button is hidden.
        if (Global.Level == 10)
        {
            nextLevelBtn.SetActive(false);
        }
        else
        {
            nextLevelBtn.SetActive(true);
        }
        // Keeps the highest level finished. A stored 3 stays 3 after level 2 and becomes 5 after
        // level 5.
        if (PlayerPrefs.HasKey("CompletedLevels"))
        {
            if (PlayerPrefs.GetInt("CompletedLevels") < Global.Level)
            {
                PlayerPrefs.SetInt("CompletedLevels", Global.Level);
            }
        }
        else
        {
            PlayerPrefs.SetInt("CompletedLevels", Global.Level);
        }


        LEPanelBtns.gameObject.SetActive(true);
        LEPanelBtns.PlayForward();

        // Waits in real time because Time.timeScale is already 0.
        yield return new WaitForSecondsRealtime(0.5f);
        if (LevelNum == 2 || LevelNum == 5 || LevelNum == 8 || LevelNum == 10)
        {
            RatePanel();
        }

        yield return new WaitForSecondsRealtime(0.25f);
        if (Application.platform == RuntimePlatform.Android && PlayerPrefs.GetInt("RemoveAds") != 1)
        {
            Global.GPE = 0;
            if (AdsManager.Instance)
            {
                AdsManager.Instance.ShowAdd(3);
            }
        }
    }
    void RatePanel()
    {
    }

    /// <summary>
    /// Pauses and opens the objectives. The indicator canvas drops to sorting order 0 so it draws
    /// under the panel, and OK puts it back to 2.
    /// </summary>
    public void obj()
    {
        Time.timeScale = 0f;
        ObjectivePenal.SetActive(true);
        if (IndicatorCnv)
        {
            IndicatorCnv.sortingOrder = 0;
        }
    }

    /// <summary>
    /// Sources paused by Pause. Resume unpauses exactly these, so Resume has to follow a Pause.
    /// </summary>
    AudioSource[] audioSources;
    bool isPaused;
    /// <summary>
    /// Pauses every AudioSource and the game clock, and stores the source list for Resume.
    /// </summary>
    public void Pause()
    {
        MonoSingleton<CallAndroidHelper>.instance.CallAndroid("101", null);
        isPaused = true;
        
        audioSources = FindObjectsOfType<AudioSource>();
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].Pause();
        }

        if (GamePlayMusic != null)
        {
            GamePlayMusic.Pause();
        }
        Time.timeScale = 0f;
        PausePenal.SetActive(true);
        if (IndicatorCnv)
        {
            IndicatorCnv.sortingOrder = 0;
        }
    }

    public void Days()
    {
        SceneManager.LoadScene("LevelSelection");
    }

    /// <summary>
    /// Undoes Pause. It also stops any one-shot clip on this object's own source.
    /// </summary>
    public void Resume()
    {
        MonoSingleton<CallAndroidHelper>.instance.CallAndroid("101", null);
        isPaused = false;
        
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].UnPause();
        }

        if (GamePlayMusic != null)
        {
            GamePlayMusic.Play();
        }
        source.Stop();
        Time.timeScale = 1f;
        PausePenal.SetActive(false);
        if (IndicatorCnv)
        {
            IndicatorCnv.sortingOrder = 2;
        }
    }

    public void OK()
    {
        source.Stop();
        Time.timeScale = 1f;
        ObjectivePenal.SetActive(false);
        if (IndicatorCnv)
        {
            IndicatorCnv.sortingOrder = 2;
        }
    }


    /// <summary>
    /// Advances only when the current level is recorded as completed, or is level 1. With LevelNum
    /// 4 and CompletedLevels 3, nothing happens.
    /// </summary>
    public void NextLevel()
    {
        source.Stop();
        if (LevelNum <= PlayerPrefs.GetInt("CompletedLevels") || LevelNum == 1)
        {
            // The reload keeps Global.Level, which ResetValues reads to choose the next level.
            Global.Level = LevelNum + 1;
            Time.timeScale = 1f;
            Application.LoadLevel(Application.loadedLevel);
            MonoSingleton<CallAndroidHelper>.instance.CallAndroid("101", null);
        }
    }

    public void MainMenu()
    {
        MonoSingleton<CallAndroidHelper>.instance.CallAndroid("100", null);
        source.Stop();
        // Counts trips from gameplay back to the main menu in Global.GP_MM.
        Global.GP_MM++;
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Reloads the current scene. The saved capture is deleted only when the level has ended.
    /// </summary>
    public void Restart()
    {
        MonoSingleton<CallAndroidHelper>.instance.CallAndroid("101", null);
        source.Stop();
        Time.timeScale = 1f;
        if (GPED)
        {
            File.Delete(Application.persistentDataPath + "/" + imageName);
        }
        Application.LoadLevel(Application.loadedLevel);
    }
    /// <summary>
    /// Same reload without touching the screenshot.
    /// </summary>
    public void RestartLCLF()
    {
        MonoSingleton<CallAndroidHelper>.instance.CallAndroid("101", null);
        source.Stop();
        Time.timeScale = 1f;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void RateUs()
    {
    }

    public void Later()
    {
        RateUsPenal.SetActive(false);
    }

    public void Rate_yes()
    {
        Later();
    }

    public void buttonClickSoundPlay()
    {
        source.PlayOneShot(buttonClickSound);
    }

    /// <summary>
    /// Chooses the branch from the "Volume" preference, not from Global.soundOn, then applies the
    /// setting through Global.VolumeONOFF.
    /// </summary>
    public void VolumeOffOn()
    {
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            Volume.GetComponent<Image>().sprite = volOn;
            Global.SoundOn();
            Global.soundOn = true;
        }
        else
        {
            Volume.GetComponent<Image>().sprite = volOff;
            Global.SoundOff();
            Global.soundOn = false;
        }
        Global.VolumeONOFF();
    }

    /// <summary>
    /// Records completion the same way as LevelCompleteProcessing, then leaves level 10 for the
    /// main menu or reloads the scene for the next level.
    /// </summary>
    public void skipNextLevel()
    {
        if (PlayerPrefs.HasKey("CompletedLevels"))
        {
            if (PlayerPrefs.GetInt("CompletedLevels") < Global.Level)
            {
                PlayerPrefs.SetInt("CompletedLevels", Global.Level);
            }
        }
        else
        {
            PlayerPrefs.SetInt("CompletedLevels", Global.Level);
        }
        if (LevelNum == 10)
        {
            Time.timeScale = 1f;
            Application.LoadLevel("MainMenu");
        }

        else
        {
          

            if (LevelNum <= PlayerPrefs.GetInt("CompletedLevels") || LevelNum == 1)
            {
                Global.Level = LevelNum + 1;
                // Time must run before the Invoke, since scaled-time Invokes never fire while
                // Time.timeScale is 0.
                Time.timeScale = 1f;
                loading.SetActive(true);
                Invoke("snl", 1f);
            }
        }
    }

    public void snl()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Shows the notice only when it is hidden and hides it after three seconds of scaled time.
    /// </summary>
    public void showVidNotPanel()
    {
        if (vidNotPanel.activeSelf == false)
        {
            vidNotPanel.SetActive(true);
            vidNotPanel.GetComponent<TweenPosition>().ResetToBeginning();
            vidNotPanel.GetComponent<TweenPosition>().PlayForward();
            Invoke("vidNotPanelOff", 3);
        }
    }

    public void vidNotPanelOff()
    {
        vidNotPanel.SetActive(false);
    }

    public void RemoveAds()
    {
        IAPPlugin.BuyProduct("removeads");
    }

    public void playEffect(AudioClip effect)
    {
        source.PlayOneShot(effect);
    }

    /// <summary>
    /// Inclusive distance test: points 0.5 apart pass with a threshold of 0.5.
    /// </summary>
    public bool FastApproximatly(Vector3 a, Vector3 b, float threshold)
    {
        return Vector3.Distance(a, b) <= threshold;
    }

    private void OnApplicationQuit()
    {
        Debug.Log("Device Model - " + SystemInfo.deviceModel + "   Device Type - " + SystemInfo.deviceType + "   Device OS - " + SystemInfo.operatingSystem + "  is Quiting from GamePlay Level No.  " + LevelNum.ToString());
    }

    /// <summary>
    /// Clears every indicator first, so only this target is marked.
    /// </summary>
    public void AddIndicatorTarget(Transform target, int ind = 0)
    {
        offScnInd.RemoveAll();
        offScnInd.AddIndicator(target, ind);
    }

    public void RemoveIndicator(Transform target)
    {
        offScnInd.RemoveIndicator(target);
    }

    /// <summary>
    /// Replaces only the indicators with the same id and keeps the others.
    /// </summary>
    public void AddReplacingIndicator(Transform target, int id)
    {
        offScnInd.RemoveIndicatorType(id);
        offScnInd.AddIndicator(target, id);
    }

    public void RemoveAllIndicators()
    {
        offScnInd.RemoveAll();
    }

    /// <summary>
    /// File name of the end-of-level capture, set in TakeScreenshot.
    /// </summary>
    string imageName;
    /// <summary>
    /// Plays the press-and-hold hint once per install. Any stored "PNH" value blocks later
    /// showings, and the hint reverses after four seconds.
    /// </summary>
    public void ShowPressAndHold(GameObject pNh)
    {
        if (!PlayerPrefs.HasKey("PNH"))
        {
            pNh.GetComponent<TweenScale>().PlayForward();
            StartCoroutine(HidePressAndHold(pNh));
            PlayerPrefs.SetString("PNH", "Shown");
        }
    }

    IEnumerator HidePressAndHold(GameObject pNh)
    {
        yield return new WaitForSeconds(4);
        pNh.GetComponent<TweenScale>().PlayReverse();
    }


    #region Scene Management

    /// <summary>
    /// Removes itself from the fade event, so it runs once per subscription, then swaps level
    /// selection for the main menu.
    /// </summary>
    public void GoToMainMenu()
    {
        Fade.OnFadedIn -= GoToMainMenu;
        LevelSelectionRoot.SetActive(false);
        MainMenuRoot.SetActive(true);
    }

    public void GoToLevelSelection()
    {
        Fade.OnFadedIn -= GoToLevelSelection;
        MainMenuRoot.SetActive(false);
        LevelSelectionRoot.SetActive(true);
    }

    /// <summary>
    /// Clears the levels before ResetValues turns on the chosen one, then hides both menu roots.
    /// </summary>
    public void GoToGamePlay()
    {
        Fade.OnFadedIn -= GoToGamePlay;
        ResetAllLevels();
        ResetValues();

        MainMenuRoot.SetActive(false);
        LevelSelectionRoot.SetActive(false);
    }

    #endregion
}
