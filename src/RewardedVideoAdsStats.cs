/// <summary>
/// The rewarded-video placements whose shows and completions are reported.
/// </summary>
[System.Serializable]
public class RewardedVideoAdsStats
{
    public AdEvent LevelFailedTimeUpAdEvent;
    public AdEvent LevelCompleteGetBoosterAdEvent;
    public AdEvent ExitOfferAdEvent;
    public AdEvent UnlockItemAdEvent;
    public AdEvent LevelUnlockAdEvent;
}
