/*
 * Runs the level-select screen. It loads the saved coins and volume, opens level buttons up to the
 * completed count, decides which unlock buttons show, and loads the gameplay scene asynchronously
 * behind a loading bar. A rewarded video can unlock a level by two routes: CompleteReward through
 * the Android helper, or btnCall and UnlockNextLevel through ConsoliAds. Each route keeps
 * CompletedLevels in PlayerPrefs and Global.compLevels in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnvoirnmentSelection : MonoBehaviour
{
    /// <summary>
    /// Start turns 0 into 1, and Update copies the value into Global.Level every frame.
    /// </summary>
    public int LevelNum = 0;
    public Image lodingBar;
    public Sprite volOn;
    public Sprite volOff;
    public Button Volume;
    public AudioClip bgm;
    public AudioClip buttonClip;
    private AudioSource source;
    public GameObject loading, PlayBtn, unLockLevelButton, adNotAvailablePanel, UnlockAllGameButton, UnlockAllLevelButton, WatchVideoUnlockLevel;
    public Text[] Coins;
    public GameObject[] locks;
    /// <summary>
    /// Set through SetButton. A name of "level" routes a finished ConsoliAds video to
    /// CompleteReward instead of the shop.
    /// </summary>
    [HideInInspector]     
    public GameObject btnCall;
    public TweenPosition[] positionTweenObjects;

    public void CheckIfToActiveUnlockButton()
    {
        // Shown only on Android or iOS when the Standard rewarded video is ready. On mobile with no
        // ad ready, the button keeps its current state.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (AdsManager.Instance)
            {
                if (AdsManager.Instance.RewardedVideoAvaible(Invector.v3rdParty.RewardManger.RewardedTypes.Standard))
                {
                    unLockLevelButton.SetActive(true);
                }
            }
        }
        else
        {
            unLockLevelButton.SetActive(false);
        }

        // Nine or more completed levels hides both unlock-level buttons, overriding the platform
        // check above.
        if (PlayerPrefs.GetInt("CompletedLevels") >= 9)
        {
            unLockLevelButton.SetActive(false);
            UnlockAllLevelButton.SetActive(false);
        }

        if (PlayerPrefs.GetString("UnlockAll") == "Unlocked")
        {
            UnlockAllGameButton.SetActive(false);
        }
    }

    public void ShowRewardedVideoToUnLockLevel()
    {
        // The callback ignores msg and always grants the reward.
        MonoSingleton<CallAndroidHelper>.instance.CallAndroid("200", delegate(string msg)
        {
            CompleteReward();
        });
    }

    /// <summary>
    /// Adds one completed level, with no cap here. A stored 3 becomes 4, and UnLockLevels then
    /// makes locks 0 to 4 interactable.
    /// </summary>
    public void CompleteReward()
    {
        int compeletedLevelsNum = PlayerPrefs.GetInt("CompletedLevels");
        PlayerPrefs.SetInt("CompletedLevels", compeletedLevelsNum + 1);
        Global.compLevels = PlayerPrefs.GetInt("CompletedLevels");

        UnLockLevels();
        CheckIfToActiveUnlockButton();

        if (AdsAndRewardAnalyticsManager.Instance)
        {
            AdsAndRewardAnalyticsManager.Instance.rewardedVideoAdsStats.LevelUnlockAdEvent.OnAdCompleted.Invoke();
        }

        if (AdsManager.Instance)
        {
            AdsManager.Instance.PlayAchievementSound();
            AdsManager.Instance.LoadRewardedVideo(Invector.v3rdParty.RewardManger.RewardedTypes.Standard); // Loading the rewarded video again.
        }

        WatchVideoUnlockLevel.SetActive(false);
 
    }

    /// <summary>
    /// Lock i becomes clickable when i &lt;= compLevels, so compLevels 2 opens locks 0, 1 and 2.
    /// The lock object itself stays visible, and each lock needs a Button on itself or a parent.
    /// </summary>
    private void UnLockLevels()
    {
        CheckIfToActiveUnlockButton();

        for (int i = 0; i < locks.Length; i++)
        {
            if (i <= Global.compLevels)
            {
                locks[i].GetComponentInParent<Button>().interactable = true;
            }
        }
    }

    public void InAppAllLevels()
    {
        Global.compLevels = PlayerPrefs.GetInt("CompletedLevels");
        UnLockLevels();
        CheckIfToActiveUnlockButton();
    }


    public void DisableAdNotAvaiablePanel()
    {
        // The tweener is reset so the panel animates from the start the next time it opens.
        adNotAvailablePanel.SetActive(false);
        if(adNotAvailablePanel.GetComponentInChildren<UITweener>())
        {
            adNotAvailablePanel.GetComponentInChildren<UITweener>().ResetToBeginning();
        }
    }

    void Start()
    {
        // GetInt returns 0 for a missing key, so a first run without a Volume key also starts
        // muted.
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            Volume.GetComponent<Image>().sprite = volOff;
            Global.SoundOff();
        }

        // Without a saved Coin key, Global.Coin keeps whatever value it already has.
        if (PlayerPrefs.HasKey("Coin"))
        {
            Global.Coin = PlayerPrefs.GetInt("Coin");
        }

        for (int i = 0; i < positionTweenObjects.Length; i++)
        {
            positionTweenObjects[i].ResetToBeginning();
            positionTweenObjects[i].PlayForward();
        }

        if (LevelNum == 0)
            LevelNum = 1;
        // Time is set back to normal speed here, undoing a pause such as BuyPanel.StopTime.
        Time.timeScale = 1;
        UnLockLevels();
        UpdateCoin();
        source = GetComponent<AudioSource>();
        source.clip = bgm;
        source.Play();

        // These run after UnLockLevels, so both buttons start hidden whatever
        // CheckIfToActiveUnlockButton decided.
        UnlockAllLevelButton.SetActive(false);
        UnlockAllGameButton.SetActive(false);
    }

    public void UpdateCoin()
    {
        for (int i = 0; i < Coins.Length; i++)
        {
            Coins[i].text = Global.Coin.ToString();
        }
    }

    public void Back()
    {
        Fade.OnFadedIn += LoadMainMenu;
        Fade.Do.FadeIn(7.5f);
    }

    public void LoadMainMenu()
    {
        // Removing itself before loading means the handler fires only for this one fade.
        Fade.OnFadedIn -= LoadMainMenu;
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Always loads GamePlay13, and the chosen level travels only through Global.Level. The short
    /// wait lets the loading panel appear before loading starts.
    /// </summary>
    IEnumerator LoadScene()
    {
        loading.SetActive(true);
        yield return new WaitForSeconds(0.1f);

        AsyncOperation async = SceneManager.LoadSceneAsync("GamePlay13");

        while (!async.isDone)
        {
            lodingBar.fillAmount = async.progress;
            yield return null;
        }
    }

    public void WatchVideoToUnlockLevel()
    {
        // With no ad ready at index 0, nothing happens.
        if(ConsoliAds.Instance.IsRewardedVideoAvailable(0))
        {
            ConsoliAds.Instance.ShowRewardedVideo(0);
            // Subscribes once, after showing the ad. UnlockNextLevel removes itself when it runs.
            // When the level button asked, VideoCompleteFunction already unlocks for this ad.
            ConsoliAds.onRewardedVideoAdCompletedEvent -= UnlockNextLevel;
            if (btnCall == null || btnCall.name != "level")
                ConsoliAds.onRewardedVideoAdCompletedEvent += UnlockNextLevel;
        }
    }

    /// <summary>
    /// Opens levels only while compLevels is under 4. Example: compLevels 1 becomes 2 and is saved,
    /// and locks 0 and 1 are hidden and made clickable.
    /// </summary>
    public void UnlockNextLevel()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= UnlockNextLevel;

        if(Global.compLevels < 4)
        {
            Global.compLevels += 1;

            PlayerPrefs.SetInt("CompletedLevels", Global.compLevels);

            for (int i = 0; i < locks.Length; i++)
            {
                if (i <= Global.compLevels - 1)
                {
                    locks[i].SetActive(false);
                    locks[i].GetComponentInParent<Button>().interactable = true;
                }
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape goes back to the main menu unless the loading panel is up.
            if (!loading.activeSelf)
            {
                SceneManager.LoadScene("MainMenu");
            }
        }

        Global.Level = LevelNum;
    }

    public void playSound()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClip);
    }

    public void Play()
    {
        source.Stop();
        StartCoroutine("LoadScene");
    }

    public void Level(int levelnum)
    {
        LevelNum = levelnum;
        Global.Level = LevelNum;
        Play();
    }

    /// <summary>
    /// The icon and the Global call are picked from the stored Volume before Global.VolumeONOFF
    /// runs.
    /// </summary>
    public void VolumeOffOn()
    {
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            Volume.GetComponent<Image>().sprite = volOn;
            Global.SoundOn();
        }
        else
        {
            Volume.GetComponent<Image>().sprite = volOff;
            Global.SoundOff();
        }

        Global.VolumeONOFF();
    }

    public void VideoCompleteFunction()
    {
        // btnCall must be set first. "level" goes to CompleteReward on the object found by the
        // name EnvoirnmentSelection, and any other name goes to CompleteReward on the object named
        // Shop.
        if (btnCall.name == "level")
        {
            GameObject.Find("EnvoirnmentSelection").GetComponent<EnvoirnmentSelection>().CompleteReward();
        }
        else
        {
            GameObject.Find("Shop").GetComponent<Shop>().CompleteReward();
        }
    }

    private void OnEnable()
    {
        // Subscribes only if ConsoliAds.Instance exists at enable time, and OnDisable unsubscribes
        // under the same check.
        if(ConsoliAds.Instance)
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent += VideoCompleteFunction;
        }
    }

    private void OnDisable()
    {
        if(ConsoliAds.Instance)
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent -= VideoCompleteFunction;
        }

    }

    private void OnDestroy()
    {
        // An unlock video closed early leaves UnlockNextLevel waiting; it goes with this screen.
        ConsoliAds.onRewardedVideoAdCompletedEvent -= UnlockNextLevel;
    }



    public void SetButton(GameObject btn)
    {
        btnCall = btn;
    }
}
