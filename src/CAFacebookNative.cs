using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

using AudienceNetwork;
using System.Collections.Generic;
using ConsoliDLL;

public class CAFacebookNative : AdNetwork
{
    private NativeAd nativeAd;
    private GameObject unityGameObject;
    private Text advertiserName;
    private Text socialContext;
    private Text body;
    private Text sponsored;
    private Text status;
    private GameObject mediaView;
    private GameObject iconImage;
    private Button callToActionButton;
    private AdChoices adChoices;

    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent)
    {
        myProfiler = new CodeProfiler();
        isInitialized = true;
        yield return "success";
    }

    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
    }

    public override void configureNativeAd(int sceneIndex, GameObject unityGameObject, Text advertiserName, Text socialContext,
            Text body, Text sponsored, Text status, GameObject mediaView, GameObject iconImage, Button callToActionButton)
    {
        this.unityGameObject = unityGameObject;
        this.advertiserName = advertiserName;
        this.socialContext = socialContext;
        this.body = body;
        this.sponsored = sponsored;
        this.status = status;
        this.socialContext = socialContext;
        this.mediaView = mediaView;
        this.iconImage = iconImage;
        this.callToActionButton = callToActionButton;

    }

    public override void onGUIForNativeAd()
    {
        onGUI();

    }

    public override void onDestroyForNativeAd()
    {
        if (nativeAd)
        {
            nativeAd.Dispose();
        }
    }

    public override bool showAd()
    {
        // The previous native ad is disposed so each adapter holds one live ad with its handlers.
        if (nativeAd)
        {
            nativeAd.Dispose();
        }
        nativeAd = new NativeAd(adIDs["adUnitID"]);
        nativeAd.RegisterGameObject(unityGameObject);
        nativeAd.NativeAdDidLoad += HandleNativeAdDidLoad;
        nativeAd.NativeAdDidFailWithError += HandleNativeAdDidFailWithError;
        nativeAd.NativeAdWillLogImpression += HandleNativeAdWillLogImpression;
        nativeAd.NativeAdDidClick += HandleNativeAdDidClick;
        nativeAd.LoadAd();

        return true;
    }

    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        return isAdLoaded == RequestState.Completed;
    }


    public void HandleNativeAdDidLoad()
    {
        CALogManager.Instance.Log(CALogManager.LogType.INFO, GetType().Name, "HandleNativeAdDidLoad", "Native ad loaded", string.Empty);

        nativeAd.RegisterGameObjectsForInteraction(mediaView.transform as RectTransform, callToActionButton.transform as RectTransform, iconImage.transform as RectTransform, null);
        advertiserName.text = nativeAd.AdvertiserName;
        socialContext.text = nativeAd.SocialContext;
        body.text = nativeAd.Body;
        sponsored.text = nativeAd.SponsoredTranslation;
        callToActionButton.GetComponentInChildren<Text>().text = nativeAd.CallToAction;
        isAdLoaded = RequestState.Completed;
        ConsoliAds.Instance.onAdLoadSuccess(AdNetworkName.FACEBOOKNATIVE, AdFormat.NATIVE);
    }

    public void HandleNativeAdDidFailWithError(string error)
    {
        CALogManager.Instance.Log(CALogManager.LogType.INFO, GetType().Name, "HandleNativeAdDidFailWithError", "Native ad failed to load", string.Empty);
        isAdLoaded = RequestState.Failed;

        ConsoliAds.Instance.onAdLoadFailed(AdNetworkName.FACEBOOKNATIVE, AdFormat.NATIVE);
    }

    public void HandleNativeAdWillLogImpression()
    {

    }

    public void HandleNativeAdDidClick()
    {

    }

    void onGUI()
    {
    }
}
