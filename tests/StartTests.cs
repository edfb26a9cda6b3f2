/*
 * Walks from the main menu through level selection into the gameplay scene, checking that Level1
 * loads GamePlay13 with LevelNum 1 and only levels[0] active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void Play_then_level_1_loads_the_gameplay_scene_at_level_1()
    {
        OpenMenu();

        Click("Canvas/Play");
        Host.Run(1);
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);

        Click("Canvas/Levels/Level1");
        Host.Run(2);
        Assert.Equal("GamePlay13", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Manager.manager.LevelNum);
        Assert.True(Manager.manager.levels[0].activeSelf);
        Assert.False(Manager.manager.levels[1].activeSelf);
    }
}
