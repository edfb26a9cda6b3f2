/*
 * Wraps ConsoliAds interstitials, banners and rewarded videos in one singleton that persists
 * across scenes, and sends GameAnalytics design events. Most SDK calls run only on Android and
 * iOS. On other platforms they do nothing, and the availability checks return true. ShowAdd stores
 * its index in currentAdIndex, which ShowAdStat reads when the close event fires to choose the
 * analytics event. A nonzero RemoveAds preference blocks ShowAdd interstitials and banners.
 */
using UnityEngine;
using ConsoliAdsApp;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// When set, Start deletes every PlayerPrefs key, including the RemoveAds flag.
    /// </summary>
    public bool clearPrefs;

    [HideInInspector]
    public RewardManager rewardManager;

    public Manager.Screens screen;

    public AudioSource audioSource;

    static AdsManager _instance;

    /// <summary>
    /// Written by ShowAdd and ShowAdd1. ShowAdStat reads whatever value it holds at the moment the
    /// close event fires.
    /// </summary>
    int currentAdIndex = 0;

    void OnApplicationQuit()
    {
        Debug.Log("Application ending after " + Time.time + " seconds");
        if (Instance)
        {
            Instance.ShowStat("Game_Quit:Current_Level: " + Global.Level + " Current Screen: " + Instance.screen);
        }
    }

    public void PlayAchievementSound()
    {
        audioSource.Play();
    }

    private void Awake()
    {
        //This creates a SINGLEOTN
        if (_instance == null)
        {
            // The first instance to wake stays alive across scene loads. Any later copy destroys
            // its own GameObject.
            _instance = this;

            DontDestroyOnLoad(this.gameObject);
        }
        else if (_instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        // Preloads the Standard rewarded video so it can be ready before the first
        // ShowRewardedVideo call.
        Instance.LoadRewardedVideo(Invector.v3rdParty.RewardManger.RewardedTypes.Standard);

        if (clearPrefs)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// This object outlives scenes, so scene objects must be looked up again after each load. A
    /// RewardManager is searched for only in the CheatingTom scene, and only when none is held.
    /// The Standard rewarded video is reloaded on every scene load.
    /// </summary>
    void OnLevelWasLoaded(int levelIndex)
    {        
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "CheatingTom")
        {
            if (rewardManager == null)
            {
                RewardManager temp = FindObjectOfType<RewardManager>();
                if (temp != null)
                {
                    rewardManager = temp;
                }
            }
        }

        Instance.LoadRewardedVideo(Invector.v3rdParty.RewardManger.RewardedTypes.Standard);
    }

    public void LoadRewardedVideo(int rewardedVideoIndex)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ConsoliAds.Instance.LoadRewarded(rewardedVideoIndex);
        }
    }

    public void ShowRewardedVideo(int rewardedVideoIndex)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ConsoliAds.Instance.ShowRewardedVideo(rewardedVideoIndex);
        }
    }

    /// <summary>
    /// Off-device this returns true, so callers go on as if a video were ready, but
    /// ShowRewardedVideo then shows nothing.
    /// </summary>
    public bool RewardedVideoAvaible(int rewardedVideoIndex)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return ConsoliAds.Instance.IsRewardedVideoAvailable(rewardedVideoIndex);
        }
        else
            return true;
    }

    public bool InterstitialAvaible(int interstitialIndex)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return ConsoliAds.Instance.IsInterstitialAvailable(interstitialIndex);
        }
        else
            return true;
    }

    /// <summary>
    /// Example: ShowAdd(3) stores 3 and, on a device with RemoveAds at 0, shows interstitial 3.
    /// When that ad closes, ShowAdStat fires LevelCompleteAdEvent. With RemoveAds set, only
    /// currentAdIndex changes.
    /// </summary>
    public void ShowAdd(int addIndex)
    {
        currentAdIndex = addIndex;
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Debug.Log("Showing Ads Called " + addIndex + " ***************************************************");


                ConsoliAds.Instance.ShowInterstitial(addIndex);
                // The stat is recorded when the interstitial closes; one subscription is kept.
                ConsoliAds.onInterstitialAdClosedEvent -= ShowAdStat;
                ConsoliAds.onInterstitialAdClosedEvent += ShowAdStat;
            }
        }
    }

    void ShowAdStat()
    {
        // Indices 0 to 5 map to the six ad placements. Any other index records nothing.
        switch (currentAdIndex)
        {
            case 0:
                AdsAndRewardAnalyticsManager.Instance.adsStats.MainMenuAdEvent.OnAdCompleted.Invoke();
                break;
            case 1:
                AdsAndRewardAnalyticsManager.Instance.adsStats.ExitAdEvent.OnAdCompleted.Invoke();
                break;
            case 2:
                AdsAndRewardAnalyticsManager.Instance.adsStats.LevelSelectionAdEvent.OnAdCompleted.Invoke();
                break;
            case 3:
                AdsAndRewardAnalyticsManager.Instance.adsStats.LevelCompleteAdEvent.OnAdCompleted.Invoke();
                break;
            case 4:
                AdsAndRewardAnalyticsManager.Instance.adsStats.LevelFailedAdEvent.OnAdCompleted.Invoke();
                break;
            case 5:
                AdsAndRewardAnalyticsManager.Instance.adsStats.PauseRestartAdEvent.OnAdCompleted.Invoke();
                break;
        }
    }

    /// <summary>
    /// Like ShowAdd, but it ignores RemoveAds and adds no close handler. A stat fires here only if
    /// an earlier ShowAdd subscribed ShowAdStat, and it uses the index stored here.
    /// </summary>
    public void ShowAdd1(int addIndex)
    {
        currentAdIndex = addIndex;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ConsoliAds.Instance.ShowInterstitial(addIndex);
        }
    }

    /// <summary>
    /// Each call adds another GetReward handler. Calls must be paired with UnBindReward, or one
    /// completed video gives the reward several times.
    /// </summary>
    public void BindReward()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent += GetReward;
        }
    }

    void GetReward()
    {
        // rewardManager is set by OnLevelWasLoaded in the CheatingTom scene or through the public
        // field. It must be set before a video completes.
        rewardManager.GiveRewrd();
    }

    public void UnBindReward()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent -= GetReward;
        }
    }

    /// <summary>
    /// Off-device the stat is neither logged nor sent.
    /// </summary>
    public void ShowStat(string stat)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log(stat);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(stat);
        }
    }

    public void OpenRateUsLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.high.school.cheating.sim");
    }
    public void OpenMoreAppsLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    /// <summary>
    /// If no instance is registered yet, this finds an AdsManager in the loaded scenes and keeps it
    /// across loads, as Awake would.
    /// </summary>
    public static AdsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdsManager>();
                if (_instance && _instance.gameObject)
                {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }

            return _instance;
        }
    }

    public void ShowBanner(int bannerIndex)
    {
        // Gated only by RemoveAds, not by platform like the other SDK calls.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            ConsoliAds.Instance.ShowBanner(bannerIndex);
        }
    }

    public void HideBanner()
    {
        // Not gated by RemoveAds, so a banner can still be hidden after ads are removed.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ConsoliAds.Instance.HideBanner();
        }
    }
}
