/*
 * Shows an Audience Network banner. requestBanner maps the shared BannerSize and BannerPosition
 * values to Audience Network ones, replaces any earlier AdView, registers the new view on the
 * ConsoliAds game object, hooks its events and starts loading. The banner appears only when the
 * load callback fires, at the position saved during the request. For that reason showBanner does
 * nothing, and hideBanner disposes the view. Consent is accepted but not passed to the SDK, and
 * the failure, impression and click handlers do nothing.
 */
using AudienceNetwork;
using System.Collections;
using UnityEngine;

internal class CAFacebookBannerAd : AdNetwork
{
    private AdView adView;
    private GameObject myGameobject;
    private AdSize adSize;
    private AdPosition adPosition;
    private bool userConsent = true;

    public override IEnumerator initialize(string gameObjectName, string deviceID, bool userConsent)
    {
        setUserConsent(userConsent);
        yield return "success";
    }


    public override void requestBanner(BannerSize bannerSize, BannerPosition bannerPosition)
    {
        // Sizes with no case here, such as the default SmartBanner, fall back to the height-50
        // banner, like Banner.
        switch (bannerSize)
        {
            case BannerSize.Banner:
                this.adSize = AdSize.BANNER_HEIGHT_50;
                break;
            case BannerSize.IABBanner:
                this.adSize = AdSize.BANNER_HEIGHT_90;
                break;
            case BannerSize.MediumRectangle:
                this.adSize = AdSize.RECTANGLE_HEIGHT_250;
                break;
            default:
                this.adSize = AdSize.BANNER_HEIGHT_50;
                break;
        }

        // Any position other than Top is shown at the bottom.
        switch (bannerPosition)
        {
            case BannerPosition.Top:
                this.adPosition = AdPosition.TOP;
                break;
            case BannerPosition.Bottom:
                this.adPosition = AdPosition.BOTTOM;
                break;
            default:
                this.adPosition = AdPosition.BOTTOM;
                break;
        }

        // The previous banner is disposed so each adapter holds one live banner with its handlers.
        if (adView != null)
        {
            adView.Dispose();
        }
        // The unit ID is the adIDs entry under CAConstants.ADUNIT_ID.
        adView = new AdView(adIDs[CAConstants.ADUNIT_ID], this.adSize);
        // The view is registered on the ConsoliAds game object, so that object must exist when a
        // banner is requested.
        adView.Register(ConsoliAds.Instance.gameObject);
        adView.AdViewDidLoad += HandleAdViewDidLoad;
        adView.AdViewDidFailWithError += HandleAdViewDidFailWithError;
        adView.AdViewWillLogImpression += HandleAdViewWillLogImpression;
        adView.AdViewDidClick += HandleAdViewDidClick;
        adView.LoadAd();
    }

    public override void showBanner()
    {
        //nothing
    }

    public override void hideBanner()
    {
        // Disposing instead of hiding means a new requestBanner call is needed before another
        // banner can appear.
        adView.Dispose();
    }

    public override void setUserConsent(bool consent)
    {
        //nothing
    }

    public void HandleAdViewDidLoad()
    {
        // Uses adPosition as saved by the latest requestBanner call.
        adView.Show(this.adPosition);
    }

    public void HandleAdViewDidFailWithError(string error)
    {
        ;
    }

    public void HandleAdViewWillLogImpression()
    {
        ;
    }

    public void HandleAdViewDidClick()
    {
        ;
    }
}
