/*
 * Opens the main menu and then the level selection. It checks which level buttons are interactable
 * from CompletedLevels, and the coin label. It also checks the video rewards that add a level or
 * coins on Android, and the cap of four completed levels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectionTests : GameTest
{
    static void OpenSelection()
    {
        OpenMenu();
        Click("Canvas/Play");
        Host.Run(1);
    }

    /// <summary>
    /// A level counts as open when its button is interactable.
    /// </summary>
    static bool Open(int level) => At("Canvas/Levels/Level" + level).GetComponent<Button>().interactable;

    [Fact]
    public void Levels_open_up_to_one_past_the_completed_ones_with_the_coins_shown()
    {
        PlayerPrefs.SetInt("CompletedLevels", 2);
        PlayerPrefs.SetInt("Coin", 500);
        OpenSelection();

        // Two completed levels open levels 1 to 3.
        Assert.True(Open(1) && Open(2) && Open(3));
        Assert.False(Open(4));
        Assert.Equal("500", TextAt("Canvas/Coins"));
        // Off Android the unlock-by-video button stays hidden.
        Assert.False(At("Canvas/UnlockLevel"));

        Click("Canvas/Back");
        Host.Run(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void On_Android_a_confirmed_video_unlocks_one_more_level()
    {
        Host.Platform = RuntimePlatform.Android;
        OpenSelection();
        Click("Canvas/UnlockLevel");
        Click("Canvas/Popups/watchVideoUnlockLevelPanel/level");
        Assert.Equal(0, PlayerPrefs.GetInt("CompletedLevels"));

        // Confirming alone adds nothing. The Android reply message 200 then adds one completed
        // level, opens level 2 and closes the popup.
        At("CallAndroidHelper").SendMessage("JavaMessage", "200");
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedLevels"));
        Assert.True(Open(2));
        Assert.False(At("Canvas/Popups/watchVideoUnlockLevelPanel"));
    }

    [Fact]
    public void A_watched_video_rewards_the_shop_or_the_level_by_the_button_that_asked()
    {
        Host.Platform = RuntimePlatform.Android;
        OpenSelection();
        Click("Canvas/FreeCoins");
        Click("Canvas/Popups/watchVideoFreeCoins/shop");
        Host.Step();
        // The free-coins video gives 250 coins and no level.
        Assert.Equal(250, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("250", TextAt("Canvas/Coins"));
        Assert.Equal(0, PlayerPrefs.GetInt("CompletedLevels"));

        Click("Canvas/UnlockLevel");
        Click("Canvas/Popups/watchVideoUnlockLevelPanel/level");
        // After the level button asked, the ad's completion adds a level and no coins.
        ConsoliAds.Instance.onRewardedVideoAdCompleted(AdNetworkName.ADMOBREWARDEDVIDEO);
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedLevels"));
        Assert.Equal(250, PlayerPrefs.GetInt("Coin"));

        // The level button's video shown through the unlock-level path counts once.
        Find<EnvoirnmentSelection>().WatchVideoToUnlockLevel();
        Host.Step();
        Assert.Equal(2, PlayerPrefs.GetInt("CompletedLevels"));
    }

    [Fact]
    public void Unlocking_the_next_level_by_video_stops_at_four_completed_levels()
    {
        PlayerPrefs.SetInt("CompletedLevels", 3);
        OpenSelection();
        var selection = Find<EnvoirnmentSelection>();

        // Trace: 3 completed becomes 4, hiding lock 3 for level 4; a second call stays at 4, and
        // lock 4 for level 5 stays shown.
        selection.UnlockNextLevel();
        Assert.Equal(4, PlayerPrefs.GetInt("CompletedLevels"));
        Assert.False(selection.locks[3].activeSelf);
        Assert.True(Open(4));

        selection.UnlockNextLevel();
        Assert.Equal(4, PlayerPrefs.GetInt("CompletedLevels"));
        Assert.True(selection.locks[4].activeSelf);
        Assert.False(Open(5));
    }
}
