// Stand-in for the Heyzap SDK: an ad service, not rebuilt; it keeps what it was told.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static bool? gdprConsent;
        public static string publisherId;
        public static bool started, debugLogsHidden;

        static HeyzapAds() => Host.OnReset += () => { gdprConsent = null; publisherId = null; started = debugLogsHidden = false; };

        public static void SetGdprConsent(bool consent) => gdprConsent = consent;
        public static void Start(string publisherId, int options) { HeyzapAds.publisherId = publisherId; started = true; }
        public static void HideDebugLogs() => debugLogsHidden = true;
    }
}
