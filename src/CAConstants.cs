/// <summary>
/// Shared constants: version strings, the RemoveAds preference key, request outcome strings, a load
/// threshold, and the key names that adapters use to look up IDs in their adIDs map.
/// </summary>
public static class CAConstants
{
    public const string ConsoliAdsVersion = "3.3.21";

    public const string sdkVersionID = "91";

    public const string RemoveAdsPref = "RemoveAds";

    public const string REQUEST_LOADED = "loaded";
    public const string REQUEST_FAILED = "failed";
    public static string networkErrorMsg = "Sorry! There was a Network Error";

    public const float LOAD_THRESHOLD = 5.0f;

    public const string ADAPP_KEY = "appKey";

    public const string ADAPP_ID = "appID";

    public const string ADUNIT_ID = "adUnitID";

    public const string EXTRA_ID_1 = "extraID_1";
}
