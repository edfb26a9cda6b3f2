/*
 * Wraps an Audience Network interstitial as an AdNetwork. Each requestAd disposes any earlier ad,
 * builds a new one for the configured unit ID, registers it on the ConsoliAds game object, hooks
 * its events and loads it. The load and failure handlers set isAdLoaded to Completed or Failed and
 * report to ConsoliAds.Instance, and impression, click and close events are forwarded the same
 * way. isAdAvailable reads only that state, so an ad is offered only after its load callback.
 */
using AudienceNetwork;
using System.Collections;
using System.Collections.Generic;

public class CAFacebookInterstitial : AdNetwork
{
    private InterstitialAd interstitialAd;

    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent)
    {
        // No SDK setup happens here: initialize only creates the profiler that requestAd and
        // showAd use and marks the adapter as initialized.
        myProfiler = new CodeProfiler();
        myProfiler.Start(this.GetType().Name, "initialize", string.Empty);
        this.isInitialized = true;
        myProfiler.Stop(this.GetType().Name, "initialize", string.Empty);
        yield return "success";
    }

    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
        myProfiler.Start(this.GetType().Name, "requestAd", string.Empty);
        if (interstitialAd != null)
        {
            // Disposing first leaves one live ad, with one set of handlers, for each adapter.
            interstitialAd.Dispose();
        }
        interstitialAd = new InterstitialAd(adIDs[CAConstants.ADUNIT_ID]);
        interstitialAd.Register(ConsoliAds.Instance.gameObject);
        interstitialAd.InterstitialAdDidLoad += HandleInterstitialAdDidLoad;
        interstitialAd.InterstitialAdDidFailWithError += HandleInterstitialAdDidFailWithError;
        interstitialAd.InterstitialAdWillLogImpression += HandleInterstitialAdWillLogImpression;
        interstitialAd.InterstitialAdDidClick += HandleInterstitialAdDidClick;
        interstitialAd.InterstitialAdDidClose += HandleinterstitialAdDidClose;
        interstitialAd.LoadAd();
        // Marks a load in flight. isAdAvailable stays false until the load handler sets Completed.
        this.isAdLoaded = RequestState.Requested;
    }

    public override bool showAd()
    {
        myProfiler.Start(this.GetType().Name, "showAd", string.Empty);
        // Returns the SDK's own result from Show, and depends on requestAd having created
        // interstitialAd.
        return interstitialAd.Show();
    }

    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        // Only Completed counts: Requested, Failed and any other state all give false.
        return ((this.isAdLoaded == RequestState.Completed) ? true : false);
    }

    public void HandleInterstitialAdDidLoad()
    {
        this.isAdLoaded = RequestState.Completed;
        // The state is set before notifying, so code that reacts to onAdLoadSuccess already sees
        // isAdAvailable as true.
        ConsoliAds.Instance.onAdLoadSuccess(AdNetworkName.FACEBOOKINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    public void HandleInterstitialAdDidFailWithError(string error)
    {
        this.isAdLoaded = RequestState.Failed;
        ConsoliAds.Instance.onAdLoadFailed(AdNetworkName.FACEBOOKINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    public void HandleInterstitialAdWillLogImpression()
    {
        // A successful show is reported from the impression callback, not from the Show call.
        ConsoliAds.Instance.onAdShowSuccess(AdNetworkName.FACEBOOKINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    public void HandleinterstitialAdDidClose()
    {
        ConsoliAds.Instance.onAdClosed(AdNetworkName.FACEBOOKINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    public void HandleInterstitialAdDidClick()
    {
        ConsoliAds.Instance.onAdClick(AdNetworkName.FACEBOOKINTERSTITIAL, AdFormat.INTERSTITIAL);
    }
}
