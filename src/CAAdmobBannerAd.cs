/*
 * Shows AdMob banners through the AdNetwork interface. initialize sets up the shared CAAdmob
 * instance and stores the consent flag on it. requestBanner maps the neutral position and size
 * enums to AdMob values, replaces any current BannerView with a new one, and loads it with a
 * request built by CAAdmob. showBanner and hideBanner then act on that single view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;
using GoogleMobileAds.Api;

internal class CAAdmobBannerAd : AdNetwork
{
    private BannerView bannerView;

	public override IEnumerator initialize(string gameObjectName, string deviceID,bool userConsent)
    {
		// CAAdmob ignores repeated initialization, so only the first app ID passed to it takes
		// effect.
		CAAdmob.Instance.initialize (adIDs ["appID"]);
		// Consent is stored on the shared CAAdmob, so it shapes every request CAAdmob builds
		// afterwards, not just banner requests.
		CAAdmob.Instance.setUserConsent (userConsent);
		yield return "success";
    }

    public override void requestBanner(BannerSize adSize,BannerPosition adPosition)
    {
        // Top and Banner are the fallbacks for any enum value the switches do not list.
        AdPosition position = AdPosition.Top;
        AdSize size = AdSize.Banner;

        // Each listed BannerPosition maps to the AdPosition with the same name.
        switch (adPosition)
        {
            case BannerPosition.Top:
                position = AdPosition.Top;
              break;
            case BannerPosition.Bottom:
                position = AdPosition.Bottom;
              break;
            case BannerPosition.Center:
                position = AdPosition.Center;
              break;
            case BannerPosition.BottomLeft:
                position = AdPosition.BottomLeft;
              break;
            case BannerPosition.BottomRight:
                position = AdPosition.BottomRight;
              break;
            case BannerPosition.TopLeft:
                position = AdPosition.TopLeft;
              break;
            case BannerPosition.TopRight:
                position = AdPosition.TopRight;
              break;
            default:
                position = AdPosition.Top;
              break;
        }

        // Each listed BannerSize maps to the AdSize with the same name. For example,
        // MediumRectangle becomes AdSize.MediumRectangle.
        switch (adSize)
        {
            case BannerSize.Banner:
                size = AdSize.Banner;
                break;
            case BannerSize.IABBanner:
                size = AdSize.IABBanner;
                break;
            case BannerSize.Leaderboard:
                size = AdSize.Leaderboard;
                break;
            case BannerSize.MediumRectangle:
                size = AdSize.MediumRectangle;
                break;
            case BannerSize.SmartBanner:
                size = AdSize.SmartBanner;
                break;
            default:
                size = AdSize.Banner;
                break;
        }

        // Each call destroys the previous BannerView before creating a new one.
        hideBanner();
        // The new view uses the adUnitID entry with the mapped size and position. Load results
        // arrive through the handlers attached below.
        bannerView = new BannerView(adIDs["adUnitID"],  size, position);

        // Register for ad events.
        bannerView.OnAdLoaded += this.HandleBannerAdLoaded;
        bannerView.OnAdFailedToLoad += this.HandleBannerAdFailedToLoad;
        bannerView.OnAdOpening += this.HandleBannerAdOpened;
        bannerView.OnAdClosed += this.HandleBannerAdClosed;
        bannerView.OnAdLeavingApplication += this.HandleBannerAdLeftApplication;

        // Load a banner ad.      
       
        bannerView.LoadAd(CAAdmob.Instance.createAdRequest());

    }

    public override void showBanner()
    {
        // Show only reveals the view from the latest requestBanner; it does not start a new load.
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    /// <summary>
    /// Hiding destroys the view and drops it, so showBanner does nothing until requestBanner is
    /// called again.
    /// </summary>
    public override void hideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
    }


    public void HandleBannerAdLoaded(object sender, EventArgs args)
    {           
    }

    public void HandleBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {        
    }

    public void HandleBannerAdOpened(object sender, EventArgs args)
    {      
    }

    public void HandleBannerAdClosed(object sender, EventArgs args)
    {        
    }

    public void HandleBannerAdLeftApplication(object sender, EventArgs args)
    {       
    }
}
