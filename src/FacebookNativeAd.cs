/*
 * Reveals a native ad's UI once an ad has loaded. While the component is enabled, it listens to
 * ConsoliAds' native-ad loaded event. When that event fires, it shows the call-to-action button
 * and sponsored labels and makes the background image fully opaque. On disable it stops listening
 * and asks ConsoliAds to destroy native ad 0.
 */
using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class FacebookNativeAd : MonoBehaviour
{
    private bool isInitialized;
   
    [Header("Text:")]
    public Text advertiserName;
    public Text socialContext;
    public Text body;
    public Text sponsored;
    public Text sponsored1;
    public Text status;

    [Header("Images:")]
    public GameObject mediaView;
    public GameObject iconImage;
    public GameObject bg;
    [Header("Buttons:")]
    public Button callToActionButton;

    [Header("Ad Choices:")]
    [SerializeField]
    private AdChoices adChoices;
    Image panel;

    void OnEnable()
    {

        Debug.Log("******OnEnable Called*******");

        // The initialization hook runs only when the RemoveAds key is 0, which is also its value
        // when unset. The event subscription below happens either way.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            onConsoliAdsInitialization();
        }

        ConsoliAds.onNativeAdLoadedEvent += AfterAdsAction;

    }
    void OnDisable()
    {

        // Removing the handler here pairs with OnEnable, so repeated enable and disable cycles
        // don't stack handlers.
        ConsoliAds.onNativeAdLoadedEvent -= AfterAdsAction;
        ConsoliAds.Instance.onDestroyForNativeAd(0);


    }

    private void OnDestroy()
    {
        Debug.Log("NativeAdTest was destroyed!");
    }

    private void Log(string s)
    {
        Debug.Log(s);
    }
    void onConsoliAdsInitialization()
    {
    }
    public void showAd()
    {
        Debug.Log("showAd called ");
    }

    void AfterAdsAction(AdNetworkName type){
        callToActionButton.gameObject.SetActive(true);
        sponsored.gameObject.SetActive(true);
        sponsored1.gameObject.SetActive(true);
        // Only alpha changes and RGB is kept; for example, a color of (1,1,1,0) becomes (1,1,1,1).
        panel = bg.GetComponent<Image>();
        Color color = panel.color;
        color.a = 1f;
        panel.color = color;
    }
}
