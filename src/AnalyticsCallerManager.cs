/*
 * Raises UnityEvents set in the inspector when this object is enabled or disabled. Awake writes
 * fixed Chinese captions into four Text objects found by path under this transform.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnalyticsCallerManager : MonoBehaviour
{
    public UnityEvent OnEnableStat;
    public UnityEvent OnDisableStat;

    private void OnEnable()
    {
        OnEnableStat.Invoke();

    }
    private void OnDisable()
    {
        OnDisableStat.Invoke();
    }
    private void Awake()
    {
        // Awake runs before the first OnEnable, so the captions are set before OnEnableStat fires.
        FindchildWithCondition.Instance.SetText(transform, "watchVideoUnlockLevelPanel/Image/Text", "观看视频解锁新关卡");
        FindchildWithCondition.Instance.SetText(transform, "watchVideoFreeCoins/Image/Text", "观看视频可获得250个金币");
        FindchildWithCondition.Instance.SetText(transform, "YouGotCoins/Image/Text (1)", "恭喜");
        FindchildWithCondition.Instance.SetText(transform, "YouGotCoins/Image/Text", "你成功获得250个金币");
    }
}
