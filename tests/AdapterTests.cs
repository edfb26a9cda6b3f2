using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The CA* network adapters against the SDK stand-ins; the tests do the mediation core's part:
/// create an adapter with its ids, run initialize, request, check and show.
/// </summary>
public class AdapterTests : GameTest
{
    public AdapterTests()
    {
        // Without this reset, the singletons would keep the state of an earlier test.
        // Setup_classes_initialise_their_SDK_once relies on the first initialize call of each test
        // being the one that counts.
        foreach (System.Type t in new[] { typeof(CAAdmob), typeof(CAAdColonyManager), typeof(CAHeyzapAdManager) }) ResetStatics(t);
        Host.Build(() => Add<ConsoliAds>("ConsoliAds"));
    }

    /// <summary>
    /// Entries are a callback name followed by the network and either the ad type or the
    /// initialization flag, for example "onAdLoadSuccess ADMOBINTERSTITIAL INTERSTITIAL".
    /// </summary>
    static List<string> Reports => ConsoliAds.Instance.reports;

    /// <summary>
    /// adUnit becomes adUnitID and extra becomes extraID_1. For AdColony the tests pass the
    /// interstitial zone and the rewarded zone in opposite order, depending on which adapter is
    /// being built. The true passed to initialize is the flag that later shows up as AppLovin's
    /// consent "true".
    /// </summary>
    static T Adapter<T>(AdNetworkName name, string adUnit = "unit-1", string extra = "") where T : AdNetwork, new()
    {
        var adapter = new T { networkName = name };
        adapter.adIDs["appID"] = "app-1";
        adapter.adIDs["adUnitID"] = adUnit;
        adapter.adIDs["extraID_1"] = extra;
        ConsoliAds.Instance.StartCoroutine(adapter.initialize("ConsoliAds", "device-1", true));
        // One frame lets the initialize coroutine run past its first yield before the adapter is
        // used.
        Host.Step();
        return adapter;
    }

    /// <summary>Request, a frame for the SDK to load, then show.</summary>
    static bool RequestAndShow(AdNetwork adapter)
    {
        adapter.requestAd();
        Host.Step();
        // Availability is asserted before showing, so a load that never reported fails here rather
        // than in the caller's check on showAd.
        Assert.True(adapter.isAdAvailable(PlaceholderName.None));
        return adapter.showAd();
    }

    /// <summary>
    /// GetField on the runtime type finds non-public fields declared there, but not private fields
    /// of its base classes. A wrong name gives null, and the GetValue call then throws.
    /// </summary>
    static object Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    [Fact]
    public void Interstitial_adapters_load_show_and_report_to_the_core()
    {
        var admob = Adapter<CAAdmobInterstitial>(AdNetworkName.ADMOBINTERSTITIAL);
        // A second request in the same frame destroys the first ad, whose load never reports.
        admob.requestAd();
        // Only one load success is allowed in the reports, even though two requests were made for
        // this adapter.
        Assert.True(RequestAndShow(admob));
        Assert.Single(Reports, r => r == "onAdLoadSuccess ADMOBINTERSTITIAL INTERSTITIAL");
        Assert.True(RequestAndShow(Adapter<CAFacebookInterstitial>(AdNetworkName.FACEBOOKINTERSTITIAL)));
        Assert.True(RequestAndShow(Adapter<CAAdColonyInterstitial>(AdNetworkName.ADCOLONY, "zone-i", "zone-r")));
        foreach (string network in new[] { "ADMOBINTERSTITIAL", "FACEBOOKINTERSTITIAL", "ADCOLONY" })
            foreach (string report in new[] { "onAdLoadSuccess", "onAdShowSuccess", "onAdClosed" })
                Assert.Contains(report + " " + network + " INTERSTITIAL", Reports);
        Assert.Contains("onAdNetworkInitialized ADCOLONY True", Reports);

        var applovin = Adapter<CAApplovinInterstitial>(AdNetworkName.APPLOVININTERSTITIAL);
        // The adapter hands the appID to AppLovin as its SDK key.
        Assert.Equal(("app-1", "true"), (AppLovin.sdkKey, AppLovin.hasUserConsent));
        Assert.True(RequestAndShow(applovin));
        // A second show with no new request fails, and AppLovin counts only the one interstitial
        // shown.
        Assert.False(applovin.showAd());
        Assert.Equal(1, AppLovin.interstitialsShown);

        var own = Adapter<CAInterstitial>(AdNetworkName.CONSOLIADS);
        // The core's own network loads through loadAdForScene instead of requestAd. It is
        // available without a Host.Step, and showing it uses it up.
        own.loadAdForScene(PlaceholderName.None);
        Assert.True(own.isAdAvailable(PlaceholderName.None));
        Assert.True(own.showAd());
        Assert.False(own.isAdAvailable(PlaceholderName.None));
    }

