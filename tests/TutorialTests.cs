/*
 * Covers the guidance given to new players: FirstTimeUserExperience's step events in level 1, the
 * Tutorial popup, WarningText's queue, Dialogue's typed text and Fade's events. Every test after
 * the first builds a bare scene by hand with only the objects its component needs, then steps
 * frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The first session's guide, the tutorial popup, hints, dialogue and fades.</summary>
public class TutorialTests : GameTest
{
    [Fact]
    public void Level_1_guides_the_first_session_step_by_step()
    {
        OpenLevel(1);
        var ftue = Find<FirstTimeUserExperience>();
        var steps = new List<string>();
        // Each listener records its step, so the order of the events can be checked at the end.
        ftue.OnJoystickMoved.AddListener(() => steps.Add("joystick"));
        ftue.OnTouchpadSwiped.AddListener(() => steps.Add("touchpad"));
        ftue.OnAppronDroped.AddListener(() => steps.Add("cape"));
        ftue.OnScissorPicked.AddListener(() => steps.Add("scissor"));
        ftue.OnCuttingModeStarted.AddListener(() => steps.Add("barber"));
        ftue.OnFirstCut.AddListener(() => steps.Add("cut"));
        Host.Run(2);
        // The cape stays untagged until the touchpad step is done, so it cannot be picked early.
        Assert.Equal("Untagged", At("Cape").tag);
        Assert.True(At("Canvas/FPSPanel/JoystickInstruction"));

        Host.Press(KeyCode.W);
        Host.Run(3);
        Assert.True(At("Canvas/FPSPanel/TouchPadInstruction"));
        // A swipe each way completes the touchpad step and makes the cape pickable.
        Swipe("TouchPad1", 40);
        Swipe("TouchPad1", -40);
        Assert.Equal("Pickable", At("Cape").tag);
        Host.Run(1);
        Assert.True(At("Canvas/FPSPanel/DropInstruction"));

        PutOnCape();
        Host.Run(2);
        Click("Canvas/FPSPanel/Pick");
        Host.Run(5);
        Click("Canvas/FPSPanel/Convert");
        Assert.True(At("Canvas/BarberPanel/TapIcon"));
        // Touching the current instrument's position and releasing makes the first cut.
        TouchAt(ftue.controllerConverter.curInstrument.transform.position);
        Release();
        Host.Run(4);

        Assert.Equal(new[] { "joystick", "touchpad", "cape", "scissor", "barber", "cut" }, steps);
        // After the first cut the game pauses on the task card; once it is dismissed, the timer
        // instruction appears within six seconds.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(At("Canvas/GamePlay/TaskStyle/Text (1)"));
        Click("Canvas/GamePlay/TaskStyle");
        Host.Run(6);
        Assert.True(At("Canvas/GamePlay/TimerInstruction"));
    }

    [Fact]
    public void The_tutorial_popup_pauses_fills_its_timers_and_resumes_on_tap()
    {
        Tutorial popup = null;
        Host.Build(() =>
        {
            var canvas = new GameObject("Canvas");
            GameObject Child(string name) { var go = new GameObject(name); go.transform.SetParent(canvas.transform); return go; }
            // Children are created in this order, so RightCrossHair starts last; after Tap it is
            // expected at sibling index 1, just after First.
            Child("First");
            popup = Child("Tutorial").AddComponent<Tutorial>();
            popup.leftCircle = Child("LeftCircle").AddComponent<Image>();
            popup.rightCircle = Child("RightCircle").AddComponent<Image>();
            popup.leftCircle.fillAmount = popup.rightCircle.fillAmount = 0;
            popup.lArrow = Child("LeftArrow");
            popup.rArrow = Child("RightArrow");
            popup.Text = Child("Text");
            foreach (GameObject go in new[] { popup.lArrow, popup.rArrow, popup.Text }) go.SetActive(false);
            popup.lCrossHair = Child("LeftCrossHair").transform;
            popup.rCrossHair = Child("RightCrossHair").transform;
        });
        Host.Step();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(popup.transform.parent.childCount - 1, popup.rCrossHair.GetSiblingIndex());
        // Within ten frames both circles fill to 1, and then the arrows and text show.
        Host.Step(10);
        Assert.Equal(1f, popup.leftCircle.fillAmount);
        Assert.Equal(1f, popup.rightCircle.fillAmount);
        Assert.True(popup.lArrow.activeSelf && popup.rArrow.activeSelf && popup.Text.activeSelf);

        popup.Tap();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(1, popup.rCrossHair.GetSiblingIndex());
    }

    [Fact]
    public void Warnings_show_one_after_another_for_three_seconds_each()
    {
        WarningText warning = null;
        Host.Build(() =>
        {
            warning = Add<WarningText>("Warning");
            warning.text = Add<Text>("Text");
            warning.tween = warning.gameObject.AddComponent<TweenPosition>();
            warning.tween.to = new Vector3(0, 100, 0);
        });
        // The second warning queues behind the first rather than replacing it, and each is shown
        // for 3 s.
        warning.ShowWarning("first");
        warning.ShowWarning("second");
        Host.Step();
        Assert.Equal("first", warning.text.text);
        Host.Run(2.9f);
        Assert.Equal("first", warning.text.text);
        Host.Run(0.2f);
        Assert.Equal("second", warning.text.text);
        // Once the queue is empty the warning slides back, Toasted turns false and the object
        // returns to the origin.
        Host.Run(4.1f);
        Assert.False(warning.Toasted);
        Assert.Equal(Vector3.zero, warning.transform.localPosition);

        // A warning with its own duration slides in for that long.
        warning.ShowWarning("third", 1f);
        Host.Run(0.5f);
        Assert.Equal(("third", true), (warning.text.text, warning.Toasted));
        Host.Run(0.6f);
        Assert.False(warning.Toasted);
    }

    [Fact]
    public void Dialogue_types_its_text_a_letter_every_twentieth_of_a_second()
    {
        Dialogue dialogue = null;
        Host.Build(() =>
        {
            dialogue = Add<Dialogue>("Dialogue");
            dialogue.dlgTxt = Add<Text>("Text");
        });
        // The first letter appears at once and one more every 0.05 s, so after 0.12 s three
        // letters are shown (0, 0.05 and 0.10).
        dialogue.UpdateDlg("Take the order");
        Assert.Equal("T", dialogue.dlgTxt.text);
        Host.Run(0.12f);
        Assert.Equal("Tak", dialogue.dlgTxt.text);

        // A new line replaces one that is still typing; a second later "Hi" is complete.
        dialogue.UpdateDlg("Hi");
        Host.Run(1);
        Assert.Equal("Hi", dialogue.dlgTxt.text);
    }

    [Fact]
    public void Fading_in_and_out_raise_their_events_when_done()
    {
        Fade fade = null;
        Host.Build(() => fade = Add<Fade>("Fade"));
        int faded = 0;
        // Fade-in adds 1 and fade-out adds 10, so the total shows which events fired and how
        // often.
        Fade.OnFadedIn += () => faded++;
        Fade.OnFadedOut += () => faded += 10;

        // FadeIn(5) is expected to finish after frame 19 and by frame 21, raising OnFadedIn once
        // with alpha at 1.
        fade.FadeIn(5);
        Host.Step(19);
        Assert.Equal(0, faded);
        Host.Step(2);
        Assert.Equal(1, faded);
        Assert.Equal(1f, fade.fImg.color.a, 3);

        fade.FadeOut(5);
        Host.Step(20);
        Assert.Equal(11, faded);
        // Fading out leaves the Fade object with no children.
        Assert.Equal(0, fade.transform.childCount);
    }
}
