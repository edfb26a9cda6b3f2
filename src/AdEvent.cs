using UnityEngine.Events;

/// <summary>
/// One ad placement's analytics events: raised when its ad is shown and when it completes.
/// </summary>
[System.Serializable]
public class AdEvent
{
    public UnityEvent OnAdShown;
    public UnityEvent OnAdCompleted;
}
