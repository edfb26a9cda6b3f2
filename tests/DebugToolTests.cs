/*
 * Runs the debug and editor helpers in the test host. Each test builds objects in an empty scene,
 * advances frames or seconds, and sends keys, clicks or mouse buttons. It then checks logs,
 * component state, opened URLs or recorded Android calls. The constructor resets the shared static
 * cooldown before the scene loads, because static fields outlive a single test. Png writes real
 * image files for the button helpers to read, so the sizes the tests check come from those files.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using bradaTia;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>A script that runs gm's debug keys each frame, as a game object hosting gm would.</summary>
public class DebugKeys : MonoBehaviour
{
    /// <summary>
    /// Counts runs of the custom action passed to gmst_keydown, which lets the tests see when that
    /// action fired.
    /// </summary>
    public int custom;
    /// <summary>
    /// Update runs every frame, so the keys are polled each frame and the lambda is handed over
    /// again each time.
    /// </summary>
    void Update() => gm.gmst_keydown(() => custom++);
}

/// <summary>The debug and editor tools: gm's helpers, screenshots, links and context menus.</summary>
public class DebugToolTests : GameTest
{
    /// <summary>
    /// Reflection is needed because theConTime is private and static; without the reset, the
    /// cooldown left by an earlier test would carry over into this one.
    /// </summary>
    public DebugToolTests()
    {
        // gm's shared cooldown starts at one second, as when the game starts.
        typeof(gm).GetField("theConTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 1f);
        // The registered scene is empty; its name, Debug, is what the key logs end with.
        Host.RegisterScene("Debug", () => { });
        Host.LoadScene("Debug");
    }

    /// <summary>
    /// Returns the full path of a blank PNG of the given size, so helpers that load images from
    /// disk get files whose size the tests can check.
    /// </summary>
    static string Png(string name, int width, int height)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        File.WriteAllBytes(path, Texture2D.BlankPng(width, height));
        return path;
    }

    [Fact]
    public void Debug_keys_act_once_per_ten_second_cooldown()
    {
        DebugKeys keys = null;
        Host.Build(() => keys = Add<DebugKeys>("Debug"));
        // Trace: the first second of cooldown still holds, so X at time 0 does nothing. After one
        // second X runs the custom action and starts a ten-second cooldown, so S five seconds
        // later is ignored and S at ten seconds logs the scene. P and D each come ten seconds
        // after the key before them.
        Host.Press(KeyCode.X);
        Assert.Equal(0, keys.custom);

        Host.Run(1);
        Host.Press(KeyCode.X);
        Assert.Equal(1, keys.custom);
        Host.Run(5);
        Host.Press(KeyCode.S);
        Assert.DoesNotContain(Host.Logs, l => l.EndsWith("gmst_showNowSencen==Debug"));

        Host.Run(5);
        Host.Press(KeyCode.S);
        Assert.Contains("0==gmst_showNowSencen==Debug", Host.Logs);
        Host.Run(10);
        Host.Press(KeyCode.P);
        Assert.Contains(Host.Logs, l => l.EndsWith("gmst_showAllPath==>Debug"));
        Host.Run(10);
        Host.Press(KeyCode.D);
        Assert.Contains("-->|Debug", Host.Logs);
        // The count is still 1, so S, P and D never run the custom action.
        Assert.Equal(1, keys.custom);
    }

    [Fact]
    public void A_runtime_music_button_toggles_the_volume_and_its_image()
    {
        Host.Platform = RuntimePlatform.Android;
        // The DebugKeys component serves as the MonoBehaviour handed to gm's constructor.
        gm helpers = new gm(Add<DebugKeys>("Host"));
        Transform canvas = new GameObject("Canvas").transform;
        // The first path is the image shown while music plays (64 by 32) and the second the one
        // shown once muted (16 by 16); the asserts tell them apart by sizeDelta.
        helpers.gm_create_Button_music("Music", canvas, Vector3.zero, Png("on.png", 64, 32), Png("off.png", 16, 16));
        // One frame passes before the button is looked up under the canvas.
        Host.Step();
        RawImage image = canvas.Find("Music").GetComponent<RawImage>();
        Assert.Equal(new Vector2(64, 32), image.rectTransform.sizeDelta);

        Assert.True(Host.Click(image.GetComponent<Button>()));
        Host.Step();
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(new Vector2(16, 16), image.rectTransform.sizeDelta);
        // No Step follows this click, so the volume is expected to change within the click itself.
        Host.Click(image.GetComponent<Button>());
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void The_exit_button_asks_the_activity_to_exit_only_on_Android()
    {
        gm helpers = new gm(Add<DebugKeys>("Host"));
        Transform canvas = new GameObject("Canvas").transform;
        string png = Png("exit.png", 8, 8);
        Button exit = helpers.gm_create_Button_exit("Exit", canvas, Vector3.zero, png, Vector2.zero, Vector2.one).GetComponent<Button>();
        // Off Android the click's handler throws, and the host records that exception instead of
        // failing the test.
        Host.Click(exit);
        Assert.Single(Host.Exceptions);
        // Called directly off Android, the same message throws to the caller.
        Assert.Throws<System.Exception>(() => gm.gmst_sendMsgToAndroid("u3dToJava_exit"));

        Host.Platform = RuntimePlatform.Android;
        Host.Click(exit);
        gm.gmst_sendMsgToAndroid("u3dToJava_msg", "100");
        // Only the two calls made on Android are recorded, in order; the earlier attempts left
        // none.
        Assert.Equal(new[] { "u3dToJava_exit", "u3dToJava_msg" }, AndroidJavaObject.Calls.Select(c => c.method));
    }

    [Fact]
    public void Texts_are_changed_by_path_with_their_alignment_and_objects_hidden_by_name_or_path()
    {
        GameObject panel = new GameObject("Panel");
        Text title = new GameObject("Title").AddComponent<Text>();
        title.transform.SetParent(panel.transform);
        GameObject badge = new GameObject("Badge");
        badge.transform.SetParent(panel.transform);

        // A null root searches by the full path from the scene root. The number is one more than
        // the TextAnchor value, so 5 gives MiddleCenter (4) and 9 gives LowerRight (8).
        gm.gmst_findChangeText2(null, "Panel/Title", "Hello", 5);
        Assert.Equal(("Hello", TextAnchor.MiddleCenter), (title.text, title.alignment));
        // With a root given, the path is relative to it.
        gm.gmst_findChangeText2(panel, "Title", "Bye", 9);
        Assert.Equal(("Bye", TextAnchor.LowerRight), (title.text, title.alignment));
        // Badge has no Text, so the call only logs a failure; the alignment argument can be left
        // out.
        gm.gmst_findChangeText2(panel, "Badge", "x");
        Assert.Contains("gMi_findChangeText-->fail-->no Text-->Badge", Host.Logs);
        // The path string joins the hierarchy path, a ----Text-> marker and the current text.
        Assert.Equal("Panel/Title----Text->Bye", gm.gmst_getThePath(title.gameObject));

        gm.gmst_findTheGameObjMiLi(panel, "Badge");
        Assert.False(badge.activeSelf);
        // With a null root the name is found anywhere in the scene, here Title nested under Panel.
        gm.gmst_findTheGameObjMiLi(null, "Title");
        Assert.False(title.gameObject.activeSelf);
        gm.gmst_findTheGameObjMiLi(null, "Nothing");
        Assert.Contains("findTheGameObjMiLi-->fail-->no GameOBJ-->Nothing", Host.Logs);
    }

    [Fact]
    public void A_click_captures_the_screen_and_shows_it()
    {
        Host.Platform = RuntimePlatform.Android;
        TakeScreen screen = null;
        Host.Build(() =>
        {
            screen = Add<TakeScreen>("ScreenShot");
            screen.img = Add<Image>("Shown");
        });
        // The click is seen while the game is paused too.
        Time.timeScale = 0;
        // The button is held for one frame, then released.
        Host.MouseButton(0, true);
        Host.Step();
        Host.MouseButton(0, false);
        Screen.SetResolution(640, 480, false);
        Host.Step(11);
        // The texture takes the size of the capture, made before the screen changed.
        Assert.Equal((1280, 720), (screen.img.sprite.texture.width, screen.img.sprite.texture.height));
    }

    [Fact]
    public void A_link_opens_its_url_while_the_text_is_enabled()
    {
        TextPic text = null;
        Host.Build(() =>
        {
            text = Add<TextPic>("Policy");
            var links = text.gameObject.AddComponent<HrefManager>();
            // Only privacy has a URL entry.
            links.hyperLinkDetails.Add(new HyperLinkDetails { hyperlinkName = "privacy", hyperlinkURL = "https://example.com/privacy" });
        });
        Host.Step();
        // terms has no entry, so only the privacy click opens a URL.
        text.ClickLink("terms");
        text.ClickLink("privacy");
        Assert.Equal(new[] { "https://example.com/privacy" }, Host.OpenedUrls);

        // While the object is inactive a click opens nothing, and reactivating it brings clicks
        // back.
        text.gameObject.SetActive(false);
        text.ClickLink("privacy");
        Assert.Single(Host.OpenedUrls);

        text.gameObject.SetActive(true);
        text.ClickLink("privacy");
        Assert.Equal(2, Host.OpenedUrls.Count);
    }

    [Fact]
    public void Child_search_finds_direct_children_before_deeper_ones()
    {
        Transform root = new GameObject("Root").transform;
        Transform deep = new GameObject("Item").transform;
        Transform group = new GameObject("Group").transform;
        group.SetParent(root);
        deep.SetParent(group);
        Transform near = new GameObject("Item").transform;
        near.SetParent(root);

        // Root holds one Item directly and another under Group. An always-true condition returns
        // the direct child, so direct children are checked first; a condition on the parent skips
        // it and reaches the deeper one.
        Assert.Same(near, FindchildWithCondition.Instance.FindChild(root, "Item", t => true));
        Assert.Same(deep, FindchildWithCondition.Instance.FindChild(root, "Item", t => t.parent == group));
        // A slash path is followed level by level from the given root.
        Assert.Same(deep, FindchildWithCondition.Instance.FindChild(root, "Group/Item"));
        // GetPath includes the name of the topmost object.
        Assert.Equal("Root/Group/Item", FindchildWithCondition.Instance.GetPath(deep));
    }

    [Fact]
    public void The_fill_and_align_context_menus_build_and_straighten_a_strand()
    {
        Hair strand = null;
        HairDemo demo = null;
        Host.Build(() =>
        {
            strand = Add<Hair>("Strand");
            strand.gameObject.AddComponent<HairSpline>();
            strand.lineRendererPrefab = Add<LineRenderer>("Line");
            strand.HairPrefab = new GameObject("Point").transform;
            strand.hairLength = 5;
            new GameObject("Old").transform.SetParent(strand.transform);
            demo = Add<HairDemo>("HairDemo");
            demo.hairObjects.Add(strand);
            demo.defaultSegmentDistance = 0.5f;
        });
        // Fill replaces the Old child, leaving exactly hairLength (5) points, each named with a
        // trailing plus.
        strand.Fill();
        Assert.Equal(5, strand.transform.childCount);
        Assert.Equal(new[] { "0+", "1+", "2+", "3+", "4+" }, strand.hairPoints.Select(p => p.name));

        strand.transform.position = new Vector3(0, 1, 0);
        // Trace: the strand sits at y 1 and segments are 0.5 apart, so the five points line up at
        // 1, 1.5, 2, 2.5 and 3; the last point loses its plus.
        demo.AlignHairs();
        Assert.Equal(new[] { 1f, 1.5f, 2f, 2.5f, 3f }, strand.hairPoints.Select(p => p.position.y));
        Assert.Equal("4", strand.hairPoints[4].name);
        // The Catmull-Rom samples run between the middle points, up the straight strand.
        Assert.NotEmpty(strand.hairSpline.newPoints);
        // The line renderer gets one position per spline sample.
        Assert.Equal(strand.hairSpline.newPoints.Count, strand.lineRenderer.positionCount);
        Assert.All(strand.hairSpline.newPoints, p => Assert.InRange(p.y, 1.5f, 2.5f));
    }
}
