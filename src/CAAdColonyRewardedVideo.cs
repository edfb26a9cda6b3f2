/*
 * Wraps one AdColony rewarded zone as an AdNetwork and reports it as ADCOLONYREWARDEDVIDEO with
 * the REWARDED format. Rewarded video is requested, shown and expired through AdColony's
 * interstitial calls and events. For that reason, each handler acts only when the zone ID matches
 * the rewarded zone. Rewards arrive through a separate event and are forwarded only for a
 * successful view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using AdColony;

internal class CAAdColonyRewardedVideo : AdNetwork
{
    private AdColony.InterstitialAd Ad;
    private AdColony.AdOptions adOptions;
    private string rewardedZoneID;
	
    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID,bool userConsent)
    {
		myProfiler = new CodeProfiler ();
		myProfiler.Start (GetType ().Name, "initialize");
        AdColony.Ads.OnRequestInterstitial += HandleOnRequestInterstitial;
        AdColony.Ads.OnRequestInterstitialFailedWithZone += HandleOnRequestInterstitialFailedWithZone;
        AdColony.Ads.OnOpened += HandleOnOpened;
        AdColony.Ads.OnClosed += HandleOnClosed;
        AdColony.Ads.OnExpiring += HandleOnExpiring;
        AdColony.Ads.OnClicked += HandleOnClicked;
		// Only this wrapper listens for rewards; the interstitial wrapper does not subscribe to
		// this event.
		AdColony.Ads.OnRewardGranted += HandleOnRewardGranted;

        // The keys are swapped compared with the interstitial wrapper: here adUnitID is the
        // rewarded zone and extraID_1 the interstitial zone. The manager still receives them in
        // its parameter order.
        rewardedZoneID = adIDs["adUnitID"];
        string interstitialZoneId = adIDs["extraID_1"];
		CAAdColonyManager.Instance.initialize (adIDs ["appID"],interstitialZoneId,rewardedZoneID, userConsent);

		adOptions = new AdColony.AdOptions ();
		// Pop-ups before and after the video are shown for rewarded ads.
		adOptions.ShowPrePopup 		= true;
		adOptions.ShowPostPopup 	= true; 
		// The profiler is stopped here, before the coroutine yields its single "success" result.
		myProfiler.Stop (GetType ().Name, "initialize");
		yield return "success";
    }

    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
		myProfiler.Start (GetType ().Name, "requestAd");
        // The rewarded zone is requested through the interstitial request call, together with the
        // pop-up options.
        AdColony.Ads.RequestInterstitialAd(rewardedZoneID, adOptions);
		isAdLoaded = RequestState.Requested;
    }

    public override bool showAd()
    {
        // Each loaded ad can be shown once. Ad is cleared afterwards, so a second show fails until
        // HandleOnRequestInterstitial stores a new ad, even though the state is still Completed.
        if (Ad != null && isAdLoaded==RequestState.Completed)
        {
			myProfiler.Start (GetType ().Name, "showAd");
			AdColony.Ads.ShowAd(Ad);
            Ad = null;
            return true;
        }
        return false;
    }

    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        // Only the state is checked, not whether Ad is still held.
        return (isAdLoaded==RequestState.Completed);
    }
	public override void setUserConsent (bool userConsent)
	{
	}
    public void HandleOnRequestInterstitial(InterstitialAd ad_)
    {
        if (ad_.ZoneId == rewardedZoneID)
        {
			Ad = ad_;
			isAdLoaded = RequestState.Completed;
			ConsoliAds.Instance.onAdLoadSuccess(AdNetworkName.ADCOLONYREWARDEDVIDEO, AdFormat.REWARDED);
        }
    }

    public void HandleOnRequestInterstitialFailedWithZone(string zoneId)
    {
        // A failure for this zone sets Failed and tells ConsoliAds. Failures for the interstitial
        // zone are ignored here.
        if (zoneId == rewardedZoneID)
        {
            isAdLoaded = RequestState.Failed;
            ConsoliAds.Instance.onAdLoadFailed(AdNetworkName.ADCOLONYREWARDEDVIDEO, AdFormat.REWARDED);
        }
    }

    public void HandleOnOpened(InterstitialAd ad_)
    {
        if (ad_.ZoneId == rewardedZoneID)
        {
            ConsoliAds.Instance.onAdShowSuccess(AdNetworkName.ADCOLONYREWARDEDVIDEO, AdFormat.REWARDED);
        }
    }

    public void HandleOnClosed(InterstitialAd ad_)
    {
        if (ad_.ZoneId == rewardedZoneID)
        {
            ConsoliAds.Instance.onAdClosed(AdNetworkName.ADCOLONYREWARDEDVIDEO, AdFormat.REWARDED);
        }
    }

    /// <summary>
    /// An expired ad is dropped and requested again, which puts the state back to Requested until
    /// the new ad loads.
    /// </summary>
    public void HandleOnExpiring(InterstitialAd ad_)
    {
        if (ad_.ZoneId == rewardedZoneID)
        {
            Ad = null;
            requestAd();
        }
    }

    public void HandleOnClicked(InterstitialAd ad_)
    {
        if (ad_.ZoneId == rewardedZoneID)
        {
            ConsoliAds.Instance.onAdClick(AdNetworkName.ADCOLONYREWARDEDVIDEO, AdFormat.REWARDED);
        }
    }
	/// <summary>
	/// The reward is passed on for this zone only when the video was completed; the amount is not
	/// read.
	/// </summary>
	public void HandleOnRewardGranted(string zoneId, bool success, string productId, int amount)
	{
		if(zoneId==rewardedZoneID && success)
		{

			ConsoliAds.Instance.onRewardedVideoAdCompleted(AdNetworkName.ADCOLONYREWARDEDVIDEO);
		}
	}
}
