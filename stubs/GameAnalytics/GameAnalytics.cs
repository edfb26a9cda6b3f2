// Stand-in for the GameAnalytics SDK: an analytics service, not rebuilt; a design event is logged.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => Debug.Log("GameAnalytics design event: " + eventName);
    }
}
