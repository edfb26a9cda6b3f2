/*
 * Checks the level countdown shown as "MM : SS": time up fails or completes the level by accuracy,
 * a revive restarts it, the double-time booster doubles it for one level, and submitting stops it.
 */
using UnityEngine;
using Xunit;

public class TimerTests : GameTest
{
    [Fact]
    public void Time_up_with_low_accuracy_fails_with_a_revive_that_resumes_the_countdown()
    {
        StartLevel(2);
        // Level 2 counts down from 01 : 10, so 30 s leaves 00 : 40 and the next 46 s pass zero.
        Host.Run(30);
        Assert.Equal("00 : 40", TextAt("Canvas/GamePlay/Timer"));
        Host.Run(46);

        Assert.True(Global.timeUp);
        Assert.True(Manager.manager.LevelFailHeading.gameObject.activeSelf);
        Assert.True(Manager.manager.reviveLevelBtn.activeSelf);

        // Revive clears timeUp, closes the panel, resumes time and restarts the countdown at the
        // full 01 : 10.
        Click("Canvas/LevelEndPanel/Panel/Btn/ReviveLevel");
        Assert.False(Global.timeUp);
        Assert.False(Manager.manager.LevelEndPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("01 : 10", TextAt("Canvas/GamePlay/Timer"));
        Host.Run(1);
        Assert.Equal("01 : 09", TextAt("Canvas/GamePlay/Timer"));
    }

    [Fact]
    public void Time_up_with_good_accuracy_completes_the_level()
    {
        StartLevel(2);
        CutHair(15);
        // 76 s covers the full 70 s countdown, so the level ends on time with accuracy already at
        // 100%.
        Host.Run(76);

        Assert.True(Global.timeUp);
        Assert.True(Manager.manager.LevelCompleteHeading.gameObject.activeSelf);
        Assert.False(Manager.manager.reviveLevelBtn.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("CompletedLevels"));
    }

    [Fact]
    public void The_double_time_booster_doubles_one_level_and_is_spent()
    {
        Global.hasDoubleTimeReward = true;
        OpenLevel(2);
        // Level 2's 70 s doubles to 140 s, shown as 02 : 20, and the flag is cleared once used.
        Assert.Equal("02 : 20", TextAt("Canvas/GamePlay/Timer"));
        Assert.False(Global.hasDoubleTimeReward);
    }

    [Fact]
    public void The_countdown_stops_once_the_level_is_submitted()
    {
        StartLevel(2);
        Host.Run(5);
        Manager.manager.Submit();
        Host.Run(5);
        // Submitting at 5 s freezes the display at 01 : 05 through five more seconds.
        Assert.Equal("01 : 05", TextAt("Canvas/GamePlay/Timer"));
    }
}
