using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the main menu: it restores saved settings and purchase flags when enabled, then answers
/// UI button calls and the Escape key by switching the exit, offer, settings and ad-not-available
/// panels, and starts ads and rewards through the ads manager.
/// </summary>
public class Main_Menu : MonoBehaviour {

	public GameObject ExitPanel;
	public GameObject SettingsPanel;

	//-----------------------------

	public AudioClip buttonClip,bgm;
	/// <summary>
	/// Set in OnEnable from this object's AudioSource; buttonClickSound fetches the component again
	/// instead of using this field.
	/// </summary>
	AudioSource source;
	//-----------------------------

	// Awake for animations
	public TweenPosition[]  positionTweenObjects;
	public TweenScale[]     scaleTweenObjects;

	//------------------------------
	public Sprite volOn;
	public Sprite volOff;
	public Button[] Volume;

	public Dropdown QDropDown;
	public Image QImage;
	public Sprite[] QualitySprites;
	public Dropdown RDropDown;
	public GameObject NotePenal;

    //Ad Not Avaiable Panel
    public GameObject adNotAvailablePanel;
    public GameObject offerPanel;
    public GameObject removeAdsButton;


    [Header("SliderBtnsInfo")]
	public TweenPosition[]  SliderElements;
    /// <summary>
    /// Starts false, so the first Slider call plays the slider tweens forward and the next one
    /// reverses them.
    /// </summary>
    private bool sliderSlided;
    public static bool check = true;



	// Use this for initialization
    void OnEnable() {
        // A missing RemoveAds key reads as 0, so the button stays visible and Global.hasRemoveAds
        // is left as it was.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 1) {
            removeAdsButton.SetActive(false);
            Global.hasRemoveAds = true;
        }
        else if (PlayerPrefs.GetInt("RemoveAds", 0) == 1) {
            removeAdsButton.SetActive(false);
            Global.hasRemoveAds = false;
        }

        // Hack For UnlockAll 
        if (PlayerPrefs.HasKey("UnlockAll")) if (PlayerPrefs.GetString("UnlockAll", "Locked") == "Locked") Global.hasPurchasedAll = false; else if (PlayerPrefs.GetString("UnlockAll", "Locked") == "Unlocked") Global.hasPurchasedAll = true;
        // When the key exists, any stored value other than "Locked" counts as premium; when it is
        // missing, Global.hasPremium is not touched.
        if (PlayerPrefs.HasKey("UnlockPremium")) if (PlayerPrefs.GetString("UnlockPremium") == "Locked") Global.hasPremium = false; else Global.hasPremium = true;

        // Sound

        if (!PlayerPrefs.HasKey("Volume")) PlayerPrefs.SetInt("Volume", 1);
        // A stored Volume of 0 means muted, so both volume buttons show the off sprite and sound
        // is switched off before the player touches anything.
        if (PlayerPrefs.GetInt("Volume") == 0) { Volume[0].GetComponent<Image>().sprite = volOff; Volume[1].GetComponent<Image>().sprite = volOff; Global.SoundOff(); }

        // Quality

        if (!PlayerPrefs.HasKey("Quality")) PlayerPrefs.SetInt("Quality", 0);

        // Animations

        for (int i = 0; i < positionTweenObjects.Length; i++) positionTweenObjects[i].ResetToBeginning();
        // Each tween is reset before it plays, so the intro animation runs from the start every
        // time the menu is enabled, not only the first time.
        for (int i = 0; i < positionTweenObjects.Length; i++) positionTweenObjects[i].PlayForward();
        for (int i = 0; i < scaleTweenObjects.Length; i++) scaleTweenObjects[i].ResetToBeginning();
        for (int i = 0; i < scaleTweenObjects.Length; i++) scaleTweenObjects[i].PlayForward();
        // Flags

        Time.timeScale = 1;
        // Time.timeScale is set back to 1 on the line above, so tweens and fades run even when the
        // game was left paused.
        source = GetComponent<AudioSource>();
        // Fade

        if (Fade.Do) Fade.Do.FadeOut(7.5f); // Fade In


        // Notes to Show First time

