// Stand-in for the AdColony SDK: an ad service, not rebuilt. Configure reports its zones on the next
// frame; a request for a configured zone loads on the next frame (any other zone fails); showing an
// ad opens it, grants its reward and closes it. Called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationPortrait, AdColonyOrientationLandscape, AdColonyOrientationAll }

    public class UserMetadata { public int Age; }

    public class AppOptions
    {
        public bool GdprRequired;
        public string GdprConsentString;
        public UserMetadata Metadata;
        public AdOrientationType AdOrientation;
    }

    public class AdOptions { public bool ShowPrePopup, ShowPostPopup; }

    public class Zone { public string Identifier; }

    public class InterstitialAd { public string ZoneId; }

    public static class Ads
    {
        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial, OnOpened, OnClosed, OnExpiring, OnClicked;
        public static event Action<string> OnRequestInterstitialFailedWithZone;
        public static event Action<string, bool, string, int> OnRewardGranted;
        static readonly List<string> zones = new List<string>();
        public static string AppId { get; private set; }
        public static AppOptions Options { get; private set; }

        static Ads() => Host.OnReset += () =>
        {
            OnConfigurationCompleted = null; OnRequestInterstitial = OnOpened = OnClosed = OnExpiring = OnClicked = null;
            OnRequestInterstitialFailedWithZone = null; OnRewardGranted = null;
            zones.Clear(); AppId = null; Options = null;
        };

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            AppId = appId;
            Options = appOptions;
            zones.AddRange(zoneIds.Where(z => !string.IsNullOrEmpty(z)));
            Host.Later(() => OnConfigurationCompleted?.Invoke(zones.Select(z => new Zone { Identifier = z }).ToList()));
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions) => Host.Later(() =>
        {
            if (zones.Contains(zoneId)) OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
            else OnRequestInterstitialFailedWithZone?.Invoke(zoneId);
        });

        public static void ShowAd(InterstitialAd ad)
        {
            OnOpened?.Invoke(ad);
            // Every shown ad grants a reward here, with an empty reward name and an amount of 1.
            // The real AdColony SDK grants a reward only for rewarded zones.
            OnRewardGranted?.Invoke(ad.ZoneId, true, "", 1);
            OnClosed?.Invoke(ad);
        }
    }
}
