/*
 * Saved Coin and CompletedLevels prefs are read into Global's static fields when it starts, while
 * Level starts at 1.
 */
using UnityEngine;
using Xunit;

public class GlobalTests : GameTest
{
    [Fact]
    public void Global_loads_saved_progress_and_starts_at_level_1()
    {
        PlayerPrefs.SetInt("Coin", 420);
        PlayerPrefs.SetInt("CompletedLevels", 3);

        Host.Build(() => new GameObject("Global").AddComponent<Global>());
        Host.Step();

        Assert.Equal(420, Global.Coin);
        Assert.Equal(3, Global.compLevels);
        Assert.Equal(1, Global.Level);
    }
}
