using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, as a fresh start of the player would: no objects, no
/// saved preferences, and the scripts' static state back at its start.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest() => FreshStart();

    /// <summary>Starts the player over, for a test that plays twice from a fresh start.</summary>
    protected static void FreshStart()
    {
        Host.Reset();
        Host.Echo = false;
        ResetStatics(typeof(Global));
        ResetStatics(typeof(Fade));
        Global.soundOn = true;
    }

    public void Dispose() => Host.Reset();

    /// <summary>Sets a script's static fields and events back to their defaults.</summary>
    protected static void ResetStatics(Type type)
    {
        foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
    }

    protected static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    /// <summary>Starts the game at its main menu, as the player does.</summary>
    protected static void OpenMenu()
    {
        Scenes.Register();
        Host.LoadScene("MainMenu");
        Host.Step();
    }

    /// <summary>Loads the gameplay scene at a level, as the level selection does.</summary>
    protected static void OpenLevel(int level)
    {
        Scenes.Register();
        Global.Level = level;
        Host.LoadScene("GamePlay13");
        Host.Step();
    }

    /// <summary>A level past its task card, which levels after the first open on, paused until tapped.</summary>
    protected static void StartLevel(int level)
    {
        OpenLevel(level);
        if (level != 1) Click("Canvas/GamePlay/TaskStyle");
    }

    /// <summary>A started level past its opening cutscene too.</summary>
    protected static void PlayLevel(int level)
    {
        StartLevel(level);
        Host.Run(2);
    }

    /// <summary>Hides the level's first hairs to remove, as cutting them does.</summary>
    protected static void CutHair(int count)
    {
        foreach (GameObject hair in Manager.manager.levelManager.accuracyChecker.RemovingHairs.GetRange(0, count)) hair.SetActive(false);
    }

    /// <summary>Submits the level and waits until its level-end panel is filled in.</summary>
    protected static void FinishLevel()
    {
        Manager.manager.Submit();
        Host.Run(8);
    }

    /// <summary>Picks the cape, then puts it on the customer, with the crosshair's Pick button.</summary>
    protected static void PutOnCape()
    {
        Click("Canvas/FPSPanel/Pick");
        Host.Run(4);
        Click("Canvas/FPSPanel/Pick");
        Host.Run(3);
    }

    /// <summary>A finger on the screen over a world point of the main camera's view.</summary>
    protected static void TouchAt(Vector3 world)
    {
        Host.Touch(0, Camera.main.WorldToScreenPoint(world));
        Host.Step();
    }

    /// <summary>A drag on the first-person touchpad for one frame (0.2 degrees a pixel), as CN Controls reports it.</summary>
    protected static void Swipe(string axis, float pixels)
    {
        Host.SetAxis(axis, pixels);
        Host.Step();
        Host.SetAxis(axis, 0);
        Host.Step();
    }

    protected static void Release()
    {
        Host.Touch(0, null);
        Host.Step();
    }

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " is not " + actual);
    protected static void Near(Quaternion expected, Quaternion actual) =>
        Assert.True(Quaternion.Angle(expected, actual) < 0.1f, expected.eulerAngles + " is not " + actual.eulerAngles);

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    /// <summary>An object of that type whether active or not.</summary>
    protected static T Any<T>() where T : Object => (T)Resources.FindObjectsOfTypeAll(typeof(T))[0];
    protected static GameObject At(string path) => GameObject.Find(path);
    protected static string TextAt(string path) => GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>Clicks the active button at a path, as the player would.</summary>
    protected static void Click(string path)
    {
        GameObject target = GameObject.Find(path);
        Assert.True(target != null, "no active object at " + path);
        Assert.True(Host.Click(target.GetComponent<UnityEngine.UI.Button>()), path + " did not respond");
        Host.Step();
    }
}
