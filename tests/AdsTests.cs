/*
 * Plays the game through GameTest helpers such as StartLevel, CutHair, FinishLevel, Click and
 * OpenMenu. Each test then checks what reached the ConsoliAds core's reports and what the
 * analytics stub wrote to Host.Logs as "GameAnalytics design event: …" lines. Most tests set
 * Host.Platform to Android first, because off mobile AdsManager sends nothing to the core, as one
 * test below shows. Slot numbers passed to ShowAdd and the rewarded calls pick a placement: 3
 * follows a completed level, 4 a failed one, and 6 is the rewarded slot reloaded after every scene
 * load.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>AdsManager and the game's ad and analytics components against the ConsoliAds core.</summary>
public class AdsTests : GameTest
{
    /// <summary>
    /// With 15 hairs cut, level 2 ends as completed in the first test. With 3, it ends as
    /// Failed_InAccurate.
    /// </summary>
    static void FinishLevel2(int hairsCut)
    {
        StartLevel(2);
        CutHair(hairsCut);
        FinishLevel();
    }

    /// <summary>
    /// The log line must match exactly, so Count gives how many times one analytics event fired.
    /// </summary>
    static int Count(string log) => Host.Logs.Count(l => l == log);

    [Fact]
    public void On_Android_the_level_complete_videos_grant_the_booster_and_the_double_coins_once()
    {
        Host.Platform = RuntimePlatform.Android;
        FinishLevel2(15);
        Assert.Contains("ShowInterstitial 3", ConsoliAds.Instance.reports);

        Click("Canvas/LevelEndPanel/Panel/GetDoubleAbility");
        Assert.Contains("ShowRewardedVideo 6", ConsoliAds.Instance.reports);
        // The flag is already set right after the click, so the stubbed video shows and completes
        // within the same call.
        Assert.True(Global.hasDoubleAbilityReward);
        Assert.Equal(1, Count("GameAnalytics design event: RV:LevelCompleteBooster:Shown"));
        Assert.Equal(1, Count("GameAnalytics design event: RV:LevelCompleteBooster:Completed"));

        Global.hasDoubleAbilityReward = false;
        // A completion the button did not ask for is fired straight at the core. The flag staying
        // false shows the booster is granted only for its own request.
        ConsoliAds.Instance.onRewardedVideoAdCompleted(AdNetworkName.ADMOBREWARDEDVIDEO);
        Assert.False(Global.hasDoubleAbilityReward);

        // The double coins video: its completion adds the label's 250 once, and Java's answer nothing.
        Click("Canvas/LevelEndPanel/Panel/WatchVideo");
        Host.Step();
        // The second message is the value Java would send back. The asserts below show that it
        // adds no coins.
        At("CallAndroidHelper").SendMessage("JavaMessage", "200");
        // 500 is the expected total after the video's 250 is added once, with the 200 from Java
        // left out.
        Assert.Equal(500, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("500", Manager.manager.CoinCount.text);
    }

    [Fact]
    public void Level_events_report_start_and_how_the_level_ended()
    {
        Host.Platform = RuntimePlatform.Android;
        FinishLevel2(3);
        Assert.Contains("GameAnalytics design event: Progression_Normal:2:Started", Host.Logs);
        Assert.Contains("GameAnalytics design event: Progression_Normal:2:Failed_InAccurate", Host.Logs);
        // A failed level shows the slot 4 interstitial instead of slot 3.
        Assert.Contains("ShowInterstitial 4", ConsoliAds.Instance.reports);
    }

    [Fact]
    public void Removed_ads_skip_the_interstitial_and_the_banner()
    {
        Host.Platform = RuntimePlatform.Android;
        // The pref is set before OpenMenu, so the ads code finds it from the start.
        PlayerPrefs.SetInt("RemoveAds", 1);
        OpenMenu();
        AdsManager.Instance.ShowAdd(1);
        AdsManager.Instance.ShowBanner(0);
        Assert.DoesNotContain(ConsoliAds.Instance.reports, r => r.StartsWith("ShowInterstitial") || r.StartsWith("ShowBanner"));
    }

    [Fact]
    public void Off_mobile_rewarded_video_counts_as_available_and_nothing_reaches_the_core()
    {
        OpenMenu();
        // The reports are cleared after the menu opens, so entries from menu startup are not
        // counted against the calls below.
        ConsoliAds.Instance.reports.Clear();
        Assert.True(AdsManager.Instance.RewardedVideoAvaible(6));
        AdsManager.Instance.LoadRewardedVideo(6);
        AdsManager.Instance.ShowRewardedVideo(6);
        AdsManager.Instance.ShowAdd(3);
        AdsManager.Instance.ShowStat("Level:1");
        Assert.Empty(ConsoliAds.Instance.reports);
        // ShowStat off mobile does not reach the analytics log either.
        Assert.DoesNotContain("GameAnalytics design event: Level:1", Host.Logs);
    }

    [Fact]
    public void One_ads_manager_lives_across_scenes_and_reloads_slot_6_after_each_load()
    {
        Host.Platform = RuntimePlatform.Android;
        OpenMenu();
        AdsManager first = AdsManager.Instance;
        ConsoliAds.Instance.reports.Clear();
        Click("Canvas/Play");
        // Clicking Play loads the level scene. Host.Run lets the load and the new scene's start-up
        // finish before the asserts.
        Host.Run(1);

        Assert.Same(first, AdsManager.Instance);
        // The menu's AdsManager survives the load, and no second copy is left in the new scene.
        Assert.Single(Object.FindObjectsOfType<AdsManager>());
        Assert.Contains("LoadRewarded 6", ConsoliAds.Instance.reports);
    }

    [Fact]
    public void An_interstitial_stat_goes_to_its_placement_event_when_the_ad_closes()
    {
        Host.Platform = RuntimePlatform.Android;
        OpenMenu();
        var fired = new List<string>();
        AdsStats stats = AdsAndRewardAnalyticsManager.Instance.adsStats;
        var events = new (AdEvent e, string name)[]
        {
            (stats.MainMenuAdEvent, "MainMenu"), (stats.ExitAdEvent, "Exit"), (stats.LevelSelectionAdEvent, "LevelSelection"),
            (stats.LevelCompleteAdEvent, "LevelComplete"), (stats.LevelFailedAdEvent, "LevelFailed"), (stats.PauseRestartAdEvent, "PauseRestart"),
        };
        foreach (var (e, name) in events) e.OnAdCompleted.AddListener(() => fired.Add(name));

        AdsManager.Instance.ShowAdd(4);
        // The placement event fires only when the ad closes, which the stub does on the next
        // frame. Each show fires it again.
        Assert.Empty(fired);
        Host.Step();
        Assert.Equal(new[] { "LevelFailed" }, fired);
        AdsManager.Instance.ShowAdd(4);
        Host.Step();
        Assert.Equal(new[] { "LevelFailed", "LevelFailed" }, fired);

        fired.Clear();
        AdsManager.Instance.ShowAdd(7);
        Host.Step();
        // Slot 7 is not tied to any of these six placement events.
        Assert.Empty(fired);
    }

    [Fact]
    public void Reward_manager_asks_for_a_video_by_reward_type_and_grants_when_it_completes()
    {
        Host.Platform = RuntimePlatform.Android;
        OpenLevel(2);
        var analytics = AdsAndRewardAnalyticsManager.Instance.rewardedVideoAdsStats.LevelFailedTimeUpAdEvent;
        int shown = 0, completed = 0;
        analytics.OnAdShown.AddListener(() => shown++);
        analytics.OnAdCompleted.AddListener(() => completed++);
        RewardManager rewards = null;
        Host.Build(() => rewards = Add<RewardManager>("RewardManager"));
        // The reward manager is assigned by hand, because it is added after the level has already
        // set up its AdsManager.
        AdsManager.Instance.rewardManager = rewards;

        // LevelTimeUp is expected to route to the time-up placement of the rewarded stats. Shown
        // fires at once and completed after one frame.
        rewards.ShowRewardedVideoToGiveReward((int)Invector.RewardType.LevelTimeUp);
        Assert.Equal(1, shown);
        Host.Step();
        Assert.Equal(1, completed);
    }

    [Fact]
    public void Native_ads_configure_show_and_reveal_their_panel_when_loaded()
    {
        OpenMenu();
        FacebookNativeAd facebook = null;
        Host.Build(() =>
        {
            Add<AdmobNativeAd>("NativeAd");
            facebook = Add<FacebookNativeAd>("FacebookNativeAd");
            facebook.callToActionButton = Add<Button>("CallToAction");
            facebook.sponsored = Add<Text>("Sponsored");
            facebook.sponsored1 = Add<Text>("Sponsored1");
            facebook.bg = Add<Image>("Background").gameObject;
            facebook.bg.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
            facebook.callToActionButton.gameObject.SetActive(false);
        });
        // Two frames let the core's initialization reach the native ads, and let the Facebook ad
        // load and reveal its panel.
        Host.Step(2);

        Assert.Contains("initialize True", ConsoliAds.Instance.reports);
        Assert.Contains("ShowNativeAd 0", ConsoliAds.Instance.reports);
        Assert.True(facebook.callToActionButton.gameObject.activeSelf);
        // The background's alpha is raised from 0.2 to fully opaque once the ad has loaded.
        Assert.Equal(1f, facebook.bg.GetComponent<Image>().color.a);

        // A destroyed native ad no longer answers the core's initialization.
        Object.Destroy(Find<AdmobNativeAd>().gameObject);
        // A frame passes so that the destruction takes effect before the core initializes again.
        Host.Step();
        ConsoliAds.Instance.initialize(true);
        // Only the report from the first initialization remains, so the destroyed ad no longer
        // shows.
        Assert.Single(ConsoliAds.Instance.reports, r => r == "ShowNativeAd 0");
    }

    [Fact]
    public void The_analytics_caller_sets_its_labels_and_forwards_enable_and_disable()
    {
        GameObject panel = null;
        int enabled = 0, disabled = 0;
        Host.Build(() =>
        {
            panel = new GameObject("Popups");
            var label = new GameObject("Text");
            label.AddComponent<Text>();
            var image = new GameObject("Image");
            var offer = new GameObject("watchVideoFreeCoins");
            offer.transform.SetParent(panel.transform);
            image.transform.SetParent(offer.transform);
            // This nesting matches the watchVideoFreeCoins/Image/Text path that
            // AnalyticsCallerManager looks up to set its label.
            label.transform.SetParent(image.transform);
            var caller = panel.AddComponent<AnalyticsCallerManager>();
            caller.OnEnableStat.AddListener(() => enabled++);
            caller.OnDisableStat.AddListener(() => disabled++);
        });
        Assert.Equal("观看视频可获得250个金币", panel.transform.Find("watchVideoFreeCoins/Image/Text").GetComponent<Text>().text);
        // Adding the component to an active object enables it, so OnEnableStat has fired once by
        // the time Build returns.
        Assert.Equal(1, enabled);
        panel.SetActive(false);
        // Deactivating the parent disables the component, and that is forwarded once to
        // OnDisableStat.
        Assert.Equal(1, disabled);
    }
}
