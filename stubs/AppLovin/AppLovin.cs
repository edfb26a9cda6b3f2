// Stand-in for the AppLovin plugin: an ad service, not rebuilt. It keeps the SDK's settings; a
// preloaded interstitial or rewarded ad is ready from the next frame and is used up when shown; a
// banner is shown at the position codes given until hidden. Called members only.
using UnityEngine;

public static class AppLovin
{
    public static string sdkKey, hasUserConsent;
    public static bool initialized, interstitialReady, rewardedReady, bannerShown;
    public static Vector2 bannerPosition;
    public static int interstitialsShown, rewardedShown;

    static AppLovin() => Host.OnReset += () =>
    {
        sdkKey = hasUserConsent = null;
        initialized = interstitialReady = rewardedReady = bannerShown = false;
        interstitialsShown = rewardedShown = 0;
    };

    public static void SetSdkKey(string key) => sdkKey = key;
    public static void SetIsAgeRestrictedUser(string value) { }
    public static void InitializeSdk() => initialized = true;
    public static void SetUnityAdListener(string gameObjectName) { }
    public static void SetHasUserConsent(string value) => hasUserConsent = value;

    public static void ShowAd(float x, float y) { bannerShown = true; bannerPosition = new Vector2(x, y); }
    public static void HideAd() => bannerShown = false;

    public static void PreloadInterstitial(string zoneId) { if (initialized) Host.Later(() => interstitialReady = true); }
    public static bool HasPreloadedInterstitial(string zoneId) => interstitialReady;
    public static void ShowInterstitial() { if (interstitialReady) { interstitialReady = false; interstitialsShown++; } }

    public static void LoadRewardedInterstitial(string zoneId) { if (initialized) Host.Later(() => rewardedReady = true); }
    public static bool IsIncentInterstitialReady(string zoneId) => rewardedReady;
    public static void ShowRewardedInterstitial() { if (rewardedReady) { rewardedReady = false; rewardedShown++; } }
}
