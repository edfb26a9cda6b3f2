/*
 * Checks the gameplay panels that pause play (pause, objective and note) and those that pay out
 * (the shop video and the level-end rewards). Pausing is observed through Time.timeScale and the
 * gameplay music.
 */
using UnityEngine;
using Xunit;

/// <summary>The in-level panels and rewards.</summary>
public class PanelTests : GameTest
{
    [Fact]
    public void Pause_freezes_time_and_sound_and_resume_brings_them_back()
    {
        OpenLevel(1);
        AudioSource music = Manager.manager.GamePlayMusic;
        Click("Canvas/GamePlay/Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(At("Canvas/PausePanel"));
        Assert.False(music.isPlaying);

        Click("Canvas/PausePanel/Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(At("Canvas/PausePanel"));
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void Objective_and_note_panels_pause_until_closed()
    {
        OpenLevel(1);
        Click("Canvas/GamePlay/Objective");
        Assert.Equal(0f, Time.timeScale);
        Click("Canvas/ObjectivePanel/OK");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(At("Canvas/ObjectivePanel"));

        // The note panel is opened by hand with time already stopped, to show that its OK restores
        // time scale 1 whatever opened it.
        Manager.manager.NotePanel.SetActive(true);
        Time.timeScale = 0;
        Click("Canvas/NotePanel/OK");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void The_shop_panel_toggles_and_its_video_gives_250_coins()
    {
        Host.Platform = RuntimePlatform.Android;
        OpenLevel(1);
        Click("Canvas/GamePlay/Shop");
        Assert.True(At("Canvas/ShopPanel"));

        Click("Canvas/ShopPanel/WatchVideo");
        // The Android video reward arrives a frame after the click, then adds 250 coins and
        // updates the coin label.
        Host.Step();
        Assert.Equal(250, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("250", TextAt("Canvas/GamePlay/Coins"));

        Click("Canvas/ShopPanel/Close");
        Assert.False(At("Canvas/ShopPanel"));
    }

    [Fact]
    public void Off_mobile_the_level_end_booster_and_double_coins_are_granted_at_once()
    {
        StartLevel(2);
        CutHair(15);
        FinishLevel();

        // Off mobile the double ability booster is granted at once.
        Click("Canvas/LevelEndPanel/Panel/GetDoubleAbility");
        Assert.True(Global.hasDoubleAbilityReward);

        // The label's coins are added once more, and the label doubles.
        Click("Canvas/LevelEndPanel/Panel/WatchVideo");
        // 250 coins from finishing plus 250 again gives 500.
        Assert.Equal(500, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("500", Manager.manager.CoinCount.text);
        Assert.True(Manager.manager.YouGotPanel.activeSelf);
    }
}
