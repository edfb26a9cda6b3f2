/*
 * Shows a native ad on this UI object through ConsoliAds. Start subscribes to the
 * initialization-success event and then initializes the SDK. The handler configures ad slot 0 with
 * this GameObject, shows it, and sets a flag so that Update calls the native-ad GUI hook for slot
 * 0 on every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class AdmobNativeAd : MonoBehaviour
{

    private bool isInitialized;

    #region Unity Events

    private void Awake()
    {
        Log("Native ad ready to load.");
    }

    private void Start()
    {
        SetupEvents();
        // Subscribing first lets the handler catch a success event raised during this call.
        ConsoliAds.Instance.initialize(true);
    }

    void SetupEvents()
    {

        ConsoliAds.onConsoliAdsInitializationSuccess += onConsoliAdsInitialization;

    }


    // Update is called once per frame
    private void Update()
    {
        if (isInitialized)
            ConsoliAds.Instance.onGUIForNativeAd(0);

    }



    private void OnDestroy()
    {
        Debug.Log("NativeAdTest was destroyed!");
        // The event is static, so without this the destroyed component would still be called.
        ConsoliAds.onConsoliAdsInitializationSuccess -= onConsoliAdsInitialization;

    }



    #endregion

    /// <summary>
    /// Logs a message.
    /// </summary>
    void Log(string s)
    {
        Debug.Log(s);

    }


    void onConsoliAdsInitialization()
    {
        Debug.Log("Sample: onConsoliAdsInitialization called ");

        ConsoliAds.Instance.ConfigureAdmobNativeAd(0, this.gameObject, "Billboard1", "Billboard2");
        showAd();
        isInitialized = true;

    }


    public void showAd()
    {
        Debug.Log("showAd called ");

        ConsoliAds.Instance.ShowNativeAd(0);



    }




}
