/*
 * Wraps one AdColony interstitial zone as an AdNetwork. initialize subscribes handlers to the
 * static AdColony events and passes the app and zone IDs to the shared CAAdColonyManager.
 * requestAd asks for an ad, and the load handler stores it and marks the state Completed. Each
 * handler checks the interstitial zone ID, because the rewarded video wrapper subscribes to the
 * same static events. showAd plays the stored ad once and then clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using AdColony;

internal class CAAdColonyInterstitial : AdNetwork
{  
    private AdColony.InterstitialAd Ad;
    private AdColony.AdOptions adOptions;
    private string interstitialZoneID;
	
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
       
        // adUnitID holds this wrapper's zone and extraID_1 the rewarded zone. The manager needs
        // both because it configures AdColony for both zones at once.
        interstitialZoneID = adIDs["adUnitID"];
        string rewardedZoneID = adIDs["extraID_1"];
		
		// The manager configures AdColony only on the first call from either wrapper and ignores
		// later calls.
		CAAdColonyManager.Instance.initialize (adIDs ["appID"],interstitialZoneID,rewardedZoneID, userConsent);
	
		adOptions = new AdColony.AdOptions ();
		// Pop-ups before and after the ad are switched off for interstitials, while the rewarded
		// wrapper switches them on.
		adOptions.ShowPrePopup 		= false;
		adOptions.ShowPostPopup 	= false;

		// The coroutine ends at once with "success". Whether configuration worked is reported
		// later, through the manager's callback.
		yield return "success";
    }

    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
		myProfiler.Start (GetType ().Name, "requestAd ");
        // The state becomes Requested right away. Completed or Failed is set later by the zone
        // handlers.
        AdColony.Ads.RequestInterstitialAd(interstitialZoneID, adOptions);
		isAdLoaded = RequestState.Requested;
    }

    public override bool showAd()
    {
        // Both conditions are needed. After one show, Ad is null while the state is still
        // Completed, so a second call returns false until a new ad loads.
        if (Ad != null && isAdLoaded==RequestState.Completed)
        {
			myProfiler.Start (GetType ().Name, "showAd");
            AdColony.Ads.ShowAd(Ad);
            Ad = null;
            return true;
        }
        return false;
    }

    /// <summary>
    /// This checks only the state; an expiry requests a new ad, so the state leaves Completed.
    /// </summary>
    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        return (isAdLoaded==RequestState.Completed);
    }
	public override void setUserConsent (bool userConsent)
	{
	}
    /// <summary>
    /// Only ads for this zone are stored; the load is then reported to ConsoliAds as an ADCOLONY
    /// interstitial.
    /// </summary>
    public void HandleOnRequestInterstitial(InterstitialAd ad_)
    {
        if (ad_.ZoneId == interstitialZoneID)
        {
            Ad = ad_;
            isAdLoaded = RequestState.Completed;
            ConsoliAds.Instance.onAdLoadSuccess(AdNetworkName.ADCOLONY, AdFormat.INTERSTITIAL);
        }
    }

    /// <summary>
    /// Setting Failed makes isAdAvailable return false until the next requestAd.
    /// </summary>
    public void HandleOnRequestInterstitialFailedWithZone(string zoneId)
    {
        if (zoneId == interstitialZoneID)
        {
            isAdLoaded = RequestState.Failed;
            ConsoliAds.Instance.onAdLoadFailed(AdNetworkName.ADCOLONY, AdFormat.INTERSTITIAL);
        }
    }

    /// <summary>
    /// The open, close and click handlers only forward the event to ConsoliAds and leave the load
    /// state unchanged.
    /// </summary>
    public void HandleOnOpened(InterstitialAd ad_)
    {
        if (ad_.ZoneId == interstitialZoneID)
        {
            ConsoliAds.Instance.onAdShowSuccess(AdNetworkName.ADCOLONY, AdFormat.INTERSTITIAL);
        }
    }

    public void HandleOnClosed(InterstitialAd ad_)
    {
        if (ad_.ZoneId == interstitialZoneID)
        {
            ConsoliAds.Instance.onAdClosed(AdNetworkName.ADCOLONY, AdFormat.INTERSTITIAL);
        }
    }

    /// <summary>
    /// Expiry drops the ad and requests a new one.
    /// </summary>
    public void HandleOnExpiring(InterstitialAd ad_)
    {
        if (ad_.ZoneId == interstitialZoneID)
        {
            Ad = null;
            requestAd();
        }
    }

    public void HandleOnClicked(InterstitialAd ad_)
    {
        if (ad_.ZoneId == interstitialZoneID)
        {
            ConsoliAds.Instance.onAdClick(AdNetworkName.ADCOLONY, AdFormat.INTERSTITIAL);
        }
    }
}
