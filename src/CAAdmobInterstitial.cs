/*
 * Wraps one AdMob interstitial for the ad-network layer. initialize sets up the shared CAAdmob
 * instance with the app ID and the consent flag, requestAd builds and loads a fresh interstitial
 * for the configured ad unit, and showAd displays it. The SDK's load, failure, open, close and
 * leave-application events update isAdLoaded or are forwarded to ConsoliAds. requestAd has to run
 * before showAd or isAdAvailable, since both use the interstitial field it creates.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using UnityEngine;

class CAAdmobInterstitial : AdNetwork
{
    InterstitialAd interstitial;

    public CAAdmobInterstitial()
    {
    }

    /// <summary>
    /// The coroutine yields "success" whether or not the try block finished. Only isInitialized,
    /// set after both CAAdmob calls return, tells the two cases apart, and an exception is logged
    /// rather than rethrown.
    /// </summary>
    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent)
    {
        myProfiler = new CodeProfiler();
        myProfiler.Start(GetType().Name, "initialize", string.Empty);

        try
        {
            CAAdmob.Instance.initialize(adIDs["appID"]);

            CAAdmob.Instance.setUserConsent(userConsent);
            isInitialized = true;
        }
        catch (Exception e)
        {
            CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, "initialize", "Admob Exception: " + e.Message + " " + e.StackTrace, string.Empty);
        }

        myProfiler.Stop(GetType().Name, "initialize", string.Empty);

        yield return "success";
    }

    public override bool showAd()
    {
        myProfiler.Start(GetType().Name, "showAd", string.Empty);

        interstitial.Show();

        return true;
    }

    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
        myProfiler.Start(GetType().Name, "requestAd", string.Empty);

        
        // Each request replaces the previous ad object, so the old one is destroyed first. The
        // handlers below are attached to the new instance because they were bound to the discarded
        // one.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        interstitial = new InterstitialAd(adIDs["adUnitID"]);

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        interstitial.LoadAd(CAAdmob.Instance.createAdRequest());

        // The state is set to Requested at once and moves to Completed or Failed only when a load
        // event arrives.
        isAdLoaded = RequestState.Requested;
    }

    public override bool isAdAvailable(PlaceholderName placeholder)
    {
        if (interstitial.IsLoaded())
        {
            return true;
        }

        return false;
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        isAdLoaded = RequestState.Completed;

        ConsoliAds.Instance.onAdLoadSuccess(AdNetworkName.ADMOBINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // A failure whose message contains "Network Error" leaves the state at Requested and sends
        // no failure to ConsoliAds. Any other failure marks Failed and reports it.
        if (!args.Message.Contains("Network Error"))
        {
            isAdLoaded = RequestState.Failed;

            ConsoliAds.Instance.onAdLoadFailed(AdNetworkName.ADMOBINTERSTITIAL, AdFormat.INTERSTITIAL);
        }
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        ConsoliAds.Instance.onAdShowSuccess(AdNetworkName.ADMOBINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        ConsoliAds.Instance.onAdClosed(AdNetworkName.ADMOBINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        ConsoliAds.Instance.onAdClick(AdNetworkName.ADMOBINTERSTITIAL, AdFormat.INTERSTITIAL);
    }
}
