/*
 * Sends a named event to AdsManager.ShowStat, or drops it when no instance exists.
 */
using UnityEngine;

public class mAnalyticsManager : MonoBehaviour
{
    public void FireGameDesignEvent(string eventName)
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowStat(eventName);
        }
    }
}
