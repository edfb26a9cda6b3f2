/*
 * Drives AdMob's rewarded video for the ad-network layer. initialize sets up the shared CAAdmob
 * instance, takes the SDK's singleton rewarded-video object and subscribes the event handlers
 * once. requestAd then loads an ad for the configured unit, and showAd plays it only when the SDK
 * reports that an ad is loaded. The load, failure, open, close, reward and leave-application
 * events update isAdLoaded or are forwarded to ConsoliAds, and the reward event is reported as a
 * completed video.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;

class CAAdmobRewardedVideo : AdNetwork
{
    RewardBasedVideoAd rewardBasedVideo;

    public CAAdmobRewardedVideo()
    {
    }

    /// <summary>
    /// Because the video object is a singleton, its handlers are attached here once rather than on
    /// each request, and requestAd reuses the same object for every load. If an exception occurs
    /// partway, any handlers subscribed before it stay attached and isInitialized stays false. The
    /// coroutine still yields "success" after logging.
    /// </summary>
    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent)
    {
        myProfiler = new CodeProfiler();
        myProfiler.Start(GetType().Name, "initialize", string.Empty);

        try
        {
            CAAdmob.Instance.initialize(adIDs["appID"]);

            CAAdmob.Instance.setUserConsent(userConsent);

            // Get singleton reward based video ad reference.
            this.rewardBasedVideo = RewardBasedVideoAd.Instance;

            // Called when an ad request has successfully loaded.
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            // Called when an ad request failed to load.
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            // Called when an ad is shown.
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            // Called when the ad starts to play.
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            // Called when the user should be rewarded for watching a video.
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            // Called when the ad is closed.
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            // Called when the ad click caused the user to leave the application.
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

            isInitialized = true;
        }
        catch (Exception e)
        {
            CALogManager.Instance.Log(CALogManager.LogType.INFO, GetType().Name, "HandleNativeAdFailedToLoad", "ADMOB Exception: " + e.Message, e.StackTrace);
        }

        myProfiler.Stop(GetType().Name, "initialize", string.Empty);

        yield return "success";
    }

    /// <summary>
    /// When the SDK reports no loaded ad, the method returns false without starting the profiler.
    /// </summary>
    public override bool showAd()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            myProfiler.Start(GetType().Name, "showAd", string.Empty);

            rewardBasedVideo.Show();

            return true;
        }
        else
        {
            return false;
        }
    }

    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
        // The profiler is started only if it is not already running, so repeated requests keep the
        // first start.
        if (!myProfiler.IsRunning())
        {
            myProfiler.Start(GetType().Name, "requestAd", string.Empty);
        }

        rewardBasedVideo.LoadAd(CAAdmob.Instance.createAdRequest(), adIDs["adUnitID"]);

        isAdLoaded = RequestState.Requested;
    }

    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        if (rewardBasedVideo.IsLoaded())
        {
            return true;
        }

        return false;
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        isAdLoaded = RequestState.Completed;

        ConsoliAds.Instance.onAdLoadSuccess(AdNetworkName.ADMOBREWARDEDVIDEO, AdFormat.REWARDED);
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // A failure whose message contains "Network Error" leaves the state at Requested and sends
        // no failure callback to ConsoliAds. Any other failure marks Failed and reports it.
        if (!args.Message.Contains("Network Error"))
        {
            isAdLoaded = RequestState.Failed;

            ConsoliAds.Instance.onAdLoadFailed(AdNetworkName.ADMOBREWARDEDVIDEO, AdFormat.REWARDED);
        }
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        ConsoliAds.Instance.onAdShowSuccess(AdNetworkName.ADMOBREWARDEDVIDEO, AdFormat.REWARDED);
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        ConsoliAds.Instance.onAdClosed(AdNetworkName.ADMOBREWARDEDVIDEO, AdFormat.REWARDED);
    }

    /// <summary>
    /// This fires when the user earns the reward. The contents of the Reward are not passed on;
    /// only the network name is forwarded.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        ConsoliAds.Instance.onRewardedVideoAdCompleted(AdNetworkName.ADMOBREWARDEDVIDEO);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        ConsoliAds.Instance.onAdClick(AdNetworkName.ADMOBREWARDEDVIDEO, AdFormat.REWARDED);
    }
}
