/*
 * Holds game-wide state in static fields that persist across scenes, and offers static helpers
 * that any script can call. Awake loads the completed-level count and Start loads the coin total
 * from PlayerPrefs, writing 0 under each key when it is absent. Both also raise Level from 0 to 1.
 * The helpers broadcast a shop check, toggle the stored volume flag, mute or unmute audio sources,
 * and keep a counter of UI presses.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.UI;

#pragma warning disable

public class Global : MonoBehaviour
{
    public static int GP_MM = 0;
    public static int compLevels = 0;
    public static int Level = 0;
    public static int GPE = 0;
    public static int UIClicked = 0;
    public static bool soundOn = true;
    public static int QIndex = 0;
    public static int RIndex = 0;
    public static int Coin = 0;
    public static bool cutScenePlayed;
    public static bool adsRemoved;
    public static int rewardType = 0;
    public static bool rewardedVideo = false;
    public static bool timeUp = false;
    public static bool revived = false;

    public static bool hasDoubleTimeReward;
    public static bool hasDoubleAbilityReward;
    public static bool hasRemoveAds;
    public static bool hasPremium;
    public static bool hasPurchasedAll;

    public static bool cut = false;

    void Awake()
    {
        if (PlayerPrefs.HasKey("CompletedLevels"))
        {
            compLevels = PlayerPrefs.GetInt("CompletedLevels");
        }
        else
        {
            compLevels = 0;
            PlayerPrefs.SetInt("CompletedLevels", compLevels);
        }

        GPE = 0;

        // The static field outlives this object, so the level is only reset when it has never been
        // set.
        if (Global.Level == 0)
        {
            Global.Level = 1;
        }
    }

    void Start()
    {
        if (PlayerPrefs.HasKey("Coin"))
        {
            Coin = PlayerPrefs.GetInt("Coin");
        }
        else
        {
            Coin = 0;
            PlayerPrefs.SetInt("Coin", 0);
        }

        if (Global.Level == 0)
        {
            Global.Level = 1;
        }
    }

    public static void BroadcastCheckShop()
    {
        // FindObjectsOfType returns only active objects. BroadcastMessage reaches each object and
        // its children, so a nested object receives CheckShop once for itself and once for each
        // ancestor.
        GameObject[] currentObjects = (GameObject[])FindObjectsOfType(typeof(GameObject));
        foreach (GameObject go in currentObjects)
            if (go)
            {
                go.gameObject.BroadcastMessage("CheckShop", SendMessageOptions.DontRequireReceiver);
            }
    }

    public static void VolumeONOFF()
    {
        // GetInt returns 0 for a missing key, so the first call stores 1. This only flips the
        // stored flag and does not mute any source.
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            PlayerPrefs.SetInt("Volume", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Volume", 0);
        }
    }

    public static void SoundOn()
    {
        // Only sources on active objects that exist at this moment are changed; ones that are
        // created or enabled later keep their own mute state.
        AudioSource[] go = FindObjectsOfType<AudioSource>();

        for (int i = 0; i < go.Length; i++) { go[i].mute = false; }
    }

    public static void SoundOff()
    {
        AudioSource[] go = FindObjectsOfType<AudioSource>();

        for (int i = 0; i < go.Length; i++) { go[i].mute = true; }
    }


    public void UIClick()
    {
        UIClicked++;
    }

    public void UIRelease()
    {
        UIClicked--;
        // The counter is clamped at zero: one click followed by two releases leaves 0, not -1.
        if (UIClicked < 0)
        {
            UIClicked = 0;
        }
    }
}