        if (Global.GP_MM == 1) Global.GP_MM++;
    }

	/// <summary>
	/// Flips the slider between open and closed: when open it reverses every element's tween,
	/// otherwise it plays them forward, and the flag records the new state.
	/// </summary>
	public void Slider()
	{
		if(sliderSlided)
		{
		for (int i = 0; i < SliderElements.Length; i++)  SliderElements[i].PlayReverse();
		sliderSlided=false;
		}
		else
		{

		for (int i = 0; i < SliderElements.Length; i++)  SliderElements[i].PlayForward();
		sliderSlided=true;
		}

	}
	public void HideNote()
	{
		NotePenal.SetActive (false);
	}

    void Start()
    {
        
        // A missing RemoveAds key reads as 0 here, so the banner is requested unless removal was
        // saved as exactly 1.
        if (PlayerPrefs.GetInt("RemoveAds") != 1)
            if (AdsManager.Instance)
                AdsManager.Instance.ShowBanner(ZoneId.Pause);

        removeAdsButton.SetActive(true);

    }

    public void Play()
    {
        // Play only starts the fade; the scene change waits until Fade raises OnFadedIn, which
        // then calls LoadLevelSelection.
        Fade.OnFadedIn += LoadLevelSelection;
        Fade.Do.FadeIn(7.5f);  // Fade In

        MonoSingleton<CallAndroidHelper>.instance.CallAndroid("100", null);
    }
    public void LoadLevelSelection()
    {
        if (PlayerPrefs.GetInt("RemoveAds") != 1)
            if (AdsManager.Instance)
                AdsManager.Instance.ShowAdd((int)UnityEngine.Advertisements.ShowResult.Finished);
        // The handler removes itself before the load, so it does not stay on the static event
        // after the scene changes and does not run again on a later fade.
        Fade.OnFadedIn -= LoadLevelSelection;
        SceneManager.LoadScene("LevelSelection");
    }


    public void Back()
    {
        
        if (PlayerPrefs.GetInt("RemoveAds") != 1)
            if (AdsManager.Instance)
                AdsManager.Instance.ShowAdd((int)UnityEngine.Advertisements.ShowResult.Skipped);

        // The tween is reset before it plays, so the panel slides in again each time Escape or the
        // back button opens it.
        ExitPanel.GetComponentInChildren<TweenPosition>(false).ResetToBeginning();
        ExitPanel.GetComponentInChildren<TweenPosition>(false).PlayForward();
        ExitPanel.SetActive(true);
        HideOfferPanel();
    }

    public void No()
    {
        ExitPanel.SetActive(false);
    }
    public void Yes()
    {
        Application.Quit();
    }

    private void Update()
    {
        // Escape picks one of three steps: with the offer panel shown and no exit panel, it moves
        // on to the exit panel; with neither shown, it asks for the offer; with the exit panel
        // shown, it closes it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // if Offer Panel is Shown Exit Panel should not present
            if (offerPanel.activeSelf && !ExitPanel.activeSelf)
            {
                // Any scheduled hide of the ad-not-available panel is cancelled, because the panel
                // is hidden at once on the next line.
                if (IsInvoking("DisableAdNotAvaiablePanel"))
                {
                    CancelInvoke("DisableAdNotAvaiablePanel");
                }
                adNotAvailablePanel.SetActive(false);
                Back();
            }
            else if (!offerPanel.activeSelf && !ExitPanel.activeSelf)
            {
                // Show Offer Panel
                ShowOfferPanel();
            }
            else if (ExitPanel.activeSelf)
            {
                No();
            }


        }
    }

    public void ShowRewardedVideoToGetBooster()
    {
        // Only Android and iPhone players go through the rewarded video; every other platform gets
        // the reward at once.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {

            if (AdsManager.Instance)
            {
                if (AdsManager.Instance.RewardedVideoAvaible(ZoneId.OfferPanel))
                {
                    AdsManager.Instance.ShowRewardedVideo(ZoneId.OfferPanel);
                    // The handler is added after the video is requested and removes itself when it
                    // runs, so one completed video grants one reward.
                    ConsoliAds.onRewardedVideoAdCompletedEvent += GetDoubleTimeInstantBooster;
                    if (AdsAndRewardAnalyticsManager.Instance)
                    {
                        AdsAndRewardAnalyticsManager.Instance.rewardedVideoAdsStats.ExitOfferAdEvent.OnAdShown.Invoke();
                    }
                }
                else
                {
                    // Show Ad Not Avaiable Panel

                    adNotAvailablePanel.SetActive(true);
                    // The panel may have no tweener, so the check avoids calling PlayForward on
                    // null.
                    if (adNotAvailablePanel.GetComponentInChildren<UITweener>())
                    {
                        adNotAvailablePanel.GetComponentInChildren<UITweener>().PlayForward();
                    }


                }
            }
        }
        else
        {
            GetDoubleTimeInstantBooster();
        }
    }

    /// <summary>
    /// Grants the reward by setting Global.hasDoubleTimeReward, closes the offer panel, leaves the
    /// completed-video event so later videos give nothing, reports completion, and loads another
    /// OfferPanel video for the next offer.
    /// </summary>
    void GetDoubleTimeInstantBooster()
    {
        Global.hasDoubleTimeReward = true;
        HideOfferPanel();
        Debug.Log("Double Booster Reward On OneTimeOfferPanel... ");
        ConsoliAds.onRewardedVideoAdCompletedEvent -= GetDoubleTimeInstantBooster;
        if (AdsAndRewardAnalyticsManager.Instance)
        {
            AdsAndRewardAnalyticsManager.Instance.rewardedVideoAdsStats.ExitOfferAdEvent.OnAdCompleted.Invoke();
        }
        if (AdsManager.Instance)
        {
            AdsManager.Instance.PlayAchievementSound();

            // Preload Ad again
            AdsManager.Instance.LoadRewardedVideo(ZoneId.OfferPanel);
        }


    }

    public void DisableRemoveAdsButton()
    {
        removeAdsButton.SetActive(false);
        Global.adsRemoved = true;
    }

    public void RemoveAds(string prod_Name)
    {
        MonoSingleton<CallAndroidHelper>.instance.privacyCanva.OpenPanel();
    }



    public void RestorePurchase()
    {
        IAPPlugin.RestorePurchases();
    }

    public void ShowOfferPanel()
    {
        MonoSingleton<CallAndroidHelper>.instance.CallAndroidExit();

    }

    public void HideOfferPanel()
    {
        offerPanel.SetActive(false);
    }


    public void DisableAdNotAvaiablePanel()
    {
        adNotAvailablePanel.SetActive(false);
    }

    /// <summary>
    /// Plays through PlayOneShot, so quick repeated clicks overlap instead of cutting each other
    /// off.
    /// </summary>
    public void buttonClickSound() { gameObject.GetComponent<AudioSource>().PlayOneShot(buttonClip); }
    public void RateUs() { }
	public void Later() { }
	public void Rate_yes() { Later(); }
	public void MoreApps() { }
	public void YouTube() { }
	public void FaceBook() { }
	public void GPlus() { }

	public void VolumeOffOn()
	{
		// The icons and Global sound state follow the saved value: 0 turns sound on, any other
		// value turns it off, and Global.VolumeONOFF is called after either branch.
		if (PlayerPrefs.GetInt("Volume") == 0) { Volume[0].GetComponent<Image>().sprite = volOn; Volume[1].GetComponent<Image>().sprite = volOn; Global.SoundOn(); }
		else { Volume[0].GetComponent<Image>().sprite = volOff; Volume[1].GetComponent<Image>().sprite = volOff; Global.SoundOff(); }
		Global.VolumeONOFF();
	}
	public void Settings()
	{
		SettingsPanel.SetActive(true);
		SettingsPanel.GetComponentInChildren<TweenPosition>().ResetToBeginning();
		SettingsPanel.GetComponentInChildren<TweenPosition>().PlayForward();
	}
	public void SeetingsCancel() { SettingsPanel.SetActive(false); }
	
	public void QualitySetting()
	{
		// Dropdown entries 0 to 2 map directly to the quality level of the same index and are
		// saved under Quality; Global.QIndex takes the dropdown value in every case.
		switch (QDropDown.value)
		{
			case 0: QualitySettings. SetQualityLevel(0); PlayerPrefs.SetInt("Quality", 0); break;
			case 1: QualitySettings.SetQualityLevel(1); PlayerPrefs.SetInt("Quality", 1); break;
			case 2: QualitySettings.SetQualityLevel(2); PlayerPrefs.SetInt("Quality", 2); break;
		}

		Global.QIndex = QDropDown.value;
	}

	public void ResolutionSetting()
	{
		switch (RDropDown.value)
		{
            // Entry 0 keeps the current screen size and only forces fullscreen; entries 1 to 3 set
            // fixed sizes, for example 854 by 480 for entry 1.
            case 0: Screen.SetResolution(Screen.width, Screen.height, true); break;
            case 1: Screen.SetResolution(854, 480, true); break;
			case 2: Screen.SetResolution(1024, 600, true); break;
			case 3: Screen.SetResolution(1280, 800, true); break;
		}
		Global.RIndex = RDropDown.value;
	}

    void OnApplicationQuit()
    {
    }

    void OnDestroy()
    {
        // A booster video skipped or failed leaves its handler on the static event; it goes with
        // this menu.
        ConsoliAds.onRewardedVideoAdCompletedEvent -= GetDoubleTimeInstantBooster;
    }

}
