using UnityEngine;



#if UNITY_EDITOR
using UnityEditor;
#endif

using Heyzap;

public class CAHeyzapAdManager
{
    private static CAHeyzapAdManager _instance = null;
    private bool isInitialized = false;

    public static CAHeyzapAdManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CAHeyzapAdManager();
            }
            return _instance;
        }
    }

    public void initialize(string appkey, bool userConsent)
    {
        if (!isInitialized)
        {
            HeyzapAds.SetGdprConsent(userConsent);
            HeyzapAds.Start(appkey, 1);
            HeyzapAds.HideDebugLogs();
            isInitialized = true;
        }
    }

}
