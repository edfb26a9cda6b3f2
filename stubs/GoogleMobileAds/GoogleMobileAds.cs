// Stand-in for the Google Mobile Ads SDK (AdMob): an ad service, not rebuilt. A requested ad loads on
// the next frame (an ad unit id that is empty fails to load; a destroyed ad does neither); showing a
// loaded ad raises opening then closed, with started and rewarded between them for rewarded video.
// Called members only.
using System;
using System.Collections.Generic;
using UnityEngine;

// Nobody clicks an ad here, so the click events are never raised.
#pragma warning disable CS0067
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static string appId;
        public static void Initialize(string appId) => MobileAds.appId = appId;
    }

    public class AdRequest
    {
        public readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            /// <summary>
            /// The tag argument is ignored and nothing is stored in the request, whereas the real
            /// builder records the child-directed setting on the request it builds.
            /// </summary>
            public Builder TagForChildDirectedTreatment(bool tag) => this;
            public Builder AddExtra(string key, string value) { request.extras[key] = value; return this; }
            public AdRequest Build() => request;
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// This stub's Reward carries no data, unlike the SDK's Reward, which has a Type and an Amount.
    /// </summary>
    public class Reward : EventArgs { }

    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    public class AdSize
    {
        AdSize() { }
        /// <summary>
        /// These sizes are bare instances with no width or height, unlike the SDK's AdSize.
        /// </summary>
        public static readonly AdSize Banner = new AdSize();
        public static readonly AdSize MediumRectangle = new AdSize();
        public static readonly AdSize IABBanner = new AdSize();
        public static readonly AdSize Leaderboard = new AdSize();
        public static readonly AdSize SmartBanner = new AdSize();
    }

    /// <summary>What every format shares: load on the next frame, then show once.</summary>
    public abstract class MobileAd
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        protected bool loaded, destroyed;
        public string AdUnitId { get; protected set; }

        protected void Load(string adUnitId)
        {
            AdUnitId = adUnitId;
            Host.Later(() =>
            {
                if (destroyed) return;
                if (string.IsNullOrEmpty(adUnitId)) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Invalid ad unit id" });
                else { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
            });
        }
        protected void Open() => OnAdOpening?.Invoke(this, EventArgs.Empty);
        protected void Close() => OnAdClosed?.Invoke(this, EventArgs.Empty);
        public bool IsLoaded() => loaded;
    }

    public class InterstitialAd : MobileAd
    {
        public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => Load(AdUnitId);
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Open();
            Close();
        }
        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class BannerView : MobileAd
    {
        public AdSize Size { get; }
        public AdPosition Position { get; }
        public bool Visible { get; private set; }
        public BannerView(string adUnitId, AdSize size, AdPosition position) { AdUnitId = adUnitId; Size = size; Position = position; }
        public void LoadAd(AdRequest request) { Load(AdUnitId); Visible = true; }
        public void Show() => Visible = true;
        public void Destroy() { Visible = false; destroyed = true; loaded = false; }
    }

    public class RewardBasedVideoAd : MobileAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        static RewardBasedVideoAd() => Host.OnReset += () => Instance = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load(adUnitId);
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Open();
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            Close();
        }
    }

    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeTemplateAd nativeAd { get; set; }
    }

    public class CustomNativeTemplateAd
    {
        public string TemplateId { get; }
        public CustomNativeTemplateAd(string templateId) { TemplateId = templateId; }
        /// <summary>A blank placeholder image for the named asset.</summary>
        public Texture2D GetTexture2D(string key) => new Texture2D(1, 1) { name = key };
    }

    public class AdLoader
    {
        public event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        readonly string adUnitId, templateId;
        AdLoader(string adUnitId, string templateId) { this.adUnitId = adUnitId; this.templateId = templateId; }

        public class Builder
        {
            readonly string adUnitId;
            string templateId;
            public Builder(string adUnitId) { this.adUnitId = adUnitId; }
            public Builder ForCustomNativeAd(string templateId) { this.templateId = templateId; return this; }
            public AdLoader Build() => new AdLoader(adUnitId, templateId);
        }

        public void LoadAd(AdRequest request) => Host.Later(() =>
        {
            if (string.IsNullOrEmpty(adUnitId)) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Invalid ad unit id" });
            else OnCustomNativeTemplateAdLoaded?.Invoke(this, new CustomNativeEventArgs { nativeAd = new CustomNativeTemplateAd(templateId) });
        });
    }
}
