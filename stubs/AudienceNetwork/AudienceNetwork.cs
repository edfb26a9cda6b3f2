// Stand-in for Facebook's Audience Network SDK: an ad service, not rebuilt. An ad loads on the next
// frame (an empty placement id fails with an error); showing a loaded ad logs its impression and then
// closes it. A native ad fills its texts from its placement. Called members only.
using System;
using UnityEngine;

// Nobody clicks an ad here, so the click events are never raised.
#pragma warning disable CS0067
namespace AudienceNetwork
{
    public enum AdSize { BANNER_HEIGHT_50, BANNER_HEIGHT_90, RECTANGLE_HEIGHT_250 }
    public enum AdPosition { CUSTOM, TOP, BOTTOM }

    public class AdChoices : MonoBehaviour { }

    /// <summary>What every format shares: a placement, the object it reports to, load and dispose.</summary>
    public abstract class FacebookAd : IDisposable
    {
        public string PlacementId { get; }
        protected bool loaded, disposed;
        protected FacebookAd(string placementId) { PlacementId = placementId; }

        protected void Load(Action didLoad, Action<string> didFail) => Host.Later(() =>
        {
            if (disposed) return;
            if (string.IsNullOrEmpty(PlacementId)) didFail?.Invoke("Invalid placement id");
            else { loaded = true; didLoad?.Invoke(); }
        });
        public void Register(GameObject gameObject) { }
        public void Dispose() { disposed = true; loaded = false; }

        /// <summary>Shows a loaded full-screen ad: its impression, then its close.</summary>
        protected bool Present(Action impression, Action close)
        {
            if (!loaded) return false;
            loaded = false;
            impression?.Invoke();
            close?.Invoke();
            return true;
        }
    }

    public class AdView : FacebookAd
    {
        public AdSize Size { get; }
        public AdPosition? ShownAt { get; private set; }
        public event Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
        public event Action<string> AdViewDidFailWithError;
        public AdView(string placementId, AdSize size) : base(placementId) { Size = size; }
        public void LoadAd() => Load(() => AdViewDidLoad?.Invoke(), e => AdViewDidFailWithError?.Invoke(e));
        public bool Show(AdPosition position)
        {
            if (!loaded) return false;
            ShownAt = position;
            AdViewWillLogImpression?.Invoke();
            return true;
        }
    }

    public class InterstitialAd : FacebookAd
    {
        public event Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick, InterstitialAdDidClose;
        public event Action<string> InterstitialAdDidFailWithError;
        public InterstitialAd(string placementId) : base(placementId) { }
        public void LoadAd() => Load(() => InterstitialAdDidLoad?.Invoke(), e => InterstitialAdDidFailWithError?.Invoke(e));
        public bool Show() => Present(InterstitialAdWillLogImpression, InterstitialAdDidClose);
    }

    public class RewardedVideoAd : FacebookAd
    {
        public event Action RewardedVideoAdDidLoad, RewardedVideoAdWillLogImpression, RewardedVideoAdDidClick, RewardedVideoAdDidClose;
        public event Action<string> RewardedVideoAdDidFailWithError;
        public RewardedVideoAd(string placementId) : base(placementId) { }
        public void LoadAd() => Load(() => RewardedVideoAdDidLoad?.Invoke(), e => RewardedVideoAdDidFailWithError?.Invoke(e));
        public bool Show() => Present(RewardedVideoAdWillLogImpression, RewardedVideoAdDidClose);
    }

    public class NativeAd : FacebookAd
    {
        public event Action NativeAdDidLoad, NativeAdWillLogImpression, NativeAdDidClick;
        public event Action<string> NativeAdDidFailWithError;
        public string AdvertiserName { get; private set; }
        public string SocialContext { get; private set; }
        public string Body { get; private set; }
        public string SponsoredTranslation { get; private set; }
        public string CallToAction { get; private set; }

        public NativeAd(string placementId) : base(placementId) { }
        public void RegisterGameObject(GameObject gameObject) { }
        public void LoadAd() => Load(() =>
        {
            AdvertiserName = "Advertiser of " + PlacementId;
            SocialContext = "Social context";
            Body = "Ad body";
            SponsoredTranslation = "Sponsored";
            CallToAction = "Learn more";
            NativeAdDidLoad?.Invoke();
        }, e => NativeAdDidFailWithError?.Invoke(e));
        /// <summary>The ad's views are on screen, which logs its impression.</summary>
        public void RegisterGameObjectsForInteraction(RectTransform mediaView, RectTransform callToAction, RectTransform icon, Camera camera) =>
            NativeAdWillLogImpression?.Invoke();

        public static implicit operator bool(NativeAd ad) => ad != null && !ad.disposed;
    }
}
