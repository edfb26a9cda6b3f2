/*
 * Keeps a pickable item's unlock state in PlayerPrefs under the GameObject's name, and unlocks the
 * item on Start if that key or "UnlockAll" exists.
 */
using UnityEngine;

public class LcokedPickable : MonoBehaviour
{
    public bool Unlocked;
    public int Price;
    public int numVideos;
    public string PurchasedName;
    public Sprite image;

    // Start is called before the first frame update
    void Start()
    {
        MakeUnlock();
    }

    public void MakeUnlock()
    {
        // HasKey only checks that the key exists, so any stored value unlocks the item.
        if(PlayerPrefs.HasKey(name) || PlayerPrefs.HasKey("UnlockAll"))
        {
            UnLock();
        }
    }

    public void UnLock()
    {
        tag = "Pickable";
        PlayerPrefs.SetString(name, "Unlocked");
        Unlocked = true;
        // The rename comes after the save, so the unlock key keeps the old name, and
        // SaveVideoCount then uses PurchasedName.
        name = PurchasedName;
    }

    public void SaveVideoCount()
    {
        PlayerPrefs.SetInt(name + "VideoCount", numVideos);
    }
}
