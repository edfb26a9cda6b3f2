// Stand-in for the ConsoliAds mediation core (plugin scripts, compiled with the game's scripts as in
// Unity): an ad service, not rebuilt. It loads, shows and answers availability for the game's calls,
// raises its events (initialize raises the init event; as on a device, where the service fills its
// placements itself, a rewarded video is ready for every placement when the player runs as Android
// or iOS and for none elsewhere, where the SDK does not run; a shown one counts as watched and
// raises the completed event on a later frame, since the scripts subscribe after showing, as a
// shown interstitial raises its closed event), and records what the network adapters report to
// it. Called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ConsoliAdsApp { }
namespace ConsoliDLL { }

public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;

    public static event Action onConsoliAdsInitializationSuccess;
    public static event Action onRewardedVideoAdCompletedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action<AdNetworkName> onNativeAdLoadedEvent;

    public bool ChildDirected;
    public string bundleIdentifier = "";
    public int platform;

    /// <summary>Everything the game and the adapters told the core, one line each.</summary>
    public readonly List<string> reports = new List<string>();
    public CAScene lastRTBScene;

    static ConsoliAds() => Host.OnReset += () =>
    {
        onConsoliAdsInitializationSuccess = null;
        onRewardedVideoAdCompletedEvent = null;
        onInterstitialAdClosedEvent = null;
        onNativeAdLoadedEvent = null;
    };

    // One core for the whole run: a copy that comes with a later scene goes away.
    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Report(string line)
    {
        reports.Add(line);
        Debug.Log("ConsoliAds: " + line);
    }

    public void initialize(bool userConsent)
    {
        Report("initialize " + userConsent);
        onConsoliAdsInitializationSuccess?.Invoke();
    }

    public void LoadRewarded(int index) => Report("LoadRewarded " + index);
    public bool IsRewardedVideoAvailable(int index) => Host.Mobile;
    public void ShowRewardedVideo(int index)
    {
        Report("ShowRewardedVideo " + index);
        if (IsRewardedVideoAvailable(index)) StartCoroutine(CompleteRewarded());
    }
    IEnumerator CompleteRewarded()
    {
        yield return null;
        onRewardedVideoAdCompletedEvent?.Invoke();
    }

    public bool IsInterstitialAvailable(int index) => true;
    public void ShowInterstitial(int index)
    {
        Report("ShowInterstitial " + index);
        StartCoroutine(CloseInterstitial());
    }
    IEnumerator CloseInterstitial()
    {
        yield return null;
        onInterstitialAdClosedEvent?.Invoke();
    }
    public void ShowBanner(int index) => Report("ShowBanner " + index);
    public void HideBanner() => Report("HideBanner");

    public void ConfigureAdmobNativeAd(int index, GameObject target, string image1, string image2) { }
    public void ShowNativeAd(int index)
    {
        Report("ShowNativeAd " + index);
        onNativeAdLoadedEvent?.Invoke(AdNetworkName.ADMOBNATIVEAD);
    }
    public void onGUIForNativeAd(int index) { }
    public void onDestroyForNativeAd(int index) { }

    // What the network adapters report.
    public void onAdNetworkInitialized(AdNetworkName network, bool success, bool isInterstitial) => Report("onAdNetworkInitialized " + network + " " + success);
    public void onAdLoadSuccess(AdNetworkName network, AdFormat format) => Report("onAdLoadSuccess " + network + " " + format);
    public void onAdLoadFailed(AdNetworkName network, AdFormat format) => Report("onAdLoadFailed " + network + " " + format);
    public void onAdShowSuccess(AdNetworkName network, AdFormat format) => Report("onAdShowSuccess " + network + " " + format);
    public void onAdClosed(AdNetworkName network, AdFormat format) => Report("onAdClosed " + network + " " + format);
    public void onAdClick(AdNetworkName network, AdFormat format) => Report("onAdClick " + network + " " + format);
    public void onRewardedVideoAdCompleted(AdNetworkName network)
    {
        Report("onRewardedVideoAdCompleted " + network);
        onRewardedVideoAdCompletedEvent?.Invoke();
    }
    public void onGetRTBSuccess(AdFormat format, int sceneIndex, CAScene scene)
    {
        lastRTBScene = scene;
        Report("onGetRTBSuccess " + format + " " + sceneIndex);
    }
    public void onGetRTBFail(AdFormat format, int sceneIndex) => Report("onGetRTBFail " + format + " " + sceneIndex);
}
