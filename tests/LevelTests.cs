/*
 * Drives the gameplay scene through a level's life: opening at a given level, the task card and
 * cutscene that hold play, finishing with high or low accuracy, and the buttons on the level-end
 * panel. Finishing a level writes the UI, Time.timeScale and the PlayerPrefs keys CompletedLevels
 * and Coin together, so each test checks them side by side.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Level start, level end and the in-level panels, through the gameplay scene.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Read through Manager.manager on every access rather than cached, so it follows the new
    /// Manager after a scene reload such as Next level or Restart.
    /// </summary>
    static LevelManager Level => Manager.manager.levelManager;

    [Fact]
    public void A_level_starts_from_Global_Level_with_timer_hint_task_card_and_cutscene()
    {
        // Level 3 is expected to enable levels[2], so the levels array is zero-based with index
        // LevelNum - 1.
        OpenLevel(3);
        Assert.True(Manager.manager.levels[2].activeSelf);
        Assert.Equal("01 : 20", TextAt("Canvas/GamePlay/Timer"));
        Assert.Equal("拿上围布开始服务顾客", TextAt("Canvas/GamePlay/Hint/Text"));
        Assert.Equal("提示: 使用剃刀理发.", TextAt("Canvas/Warning/Text"));
        Assert.True(At("Canvas/GamePlay/TaskStyle/Text (1)"));
        // The task card holds the game at time scale 0 until it is clicked.
        Assert.Equal(0f, Time.timeScale);

        Click("Canvas/GamePlay/TaskStyle");
        Assert.Equal(1f, Time.timeScale);
        // Two seconds into the cutscene the first-person player, its panel, the apron point and
        // the indicator are live; one second later the brush is pickable while the razor is still
        // untagged.
        Host.Run(2);
        Assert.True(Manager.manager.FPSPlayer.activeSelf);
        Assert.True(At("Canvas/FPSPanel"));
        Assert.True(Level.ApronAdjustingPoint.activeSelf);
        Assert.True(Level.indicatorControl.gameObject.activeSelf);
        Host.Run(1);
        Assert.Equal("Pickable", Level.Brush.tag);
        Assert.Equal("Untagged", Level.razor.tag);
    }

    [Fact]
    public void Level_1_opens_without_the_task_card()
    {
        OpenLevel(1);
        // Level 1 has no task card, so play runs at full time scale from the start.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(At("Canvas/GamePlay/TaskStyle/Text (1)"));
    }

    [Fact]
    public void Premium_players_get_the_premium_tools_in_their_colours()
    {
        // The flag is set before the level opens, so it is already in place while the level sets
        // up its tools.
        Global.hasPremium = true;
        OpenLevel(1);
        Assert.True(Manager.manager.premiumToolsParent.activeSelf);
        Assert.False(Manager.manager.defaultToolsParent.activeSelf);
        // The scissor material takes the Manager's scissorCol.
        Assert.Equal(Manager.manager.scissorCol, Manager.manager.scissorMat.GetColor("_Color"));
    }

    [Fact]
    public void Completing_a_level_shows_its_results_and_saves_progress_coins_and_screenshot()
    {
        // On Android the screenshot is expected under persistentDataPath as Level.png.
        Host.Platform = RuntimePlatform.Android;
        StartLevel(2);
        // Fifteen cuts give 100% accuracy, enough to pass; the failure tests use three cuts, which
        // are not.
        CutHair(15);
        FinishLevel();

        Assert.True(Manager.manager.LevelEndPanel.activeSelf);
        Assert.Equal("100%", Manager.manager.AccuracyTxt.text);
        Assert.Equal("250", Manager.manager.CoinCount.text);
        Assert.True(Manager.manager.LevelCompleteHeading.gameObject.activeSelf);
        Assert.True(Manager.manager.nextLevelBtn.activeSelf);
        // CompletedLevels becomes the number of the finished level, here 2.
        Assert.Equal(2, PlayerPrefs.GetInt("CompletedLevels"));
        Assert.Equal(250, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("250", TextAt("Canvas/GamePlay/Coins"));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Level.png")));
        // The end panel leaves the game paused.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Coins_are_a_flat_250_under_the_optimal_time_else_fall_with_the_difference()
    {
        // A 2 s and a 90 s stay in the menu give the same 196 coins, so time spent before the
        // level starts does not count toward its time.
        foreach (float inMenu in new[] { 2f, 90f })
        {
            // Resets state between the two rounds, so the second round's Coin is not added to the
            // first's.
            FreshStart();
            OpenMenu();
            Host.Run(inMenu);
            StartLevel(2);
            // OptimalTime is lowered after the level starts, and the 60 s wait then puts the
            // finish past it, into the falling branch rather than the flat 250.
            Level.OptimalTime = 10;
            Host.Run(60);
            CutHair(15);
            FinishLevel();
            // The level takes 62.5 s with its ending: 125 + 125 / ((62.5 - 10) / 30) = 196.4, shown rounded.
            Assert.Equal("196", Manager.manager.CoinCount.text);
            Assert.Equal(196, PlayerPrefs.GetInt("Coin"));
        }
    }

    [Fact]
    public void Completed_levels_only_grow()
    {
        // With 5 already stored, finishing level 2 must not lower the value.
        PlayerPrefs.SetInt("CompletedLevels", 5);
        StartLevel(2);
        CutHair(15);
        FinishLevel();
        Assert.Equal(5, PlayerPrefs.GetInt("CompletedLevels"));
    }

    [Fact]
    public void Low_accuracy_fails_the_level_with_no_coins_no_next_level_and_no_revive()
    {
        StartLevel(2);
        CutHair(3);
        FinishLevel();

        Assert.True(Manager.manager.LevelFailHeading.gameObject.activeSelf);
        Assert.Equal("0", Manager.manager.CoinCount.text);
        Assert.False(Manager.manager.nextLevelBtn.activeSelf);
        // A failure reached by submitting offers no revive; TimerTests shows the revive appearing
        // when the timer runs out.
        Assert.False(Manager.manager.reviveLevelBtn.activeSelf);
        // Nothing is saved for a failed level.
        Assert.Equal(0, PlayerPrefs.GetInt("CompletedLevels"));
        // The desktop player reads its screenshot back from the working folder.
        Assert.Equal(1280, Manager.manager.LEScreenShot.sprite.texture.width);
    }

    [Fact]
    public void Next_level_is_refused_until_the_level_is_completed_then_reloads_at_the_next()
    {
        StartLevel(3);
        Manager manager = Manager.manager;
        Click("Canvas/GamePlay/Pause");
        // While paused and not yet complete, NextLevel does nothing: a frame later the level is
        // still 3 and the same Manager instance is alive, so no reload happened.
        manager.NextLevel();
        Host.Step();
        Assert.Equal(3, Global.Level);
        Assert.Same(manager, Manager.manager);

        CutHair(15);
        Click("Canvas/PausePanel/Resume");
        FinishLevel();
        // Next level reloads at level 4, and levels[3] is the one enabled.
        Click("Canvas/LevelEndPanel/Panel/Btn/NextLevel");
        Assert.Equal(4, Global.Level);
        Assert.Equal(4, Manager.manager.LevelNum);
        Assert.True(Manager.manager.levels[3].activeSelf);
    }

    [Fact]
    public void Level_end_buttons_restart_skip_or_leave()
    {
        Host.Platform = RuntimePlatform.Android;
        StartLevel(2);
        CutHair(3);
        FinishLevel();
        // Restart deletes this screenshot before reloading the same level.
        string shot = Path.Combine(Application.persistentDataPath, "Level.png");
        Assert.True(File.Exists(shot));
        Click("Canvas/LevelEndPanel/Panel/Btn/Restart");
        Assert.False(File.Exists(shot));
        Assert.Equal(2, Manager.manager.LevelNum);
        Assert.False(Manager.manager.LevelEndPanel.activeSelf);

        // Each reload shows the task card again, and it must be clicked before play resumes.
        Click("Canvas/GamePlay/TaskStyle");
        CutHair(3);
        FinishLevel();
        // Skip level counts the level as completed even after a failure, and level 3 is loaded
        // only after a delay of about a second, hence the 1.1 s wait.
        Click("Canvas/LevelEndPanel/Panel/Btn/SkipLevel");
        Assert.Equal(2, PlayerPrefs.GetInt("CompletedLevels"));
        Host.Run(1.1f);
        Assert.Equal(3, Manager.manager.LevelNum);

        Click("Canvas/GamePlay/TaskStyle");
        Click("Canvas/GamePlay/Pause");
        Click("Canvas/PausePanel/MainMenu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
