/*
 * Maps the AdNetwork interstitial calls onto the AppLovin SDK and times each step with a
 * CodeProfiler. initialize creates that profiler, so it must run before requestAd or showAd, which
 * call Start on it. requestAd preloads the default placement. isAdAvailable and showAd both ask
 * the SDK whether a preload is ready.
 */
using System.Collections;


using UnityEngine;

internal class CAApplovinInterstitial : AdNetwork
{
    #region Public functions

    public CAApplovinInterstitial() : base()
	{}

    #region Public Methods

    public override IEnumerator initialize (string gameObjectName, string uniqueDeviceID, bool userConsent)
	{
        // The profiler is created only here, which is why the other methods depend on initialize
        // having run first.
        myProfiler = new CodeProfiler();
        myProfiler.Start(GetType().Name, "initialize", string.Empty);

		AppLovin.SetSdkKey(adIDs["appID"]);
		if (ConsoliAds.Instance.ChildDirected)
		{
			AppLovin.SetIsAgeRestrictedUser("true");
		}

		AppLovin.InitializeSdk();
		AppLovin.SetUnityAdListener(gameObjectName);
		setUserConsent(userConsent);

        isInitialized = true;
        myProfiler.Stop(GetType().Name, "initialize", string.Empty);
        yield return "success";
    }
	#endregion

	#region Show / Load Interstitial
    public override bool showAd() {
        // A null placement string addresses the default placement. When nothing is preloaded, the
        // method returns false without showing or timing anything.
        if (AppLovin.HasPreloadedInterstitial((string)null))
        {
            myProfiler.Start(GetType().Name, "showAd", string.Empty);
            AppLovin.ShowInterstitial();
            return true;
        }               
        return false;
    }

    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
        myProfiler.Start(GetType().Name, "requestAd", string.Empty);
        AppLovin.PreloadInterstitial((string)null);
        // This records only that a request was sent. isAdAvailable ignores this field and asks the
        // SDK directly.
        isAdLoaded = AdNetwork.RequestState.Requested;
    }

    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        return AppLovin.HasPreloadedInterstitial((string)null);
    }

	#endregion


	public override void setUserConsent (bool userConsent) {
        if (userConsent) {
            AppLovin.SetHasUserConsent("true");
        }
        else {
            AppLovin.SetHasUserConsent("false");
        }
    }
    #endregion

}