    [Fact]
    public void Rewarded_adapters_report_completion_which_raises_the_cores_event()
    {
        int completed = 0;
        // This event is static on ConsoliAds, so the handler counts every completion the core
        // raises while this test runs.
        ConsoliAds.onRewardedVideoAdCompletedEvent += () => completed++;
        Assert.True(RequestAndShow(Adapter<CAAdmobRewardedVideo>(AdNetworkName.ADMOBREWARDEDVIDEO)));
        var colony = Adapter<CAAdColonyRewardedVideo>(AdNetworkName.ADCOLONYREWARDEDVIDEO, "zone-r", "zone-i");
        Assert.True(RequestAndShow(colony));
        Assert.True(RequestAndShow(Adapter<CAFacebookRewardedVideo>(AdNetworkName.FACEBOOKREWARDEDVIDEO)));
        Assert.True(RequestAndShow(Adapter<CAApplovinRewardedVideo>(AdNetworkName.APPLOVINREWARDEDVIDEO)));

        foreach (string network in new[] { "ADMOBREWARDEDVIDEO", "ADCOLONYREWARDEDVIDEO", "FACEBOOKREWARDEDVIDEO" })
            foreach (string report in new[] { "onAdLoadSuccess", "onAdShowSuccess", "onAdClosed" })
                Assert.Contains(report + " " + network + " REWARDED", Reports);
        Assert.Contains("onRewardedVideoAdCompleted ADMOBREWARDEDVIDEO", Reports);
        Assert.Contains("onRewardedVideoAdCompleted ADCOLONYREWARDEDVIDEO", Reports);
        // Only the AdMob and AdColony completions raise the core's event. The Facebook and
        // AppLovin shows leave completed unchanged, and AppLovin's reward is seen only in its own
        // counter.
        Assert.Equal(2, completed);
        Assert.Equal(1, AppLovin.rewardedShown);

        // AdColony reports a video closed before its end as a reward without success.
        colony.HandleOnRewardGranted("zone-r", false, "", 0);
        Assert.Equal(2, completed);
    }

    [Fact]
    public void Banner_adapters_place_their_banner_by_size_and_position()
    {
        var admob = Adapter<CAAdmobBannerAd>(AdNetworkName.ADMOBBANNER);
        admob.requestBanner(BannerSize.Leaderboard, BannerPosition.BottomLeft);
        var view = (GoogleMobileAds.Api.BannerView)Field(admob, "bannerView");
        // The adapter maps Leaderboard and BottomLeft onto the AdMob values of the same names and
        // shows the banner at once.
        Assert.Equal((GoogleMobileAds.Api.AdSize.Leaderboard, GoogleMobileAds.Api.AdPosition.BottomLeft), (view.Size, view.Position));
        Assert.True(view.Visible);
        // A new request takes the old banner off the screen.
        admob.requestBanner(BannerSize.Banner, BannerPosition.Top);
        Assert.False(view.Visible);
        // The second request replaced the view, so the private field is read again; hideBanner
        // must act on the new banner.
        view = (GoogleMobileAds.Api.BannerView)Field(admob, "bannerView");
        admob.hideBanner();
        Assert.False(view.Visible);

        var facebook = Adapter<CAFacebookBannerAd>(AdNetworkName.FACEBOOKBANNER);
        facebook.requestBanner(BannerSize.IABBanner, BannerPosition.Center);
        // The Facebook view is only shown after a frame. The expected values show IABBanner mapped
        // to BANNER_HEIGHT_90 and Center placed at BOTTOM.
        Host.Step();
        var adView = (AudienceNetwork.AdView)Field(facebook, "adView");
        Assert.Equal(AudienceNetwork.AdSize.BANNER_HEIGHT_90, adView.Size);
        Assert.Equal(AudienceNetwork.AdPosition.BOTTOM, adView.ShownAt);

        var applovin = Adapter<CAApplovinBannerAd>(AdNetworkName.APPLOVINBANNER);
        applovin.requestBanner(BannerSize.Banner, BannerPosition.TopRight);
        // The expected vector is the position the adapter passes to AppLovin for Banner at
        // TopRight.
        Assert.Equal(new Vector2(-30000, -40000), AppLovin.bannerPosition);
        applovin.hideBanner();
        Assert.False(AppLovin.bannerShown);
    }

