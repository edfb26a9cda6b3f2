// Stand-in for the ConsoliAds core's adapter base class, enums and scene types (plugin scripts,
// compiled with the game's scripts): the members the CA* adapters override or read. Called members only.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum RequestState { Idle, Requested, Completed, Failed }

public enum AdFormat { INTERSTITIAL, REWARDED, NATIVE, BANNER }

public enum PlaceholderName { None }

public enum AdNetworkNameInterstitial { EMPTY = -1 }
public enum AdNetworkNameRewardedVideo { EMPTY = -1 }
public enum AdNetworkNameBanner { NONE = -1 }

public enum BannerSize { Banner, IABBanner, Leaderboard, MediumRectangle, SmartBanner }
public enum BannerPosition { Top, Bottom, Center, BottomLeft, BottomRight, TopLeft, TopRight }

public enum AdNetworkName
{
    ADMOBINTERSTITIAL, ADMOBREWARDEDVIDEO, ADMOBBANNER, ADMOBNATIVEAD, CONSOLIADS, CONSOLIADSREWARDEDVIDEO, UNITYADS,
    UNITYADSREWARDEDVIDEO, SUPERSONICINTERSTITIAL, SUPERSONICOFFERWALL, SUPERSONICREWARDEDVIDEO, APPLOVININTERSTITIAL,
    APPLOVINREWARDEDVIDEO, APPLOVINBANNER, CHARTBOOST, CHARTBOOSTREWARDEDVIDEO, CHARTBOOSTMOREAPPS, REVMOBFULLSCREEN,
    REVMOBVIDEO, REVMOBREWARDEDVIDEO, ADCOLONY, ADCOLONYREWARDEDVIDEO, TAPJOYADS, LEADBOLTINTERSTITIAL,
    LEADBOLTREWARDEDVIDEO, HEYZAPINTERSTITIAL, HEYZAPVIDEO, VUNGLEADS, MOBVISTAINTERSTITIAL, MOBVISTAREWARDEDVIDEO,
    FACEBOOKINTERSTITIAL, FACEBOOKREWARDEDVIDEO, FACEBOOKBANNER, FACEBOOKNATIVE, STARTAPPINTERSTITIAL,
    STARTAPPREWARDEDVIDEO, KIDOZINTERSTITIAL, KIDOZREWARDEDVIDEO, MOPUBINTERSTITIAL, MOPUBREWARDEDVIDEO,
    INMOBIINTERSTITIAL, INMOBIREWARDEDVIDEO, MOBFOXINTERSTITIAL, MOBFOXREWARDEDVIDEO, MYTARGETINTERSTITIAL,
    OGURYINTERSTITIAL, OGURYREWARDEDVIDEO, INMOBIBANNERAD, MYTARGETBANNERAD
}

public class AdNetwork
{
    public enum RequestState { Idle, Requested, Completed, Failed }

    public CodeProfiler myProfiler;
    public Dictionary<string, string> adIDs = new Dictionary<string, string>();
    public RequestState isAdLoaded = RequestState.Idle;
    public bool isInitialized;
    public PlaceholderName shownForPlaceholder;
    public AdNetworkName networkName;
    public bool isFailOver;

    public virtual IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent) { yield break; }
    public virtual bool showAd() => false;
    public virtual bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None) => false;
    public virtual void requestAd(PlaceholderName placeholder = PlaceholderName.None) { }
    public virtual void loadAdForScene(PlaceholderName placeholder = PlaceholderName.None) { }
    public virtual void setUserConsent(bool userConsent) { }
    public virtual void requestBanner(BannerSize size, BannerPosition position) { }
    public virtual void showBanner() { }
    public virtual void hideBanner() { }
    public virtual void configureNativeAd(GameObject unityGameObject, string image1, string image2) { }
    public virtual void configureNativeAd(int sceneIndex, GameObject unityGameObject, Text advertiserName, Text socialContext, Text body,
        Text sponsored, Text status, GameObject mediaView, GameObject iconImage, Button callToActionButton) { }
    public virtual void onGUIForNativeAd() { }
    public virtual void onDestroyForNativeAd() { }
}

public class CAScene
{
    public PlaceholderName placeholderName;
    public CAInterstitialMediationDetails interstitialAndVideoDetails;
    public CARewardedVideoMediationDetails rewardedVideoDetails;
}

public class CARewardedVideoMediationDetails
{
    public AdNetworkNameRewardedVideo[] networkList;
}
