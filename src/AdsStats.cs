/// <summary>
/// The interstitial placements whose completions are reported.
/// </summary>
[System.Serializable]
public class AdsStats
{
    public AdEvent MainMenuAdEvent;
    public AdEvent ExitAdEvent;
    public AdEvent LevelSelectionAdEvent;
    public AdEvent LevelCompleteAdEvent;
    public AdEvent LevelFailedAdEvent;
    public AdEvent PauseRestartAdEvent;
}