    [Fact]
    public void Native_adapters_load_and_fill_their_views()
    {
        MeshRenderer billboard = null;
        Text advertiser = null, body = null;
        Button action = null;
        GameObject media = null;
        Host.Build(() =>
        {
            billboard = Add<MeshRenderer>("Billboard1");
            billboard.material = new Material();
            Add<MeshRenderer>("Billboard2").material = new Material();
            advertiser = Add<Text>("Advertiser");
            body = Add<Text>("Body");
            action = Add<Image>("CallToAction").gameObject.AddComponent<Button>();
            var label = new GameObject("Label");
            label.AddComponent<Text>();
            label.transform.SetParent(action.transform);
            media = Add<RawImage>("Media").gameObject;
        });

        var admob = Adapter<CAAdmobNative>(AdNetworkName.ADMOBNATIVEAD);
        // showAd starts the load and Host.Step delivers it. onGUIForNativeAd then puts the ad's
        // texture, named Image1, on Billboard1's material and uses the ad up, so it is no longer
        // available.
        admob.configureNativeAd(null, "Billboard1", "Billboard2");
        Assert.True(admob.showAd());
        Host.Step();
        Assert.Contains("onAdLoadSuccess ADMOBNATIVEAD NATIVE", Reports);
        Assert.True(admob.isAdAvailable());
        admob.onGUIForNativeAd();
        Assert.Equal("Image1", billboard.material.mainTexture.name);
        Assert.False(admob.isAdAvailable());

        var facebook = Adapter<CAFacebookNative>(AdNetworkName.FACEBOOKNATIVE, "placement-1");
        // The same media object is passed for two view slots. The Social and Sponsored texts are
        // added outside Host.Build.
        facebook.configureNativeAd(0, null, advertiser, Add<Text>("Social"), body, Add<Text>("Sponsored"), null, media, media, action);
        facebook.showAd();
        Host.Step();
        Assert.Contains("onAdLoadSuccess FACEBOOKNATIVE NATIVE", Reports);
        // The advertiser text is built from the placement id, so it proves the adapter passed
        // adUnitID through as the placement.
        Assert.Equal("Advertiser of placement-1", advertiser.text);
        Assert.Equal("Learn more", action.GetComponentInChildren<Text>().text);
        // Unlike the AdMob native ad, the Facebook one stays available after its views are filled.
        Assert.True(facebook.isAdAvailable());
    }

