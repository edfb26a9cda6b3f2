/*
 * Offers to unlock the item in cur either for coins or by watching rewarded videos. OnEnable fills
 * the texts and icon from cur, so cur must be set before the panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyPanel : MonoBehaviour
{
    public Text coin;
    public Text videoTxt;
    public Image icon;
    public LcokedPickable cur;

    void OnEnable()
    {
        coin.text = cur.Price.ToString();
        videoTxt.text = cur.numVideos.ToString();
        icon.sprite = cur.image;
    }

    public void StopTime()
    {
        Time.timeScale = 0f;
    }

    public void ResumeTime()
    {
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Runs once per finished video. The remaining count drops by one and is saved, and reaching 0
    /// unlocks the item and closes the panel. It then removes itself from the ConsoliAds event
    /// before asking for the next video.
    /// </summary>
    public void Watched()
    {
        cur.numVideos -= 1;
        cur.SaveVideoCount();
        videoTxt.text = cur.numVideos.ToString();

        if (cur.numVideos < 1)
        {
            cur.UnLock();
            gameObject.SetActive(false);
        }

        if( AdsAndRewardAnalyticsManager.Instance )
        {
            AdsAndRewardAnalyticsManager.Instance.rewardedVideoAdsStats.UnlockItemAdEvent.OnAdCompleted.Invoke();
        }

        if(ConsoliAds.Instance)
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent -= Watched;
        }

        if (AdsManager.Instance)
        {
            AdsManager.Instance.PlayAchievementSound();
            AdsManager.Instance.LoadRewardedVideo(Invector.v3rdParty.RewardManger.RewardedTypes.Standard); // Loading rewarded video again
        }
    }

    /// <summary>
    /// Without enough coins nothing is spent and the shop opens instead.
    /// </summary>
    public void Buy()
    {
        if (Global.Coin >= cur.Price)
        {
            Global.Coin -= cur.Price;
            Manager.manager.UpdateCoin();
            cur.UnLock();
            gameObject.SetActive(false);
        }
        else
        {
            Manager.manager.Shop();
        }
    }
}
