/*
 * Maps the AdNetwork banner calls onto the AppLovin SDK. initialize sets the SDK key from
 * adIDs["appID"], marks the user as age-restricted when child-directed mode is on, starts the SDK,
 * registers the named game object for callbacks and applies consent. requestBanner then shows the
 * banner at a position, and hideBanner removes it.
 */
using System.Collections;
using UnityEngine;

class CAApplovinBannerAd : AdNetwork
{
    #region Public functions

    public CAApplovinBannerAd() : base()
	{}

	/// <summary>
	/// All SDK calls here are synchronous, so the coroutine finishes after a single yield of
	/// "success".
	/// </summary>
	public override IEnumerator initialize (string gameObjectName, string deviceID, bool userConsent)
	{
		AppLovin.SetSdkKey(adIDs["appID"]);
		if (ConsoliAds.Instance.ChildDirected)
		{
			AppLovin.SetIsAgeRestrictedUser("true");
		}

		AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener(gameObjectName);
		setUserConsent(userConsent);

        yield return "success";
    }

    /// <summary>
    /// adSize is ignored. Positions are passed as fixed negative codes rather than coordinates, and
    /// positions without their own case (Top, Center and any others) all use the same code pair.
    /// </summary>
    public override void requestBanner(BannerSize adSize, BannerPosition adPosition)
    {
        switch (adPosition)
        {
            case BannerPosition.Top:
            case BannerPosition.Center:
                AppLovin.ShowAd(-10000f, -40000f);
            break;

            case BannerPosition.BottomLeft:
                AppLovin.ShowAd(-20000f, -50000f);
            break;
            
            case BannerPosition.Bottom:
                AppLovin.ShowAd(-10000f, -50000f);
            break;
            
            case BannerPosition.TopLeft:
                AppLovin.ShowAd(-20000f, -40000f);
            break;
            
            case BannerPosition.TopRight:
                AppLovin.ShowAd(-30000f, -40000f);
            break;
            
            case BannerPosition.BottomRight:
                AppLovin.ShowAd(-30000f, -50000f);
            break;

            default:
                AppLovin.ShowAd(-10000f, -40000f);
            break;
        }
    }

    public override void showBanner()
    {
        //Not supported
    }

    /// <summary>
    /// Because showBanner has no effect, requestBanner is the call that brings the banner back
    /// after this.
    /// </summary>
    public override void hideBanner()
    {
        AppLovin.HideAd();
    }
    /// <summary>
    /// Consent reaches the SDK as the string "true" or "false", not as a bool.
    /// </summary>
    public override void setUserConsent (bool consent) {
        if (consent) {
            AppLovin.SetHasUserConsent("true");
        }
        else {
            AppLovin.SetHasUserConsent("false");
        }
    }
    #endregion

}
