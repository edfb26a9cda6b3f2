/*
 * Drives barber mode in a played level. BarberMode puts a DefaultTools tool in the chef's right
 * hand and shifts the ControllerConverter to its instrument. Tests touch the screen positions of
 * the tool and of hairs listed by the level's AccuracyCalculator. They then check which hairs go
 * inactive, the computed accuracy, the blade collider's on and off timing, and which finger drives
 * the tool. Tests that loop over tools call FreshStart before replaying the level for each one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Barber mode: a touch picks a tool, which cuts the hair it is dragged over.</summary>
public class CuttingTests : GameTest
{
    /// <summary>A level with this tool in the right hand, switched to barber mode.</summary>
    static Instrument BarberMode(string tool)
    {
        PlayLevel(2);
        // The tool is assigned to curPicked directly rather than picked up. Shift converts it, and
        // one step runs before the current instrument is read.
        Find<ChefController>().curPicked = At("DefaultTools/" + tool).GetComponent<Pickable>();
        Any<ControllerConverter>().Shift();
        Host.Step();
        return Any<ControllerConverter>().curInstrument;
    }

    static AccuracyCalculator Accuracy => Manager.manager.levelManager.accuracyChecker;
    /// <summary>
    /// The first triggering collider is the one whose enabled state marks when the tool is cutting.
    /// </summary>
    static Collider Blade(Instrument tool) => tool.TriggeringColliders[0];

    [Fact]
    public void A_touch_picks_the_scissor_which_cuts_the_hair_it_is_dragged_over()
    {
        Instrument scissor = BarberMode("Scissor");
        TouchAt(scissor.transform.position);
        Assert.True(scissor.Using);
        Assert.Equal("Scissor", TextAt("Canvas/BarberPanel/ToolName"));

        // Of the 15 removing hairs, i % 5 == 2 picks indices 2, 7 and 12. That gives three cut
        // hairs, three particle clones, and no styling hair touched.
        foreach (GameObject hair in Accuracy.RemovingHairs.Where((h, i) => i % 5 == 2)) TouchAt(hair.transform.position);
        Host.Step();
        Assert.Equal(3, Accuracy.RemovingHairs.Count(h => !h.activeSelf));
        Assert.All(Accuracy.StylingHaris, h => Assert.True(h.activeSelf));
        Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Particle(Clone)"));

        // Releasing ends use and turns the blade off. Three cut hairs are too few for the Done
        // button.
        Release();
        Assert.False(scissor.Using);
        Assert.False(Blade(scissor).enabled);
        Host.Run(3);
        Assert.False(At("Canvas/GamePlay/Done"));
    }

    [Fact]
    public void Accuracy_of_half_or_more_after_a_scissor_or_trimmer_stroke_shows_the_done_button()
    {
        foreach (string tool in new[] { "Scissor", "Trimmer" })
        {
            FreshStart();
            Instrument instrument = BarberMode(tool);
            TouchAt(instrument.transform.position);
            // i % 5 < 2 picks indices 0, 1, 5, 6, 10 and 11, six of the 15.
            foreach (GameObject hair in Accuracy.RemovingHairs.Where((h, i) => i % 5 < 2)) TouchAt(hair.transform.position);
            Release();
            Host.Run(3);
            // 6 of 15 removed (28) plus all 5 styling hairs (30).
            Assert.Equal(58f, Accuracy.Accuracy, 3);
            Assert.True(At("Canvas/GamePlay/Done"), tool);
        }
    }

    [Fact]
    public void Accuracy_sums_both_shares_and_a_share_under_5_zeroes_it()
    {
        PlayLevel(2);
        LevelManager level = Manager.manager.levelManager;
        float Count()
        {
            // Accuracy is recomputed by running CountAccuracy as a coroutine on the level manager
            // and waiting 1.1 s for it to finish.
            level.StartCoroutine(Accuracy.CountAccuracy());
            Host.Run(1.1f);
            return Accuracy.Accuracy;
        }
        // Nine of 15 removing hairs is 42 of a 70-point share. With all five styling hairs intact
        // (30), the total is 72.
        CutHair(9);
        Assert.Equal(72f, Count(), 3);

        // A styling hair counts as lost when its renderer is off or its object is inactive. Three
        // of five left gives 18, and 42 + 18 = 60.
        Accuracy.StylingHaris[0].GetComponent<MeshRenderer>().enabled = false;
        Accuracy.StylingHaris[1].SetActive(false);
        Assert.Equal(60f, Count(), 3);

        // With no styling hairs, the styling share is 0, which is under 5, so the whole accuracy
        // is 0 despite the 42 from cutting.
        foreach (GameObject hair in Accuracy.StylingHaris) hair.SetActive(false);
        Assert.Equal(0f, Count());
    }

    [Fact]
    public void The_blades_cut_for_the_cut_delay_then_rest_for_the_stop_delay()
    {
        foreach (string tool in new[] { "Scissor", "Trimmer" })
        {
            FreshStart();
            Instrument instrument = BarberMode(tool);
            TouchAt(instrument.transform.position);
            Assert.True(Blade(instrument).enabled);
            // The blade is on when touched, off by 1.05 s, and on again 0.25 s later, so the
            // cutting and resting phases repeat.
            Host.Run(1.05f);
            Assert.False(Blade(instrument).enabled);
            Host.Run(0.25f);
            Assert.True(Blade(instrument).enabled);
        }
    }

    [Fact]
    public void A_tool_follows_the_finger_that_took_it_by_its_id()
    {
        foreach (string tool in new[] { "Scissor", "Trimmer" })
        {
            FreshStart();
            Instrument instrument = BarberMode(tool);
            Vector3 start = instrument.transform.position;
            // Finger 1, alone on the screen once finger 0 has lifted, is the touch at index 0.
            Host.Touch(1, Camera.main.WorldToScreenPoint(start));
            Host.Step();
            // The finger moves to a point 0.3 left and 0.2 up. Two steps are enough for the tool
            // to follow it by more than 0.1.
            Host.Touch(1, Camera.main.WorldToScreenPoint(start + new Vector3(-0.3f, 0.2f, 0)));
            Host.Step(2);
            Assert.True(Vector3.Distance(start, instrument.transform.position) > 0.1f, tool);
            Host.Touch(1, null);
            Host.Step();
            Assert.False(instrument.Using, tool);
        }
    }

    [Fact]
    public void A_tool_already_in_use_is_not_picked_again()
    {
        Instrument scissor = BarberMode("Scissor");
        Vector3 start = scissor.transform.position;
        // A tool already marked Using ignores the touch. The drag leaves it where it was, and its
        // blade stays off.
        scissor.Using = true;
        TouchAt(start);
        TouchAt(start + new Vector3(-0.3f, 0.2f, 0));
        Assert.Equal(start, scissor.transform.position);
        Assert.False(Blade(scissor).enabled);
    }

    [Fact]
    public void Turning_reaches_the_side_table_brush_whose_foam_makes_the_razor_pickable_a_few_steps_on()
    {
        PlayLevel(3);
        PutOnCape();
        // A swipe of -188 on the first touch pad turns the view until the aim text names the
        // side-table brush.
        Swipe("TouchPad1", -188);
        Assert.Equal("Brush", TextAt("Canvas/FPSPanel/AimText"));
        Click("Canvas/FPSPanel/Pick");
        Host.Run(5);
        ChefController chef = Find<ChefController>();
        // After five seconds, the picked brush is parented to the right hand bone. The razor stays
        // untagged, and so not pickable, until enough foam is applied.
        Assert.Same(chef.RightHandBone, chef.curPicked.transform.parent);
        Assert.Equal("Brush", chef.curPicked.name);
        Click("Canvas/FPSPanel/Convert");
        Instrument brush = Any<ControllerConverter>().curInstrument;
        Assert.Equal("Untagged", At("DefaultTools/Razor").tag);

        // The middle row's first columns: each touch foams its column's three hairs.
        TouchAt(brush.transform.position);
        TouchAt(Accuracy.RemovingHairs[5].transform.position);
        TouchAt(Accuracy.RemovingHairs[6].transform.position);
        Host.Step();
        // Touching hairs 5 and 6 foams two columns of three, six in all. That is not yet enough to
        // change the razor's tag.
        Assert.Equal(6, FoamChecker.foam.FoamCount);
        Assert.Equal("Untagged", At("DefaultTools/Razor").tag);

        TouchAt(Accuracy.RemovingHairs[7].transform.position);
        TouchAt(Accuracy.RemovingHairs[8].transform.position);
        Release();
        // Two more columns make twelve foamed hairs. Foaming hides no hair. Hair 0 shares a column
        // with hair 5 and now carries the Foam material, and the razor is tagged Pickable.
        Assert.Equal(12, FoamChecker.foam.FoamCount);
        Assert.All(Accuracy.RemovingHairs, h => Assert.True(h.activeSelf));
        Assert.Equal("Foam", Accuracy.RemovingHairs[0].GetComponent<MeshRenderer>().material.name);
        Assert.Equal("Pickable", At("DefaultTools/Razor").tag);

        Click("Canvas/BarberPanel/Back");
        Swipe("TouchPad1", 20);
        // Back in first-person, a swipe of 20 points the left aim at the left hand. Ten W presses
        // move the aim until it reads Razor.
        Assert.Equal("Left Hand", TextAt("Canvas/FPSPanel/LeftAimText"));
        for (int i = 0; i < 10; i++) Host.Press(KeyCode.W);
        Assert.Equal("Razor", TextAt("Canvas/FPSPanel/LeftAimText"));
        Click("Canvas/FPSPanel/LeftPick");
        // Once the left pick is pressed, its button shows the Drop sprite. Five seconds later, the
        // razor is parented to the left hand bone.
        Assert.Equal("Drop", At("Canvas/FPSPanel/LeftPick").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Host.Run(5);
        Assert.Equal("Razor", chef.leftCurPicked.name);
        Assert.Same(chef.LeftHandBone, chef.leftCurPicked.transform.parent);

        // Both hands' tools come out in barber mode, and both go away on the way back.
        Click("Canvas/FPSPanel/Convert");
        Assert.True(brush.gameObject.activeSelf);
        Click("Canvas/BarberPanel/Back");
        // Leaving barber mode deactivates every instrument of the converter.
        Assert.DoesNotContain(Any<ControllerConverter>().instruments, i => i.gameObject.activeSelf);
    }
}
