using UnityEngine;
using UnityEngine.Events;

public class AdsAndRewardAnalyticsManager : MonoBehaviour
{
    public static AdsAndRewardAnalyticsManager Instance;

    public RewardedVideoAdsStats rewardedVideoAdsStats;

    public AdsStats adsStats;


    public UnityEvent OnLevelStartEvent, OnLevelCompletedEvent, OnFailedTimeUp, OnFailedInaccurate;

    private void Awake()
    {
        // The first instance survives scene loads; any later copy destroys its own GameObject so
        // only one keeps Instance.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    //Call this in you game where level start event called
    public void LevelStartEvent()
    {
        // With Global.Level 3 this sends "Progression_Normal:3:Started"; the other events differ
        // only in the last segment.
        string stat = "Progression_Normal:" + Global.Level + ":Started";
        CallToShowStat(stat);


    }

    //Call this in you game where level complete event called
    public void LevelCompleteEvent()
    {
        string stat = "Progression_Normal:" + Global.Level + ":Completed";
        CallToShowStat(stat);
    }

    //Call this in you game where level failed and time is over event called
    public void FailedTimeUpEvent()
    {
        string stat = "Progression_Normal:" + Global.Level + ":Failed_Time_Up";
        CallToShowStat(stat);

    }

    //Call this in you game where level failed and game was inaccurate in other words simply game was over event called
    public void FailedInAccurateEvent()
    {
        string stat = "Progression_Normal:" + Global.Level + ":Failed_InAccurate";
        CallToShowStat(stat);
    }
    /// <summary>
    /// When no AdsManager instance exists the stat is dropped without error.
    /// </summary>
    private void CallToShowStat(string stat)
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowStat(stat);
        }
    }
}
