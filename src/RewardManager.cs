/*
 * Handles rewarded video ads. On Start it asks the AdsManager singleton to preload a Standard
 * rewarded video. ShowRewardedVideoToGiveReward stores the requested reward type in
 * Global.rewardType, then either shows the ad or opens one of two "ad not available" panels.
 * DisableAdNotAvaiablePanel and GiveRewrd later read that same Global.rewardType, so it must not
 * change between those calls. GiveRewrd reports analytics, then unbinds and reloads the ad. On
 * platforms other than Android and iPhone no ad is involved: availability is reported as true and
 * GiveRewrd runs at once.
 */
using UnityEngine;
using UnityEngine.UI;


public class RewardManager : MonoBehaviour{

    public GameObject player;
    public LevelManager levelManager;
    public GameObject adNotAvailablePanel;
    public GameObject adNotAvailablePanelForLevelFailed;

    private void Awake()
    {
    }

    /// <summary>
    /// Preloading here lets the availability check pass by the time a reward is requested; when no
    /// AdsManager exists, nothing is loaded.
    /// </summary>
    void Start()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.LoadRewardedVideo(Invector.v3rdParty.RewardManger.RewardedTypes.Standard);
        }
    }

    /// <summary>
    /// Off mobile this reports true, so reward flows can run without an ad SDK. On mobile it
    /// reports false when there is no AdsManager.
    /// </summary>
    public bool IsRewardedVideoAvailable()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (AdsManager.Instance)
            {
                return AdsManager.Instance.RewardedVideoAvaible(Invector.v3rdParty.RewardManger.RewardedTypes.Standard);
            }
            return false;
        }
        else
        {
            return true;
        }

    }

    /// <summary>
    /// rewardType is an int compared against Invector.RewardType values cast to int. It is written
    /// to Global before anything else because the panel choice here, DisableAdNotAvaiablePanel and
    /// GiveRewrd all read the global copy.
    /// </summary>
    public void ShowRewardedVideoToGiveReward(int rewardType)
    {

        Global.rewardType = rewardType;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On mobile with no AdsManager instance, neither the ad nor a panel is shown.
            if (AdsManager.Instance)
            {
                if (AdsManager.Instance.RewardedVideoAvaible(Invector.v3rdParty.RewardManger.RewardedTypes.Standard))
                {
                    AdsManager.Instance.ShowRewardedVideo(Invector.v3rdParty.RewardManger.RewardedTypes.Standard);
                    // The ad is shown and the reward bound; nothing in this branch calls
                    // GiveRewrd.
                    AdsManager.Instance.BindReward();

                    switch (Global.rewardType)
                    {
                        case (int)Invector.RewardType.AddTime:
                            break;
                        case (int)Invector.RewardType.Magnifier:
                            break;
                        case (int)Invector.RewardType.SlowMotion:
                            break;
                        case (int)Invector.RewardType.Hint:
                            break;
                        // Only LevelTimeUp reports an OnAdShown analytics event, and only when the
                        // analytics manager exists.
                        case (int)Invector.RewardType.LevelTimeUp:
                            if (AdsAndRewardAnalyticsManager.Instance)
                                AdsAndRewardAnalyticsManager.Instance.rewardedVideoAdsStats.LevelFailedTimeUpAdEvent.OnAdShown.Invoke();
                            break;
                    }
                }
                else
                {
                    // SlowMotion and LevelTimeUp use the level-failed panel; every other reward
                    // type uses the general panel. A child UITweener, if present, plays the
                    // panel's entry animation.
                    if (Global.rewardType == (int)Invector.RewardType.SlowMotion || Global.rewardType == (int)Invector.RewardType.LevelTimeUp)
                    {
                        adNotAvailablePanelForLevelFailed.SetActive(true);
                        if (adNotAvailablePanelForLevelFailed.GetComponentInChildren<UITweener>())
                        {
                            adNotAvailablePanelForLevelFailed.GetComponentInChildren<UITweener>().PlayForward();
                        }
                    }
                    else
                    {
                        adNotAvailablePanel.SetActive(true);
                        if (adNotAvailablePanel.GetComponentInChildren<UITweener>())
                        {
                            adNotAvailablePanel.GetComponentInChildren<UITweener>().PlayForward();
                        }
                    }
                }
            }
        }
        else
        {
            // Off mobile, the reward is granted immediately with no ad.
            Global.rewardType = rewardType;
            GiveRewrd();
        }
    }

    /// <summary>
    /// Uses the same SlowMotion/LevelTimeUp grouping as the show path, so it hides the panel that
    /// was opened, provided Global.rewardType is unchanged. ResetToBeginning rewinds the tweener so
    /// the next PlayForward starts from its first frame.
    /// </summary>
    public void DisableAdNotAvaiablePanel()
    {
        if (Global.rewardType == (int)Invector.RewardType.SlowMotion || Global.rewardType == (int)Invector.RewardType.LevelTimeUp)
        {
            adNotAvailablePanelForLevelFailed.SetActive(false);
            if (adNotAvailablePanelForLevelFailed.GetComponentInChildren<UITweener>())
            {
                adNotAvailablePanelForLevelFailed.GetComponentInChildren<UITweener>().ResetToBeginning();
            }
        }
        else
        {
            adNotAvailablePanel.SetActive(false);
            if (adNotAvailablePanel.GetComponentInChildren<UITweener>())
            {
                adNotAvailablePanel.GetComponentInChildren<UITweener>().ResetToBeginning();
            }
        }
    }

    /// <summary>
    /// Reads Global.rewardType set by ShowRewardedVideoToGiveReward. Only LevelTimeUp triggers the
    /// OnAdCompleted analytics event.
    /// </summary>
    public void GiveRewrd()
    {
        switch (Global.rewardType)
        {
            case (int)Invector.RewardType.AddTime:
                break;
            case (int)Invector.RewardType.Magnifier:
                break;
            case (int)Invector.RewardType.SlowMotion:
                break;
            case (int)Invector.RewardType.Hint:
                break;
            case (int)Invector.RewardType.LevelTimeUp:
                break;
        }

        //for ads impression event
        if (AdsAndRewardAnalyticsManager.Instance)
        {
            switch (Global.rewardType)
            {
                case (int)Invector.RewardType.AddTime:
                case (int)Invector.RewardType.Magnifier:
                case (int)Invector.RewardType.SlowMotion:
                case (int)Invector.RewardType.Hint:
                    break;
                case (int)Invector.RewardType.LevelTimeUp:
                    AdsAndRewardAnalyticsManager.Instance.rewardedVideoAdsStats.LevelFailedTimeUpAdEvent.OnAdCompleted.Invoke();
                    break;
                default:
                    break;
            }
        }

        if (AdsManager.Instance)
        {
            // Unbinding before loading clears the current reward hookup, and the fresh load
            // readies a video for the next request.
            AdsManager.Instance.UnBindReward();
            AdsManager.Instance.LoadRewardedVideo(Invector.v3rdParty.RewardManger.RewardedTypes.Standard);
        }

    }

    /// <summary>
    /// Restores normal game speed (timeScale 1) and sets Global.rewardedVideo to true.
    /// </summary>
    void ResetFromFailure()
    {
        Time.timeScale = 1f;
        Global.rewardedVideo = true;
    }

    /// <summary>
    /// Does the same two steps as ResetFromFailure, for the time-up failure case.
    /// </summary>
    void ResetFromTimeUpFailure()
    {
        Time.timeScale = 1f;
        Global.rewardedVideo = true;
    }

}
