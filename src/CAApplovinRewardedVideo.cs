/*
 * Adapts the AppLovin SDK's rewarded interstitial to the AdNetwork contract. initialize sets the
 * SDK key from adIDs, marks child-directed apps as age restricted, starts the SDK, routes listener
 * callbacks to the named game object and applies consent. requestAd starts a load, and readiness
 * is read straight from the SDK rather than tracked here. requestAd and showAd use the profiler
 * that initialize creates.
 */
using System.Collections;
using System.Collections.Generic;

internal class CAApplovinRewardedVideo : AdNetwork
{
    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent)
    {
        myProfiler = new CodeProfiler();
        myProfiler.Start(this.GetType().Name, "initialize", string.Empty);

        // The key is the adIDs entry under CAConstants.ADAPP_ID and is set before InitializeSdk.
        AppLovin.SetSdkKey(adIDs[CAConstants.ADAPP_ID]);
        if (ConsoliAds.Instance.ChildDirected)
        {
            // The SDK takes the flag as the string "true", not a bool.
            AppLovin.SetIsAgeRestrictedUser("true");
        }
        AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener(gameObjectName);
        setUserConsent(userConsent);
        this.isInitialized = true;

        myProfiler.Stop(this.GetType().Name, "initialize", string.Empty);
        // The coroutine yields "success" once, and nothing here reports a failure.
        yield return "success";
    }

    public override bool showAd()
    {
        // Returns false without starting the profiler when no rewarded ad is ready.
        if (AppLovin.IsIncentInterstitialReady(null))
        {
            myProfiler.Start(this.GetType().Name, "showAd", string.Empty);
            AppLovin.ShowRewardedInterstitial();
            return true;
        }
        return false;
    }

    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
        // Checking IsRunning keeps any timing already in progress instead of restarting it.
        if (!myProfiler.IsRunning())
        {
            myProfiler.Start(this.GetType().Name, "requestAd", string.Empty);
        }
        AppLovin.LoadRewardedInterstitial(null);
        // Nothing in this class moves the state past Requested, so isAdAvailable asks the SDK
        // instead.
        this.isAdLoaded = RequestState.Requested;
    }

    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        return AppLovin.IsIncentInterstitialReady(null);
    }

    public override void setUserConsent(bool userConsent)
    {
        if (userConsent)
            AppLovin.SetHasUserConsent("true");
        else
            AppLovin.SetHasUserConsent("false");
    }
}