    [Fact]
    public void Availability_follows_the_request_state_and_a_failed_load_is_reported()
    {
        // An empty ad unit makes the stubbed load fail. The state stays Requested, and not
        // available, until the next frame reports the failure.
        var facebook = Adapter<CAFacebookInterstitial>(AdNetworkName.FACEBOOKINTERSTITIAL, adUnit: "");
        facebook.requestAd();
        Assert.Equal(AdNetwork.RequestState.Requested, facebook.isAdLoaded);
        Assert.False(facebook.isAdAvailable());
        Host.Step();
        Assert.Equal(AdNetwork.RequestState.Failed, facebook.isAdLoaded);
        Assert.False(facebook.isAdAvailable());
        Assert.Contains("onAdLoadFailed FACEBOOKINTERSTITIAL INTERSTITIAL", Reports);

        var admob = Adapter<CAAdmobRewardedVideo>(AdNetworkName.ADMOBREWARDEDVIDEO, adUnit: "");
        admob.requestAd();
        Host.Step();
        Assert.Equal(AdNetwork.RequestState.Failed, admob.isAdLoaded);
        // After a failed load, showAd returns false without a new request.
        Assert.False(admob.showAd());
        Assert.Contains("onAdLoadFailed ADMOBREWARDEDVIDEO REWARDED", Reports);

        // An expired AdColony ad is no longer available, and a new one is asked for.
        var expiring = Adapter<CAAdColonyInterstitial>(AdNetworkName.ADCOLONY, "zone-i", "zone-r");
        var expiringVideo = Adapter<CAAdColonyRewardedVideo>(AdNetworkName.ADCOLONYREWARDEDVIDEO, "zone-r", "zone-i");
        expiring.requestAd();
        expiringVideo.requestAd();
        Host.Step();
        // Each adapter gets an expiring ad for its own zone. The asserts expect both to drop
        // availability at once, and a fresh load to arrive in the following frame.
        expiring.HandleOnExpiring(new AdColony.InterstitialAd { ZoneId = "zone-i" });
        expiringVideo.HandleOnExpiring(new AdColony.InterstitialAd { ZoneId = "zone-r" });
        Assert.False(expiring.isAdAvailable() || expiringVideo.isAdAvailable());
        Host.Step();
        Assert.True(expiring.showAd() && expiringVideo.showAd());

        // An empty interstitial zone makes the AdColony load fail, even though the rewarded zone
        // is set.
        var colony = Adapter<CAAdColonyInterstitial>(AdNetworkName.ADCOLONY, "", "zone-r");
        colony.requestAd();
        Host.Step();
        Assert.Contains("onAdLoadFailed ADCOLONY INTERSTITIAL", Reports);
    }

    [Fact]
    public void Setup_classes_initialise_their_SDK_once()
    {
        CAAdmob.Instance.initialize("app-1");
        // The second call is ignored, so the app id stays the one from the first call.
        CAAdmob.Instance.initialize("app-2");
        Assert.Equal("app-1", GoogleMobileAds.Api.MobileAds.appId);
        CAAdmob.Instance.setUserConsent(false);
        // With consent withdrawn, the request the adapter builds carries the "npa" extra as "1".
        Assert.Equal("1", CAAdmob.Instance.createAdRequest().extras["npa"]);

        // ChildDirected is set before AdColony starts. The age of 10 expected below is tied to
        // this flag, and the consent string "0" to the false passed as the first call's last
        // argument.
        ConsoliAds.Instance.ChildDirected = true;
        CAAdColonyManager.Instance.initialize("colony", "zone-i", "zone-r", false);
        CAAdColonyManager.Instance.initialize("other", "zone-x", "zone-y", true);
        Host.Step();
        Assert.Equal(("colony", "0", 10), (AdColony.Ads.AppId, AdColony.Ads.Options.GdprConsentString, AdColony.Ads.Options.Metadata.Age));
        // Two initialize calls still give a single initialization report, filed under the rewarded
        // network name.
        Assert.Equal(1, Reports.Count(r => r == "onAdNetworkInitialized ADCOLONYREWARDEDVIDEO True"));

        CAHeyzapAdManager.Instance.initialize("heyzap", false);
        CAHeyzapAdManager.Instance.initialize("other", true);
        // The second call's true does not replace the first call's consent of false.
        // debugLogsHidden is expected to be true.
        Assert.Equal(("heyzap", (bool?)false, true), (Heyzap.HeyzapAds.publisherId, Heyzap.HeyzapAds.gdprConsent, Heyzap.HeyzapAds.debugLogsHidden));
    }
}
