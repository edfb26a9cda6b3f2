using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using AudienceNetwork;
using System.Collections;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class CAFacebookRewardedVideo : AdNetwork
{
    private AudienceNetwork.RewardedVideoAd rewardedVideoAd;

    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent)
    {
        myProfiler = new CodeProfiler();
        isInitialized = true;
        yield return "success";
    }

    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
        // The previous ad is disposed so each adapter holds one live rewarded ad with its handlers.
        if (rewardedVideoAd != null)
        {
            rewardedVideoAd.Dispose();
        }
        rewardedVideoAd = new AudienceNetwork.RewardedVideoAd(adIDs["adUnitID"]);
        rewardedVideoAd.Register(ConsoliAds.Instance.gameObject);
        rewardedVideoAd.RewardedVideoAdDidLoad += HandleRewardedVideoAdDidLoad;
        rewardedVideoAd.RewardedVideoAdDidFailWithError += HandleRewardedVideoAdDidFailWithError;
        rewardedVideoAd.RewardedVideoAdWillLogImpression += HandleRewardedVideoAdWillLogImpression;
        rewardedVideoAd.RewardedVideoAdDidClick += HandleRewardedVideoAdDidClick;
        rewardedVideoAd.RewardedVideoAdDidClose += HandlerewardedVideoAdDidClose;
        rewardedVideoAd.LoadAd();
        isAdLoaded = RequestState.Requested;
    }

    public override bool showAd()
    {
        return rewardedVideoAd.Show();
    }

    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        return isAdLoaded == RequestState.Completed;
    }

    // Facebook Callbacks

    public void HandleRewardedVideoAdDidLoad()
    {
        isAdLoaded = RequestState.Completed;
        ConsoliAds.Instance.onAdLoadSuccess(AdNetworkName.FACEBOOKREWARDEDVIDEO, AdFormat.REWARDED);
    }

    public void HandleRewardedVideoAdDidFailWithError(string error)
    {
        isAdLoaded = RequestState.Failed;
        ConsoliAds.Instance.onAdLoadFailed(AdNetworkName.FACEBOOKREWARDEDVIDEO, AdFormat.REWARDED);
    }

    public void HandleRewardedVideoAdWillLogImpression()
    {
        ConsoliAds.Instance.onAdShowSuccess(AdNetworkName.FACEBOOKREWARDEDVIDEO, AdFormat.REWARDED);
    }

    public void HandlerewardedVideoAdDidClose()
    {
        ConsoliAds.Instance.onAdClosed(AdNetworkName.FACEBOOKREWARDEDVIDEO, AdFormat.REWARDED);
    }

    public void HandleRewardedVideoAdDidClick()
    {
        ConsoliAds.Instance.onAdClick(AdNetworkName.FACEBOOKREWARDEDVIDEO, AdFormat.REWARDED);
    }
}
