/*
 * Loads an AdMob custom native template ad and paints two of its images onto scene objects.
 * configureNativeAd is called first to record the names of the two GameObjects, and showAd, not
 * requestAd, starts the load. When the load completes, isAdLoaded becomes Completed. The next
 * onGUIForNativeAd call then copies the template's "Image1" and "Image2" textures onto those
 * objects' renderers.
 */
using GoogleMobileAds.Api;
using System.Collections;
using UnityEngine;

public class CAAdmobNative : AdNetwork
{

    public const string TemplateId = "YOUR_ADMOB_TEMPLATE_ID";

    CustomNativeTemplateAd nativeAd;


    GameObject unityGameObject;
    string image1, image2;

    public CAAdmobNative()
    {
    }

    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent)
    {
        myProfiler = new CodeProfiler();
        CAAdmob.Instance.initialize(adIDs["appID"]);

        CAAdmob.Instance.setUserConsent(userConsent);
        isInitialized = true;

        yield return "success";
    }

    public override void configureNativeAd(GameObject unityGameObject, string image1, string image2)
    {
        this.unityGameObject = unityGameObject;
        this.image1 = image1;
        this.image2 = image2;
    }

    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
        
    }

    /// <summary>
    /// Each call builds a new AdLoader and sends a load request. The true return only means the
    /// request was sent, because the ad arrives later through HandleCustomNativeAdLoaded.
    /// </summary>
    public override bool showAd()
    {
        AdLoader adLoader = new AdLoader.Builder(adIDs["adUnitID"])
                .ForCustomNativeAd(TemplateId)
                .Build();

        adLoader.OnCustomNativeTemplateAdLoaded += HandleCustomNativeAdLoaded;
        adLoader.OnAdFailedToLoad += HandleNativeAdFailedToLoad;

        // Send the request to load the ad.
        adLoader.LoadAd(new AdRequest.Builder().Build());

        return true;
    }

    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        if (isAdLoaded == RequestState.Completed)
            return true;

        return false;
    }

    void HandleCustomNativeAdLoaded(object sender, CustomNativeEventArgs args)
    {
        nativeAd = args.nativeAd;

        isAdLoaded = RequestState.Completed;

        ConsoliAds.Instance.onAdLoadSuccess(AdNetworkName.ADMOBNATIVEAD, AdFormat.NATIVE);
    }

    void HandleNativeAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        CALogManager.Instance.Log(CALogManager.LogType.INFO, GetType().Name, "HandleNativeAdFailedToLoad", "Ad Loader fail event received with message: ", args.Message);

        isAdLoaded = RequestState.Failed;

        ConsoliAds.Instance.onAdLoadFailed(AdNetworkName.ADMOBNATIVEAD, AdFormat.NATIVE);
    }

    public void HandleNativeAdWillLogImpression()
    {
    }

    public void HandleNativeAdDidClick()
    {
    }

    public override void onGUIForNativeAd()
    {
        onUpdate();
    }

    /// <summary>
    /// Does nothing unless a loaded ad is waiting. The objects are looked up by the names given to
    /// configureNativeAd, and each one needs a Renderer component.
    /// </summary>
    void onUpdate()
    {
        if (isAdLoaded == RequestState.Completed)
        {
            Texture2D image1Texture = nativeAd.GetTexture2D("Image1");
            Texture2D image2Texture = nativeAd.GetTexture2D("Image2");

            GameObject imageObj1 = GameObject.Find(image1);
            GameObject imageObj2 = GameObject.Find(image2);

            imageObj1.GetComponent<Renderer>().material.mainTexture = image1Texture;
            imageObj2.GetComponent<Renderer>().material.mainTexture = image2Texture;
            
            // Resetting the state means the textures are applied once per loaded ad. After that,
            // isAdAvailable reports false until another load completes.
            isAdLoaded = RequestState.Failed;

        }
    }

}
