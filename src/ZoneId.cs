/// <summary>
/// Ad slot ids the menu passes to AdsManager.
/// </summary>
public static class ZoneId
{
    public const int Pause = 5;
    public const int OfferPanel = 6;
}
