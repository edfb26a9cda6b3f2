/*
 * Plays level 2 through its UI and checks the hands rig step by step. A pick puts the aimed tool
 * on a hand bone, and the next pick drops it at its target. Hints and off-screen indicators then
 * move to the next goal, and Convert swaps the hands for barber mode. LockedToolTests makes tools
 * pickable and aims at a locked one. It checks buying with coins or videos, and that the unlock
 * holds after the level is reopened.
 */
using System.Linq;
using Greyman;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The first-person hands rig: aim, pick, drop, the cape, and barber mode.</summary>
public class HandsTests : GameTest
{
    /// <summary>
    /// Both properties search on each use, so they return the instance in the level now loaded
    /// rather than one from an earlier level.
    /// </summary>
    static ChefController Chef => Find<ChefController>();
    static OffScreenIndicator Indicators => Find<OffScreenIndicator>();

    [Fact]
    public void Hands_pick_the_cape_put_it_on_the_customer_then_take_the_scissor_to_barber_mode()
    {
        PlayLevel(2);
        Assert.Equal("Cape", TextAt("Canvas/FPSPanel/AimText"));
        Assert.True(At("Canvas/FPSPanel/Pick"));
        // The right crosshair turns pure green while it rests on the pickable cape.
        Assert.Equal(new Color(0, 1, 0), At("Canvas/FPSPanel/RightCrossHair").GetComponent<Image>().color);

        Click("Canvas/FPSPanel/Pick");
        // Four seconds pass before the cape is expected on the right hand bone.
        Host.Run(4);
        Pickable cape = At("Cape").GetComponent<Pickable>();
        Assert.True(Chef.rightHandOccupied);
        Assert.Same(Chef.RightHandBone, cape.transform.parent);
        Assert.Equal("给顾客戴上围布", TextAt("Canvas/GamePlay/Hint/Text"));
        // A single off-screen indicator points at the apron point.
        Assert.Equal(Manager.manager.levelManager.ApronAdjustingPoint.transform, Indicators.indicators.Single().target);

        Click("Canvas/FPSPanel/Pick");
        // The second pick drops the cape at the apron point, which makes the scissor pickable and
        // moves the hint and the indicator to it.
        Host.Run(3);
        Assert.False(Chef.rightHandOccupied);
        Assert.Equal(Manager.manager.levelManager.ApronAdjustingPoint.transform.position, cape.transform.position);
        Assert.Equal("Pickable", At("DefaultTools/Scissor").tag);
        Assert.Equal("靠近顾客，开始理发", TextAt("Canvas/GamePlay/Hint/Text"));
        Assert.Equal("Scissor", Indicators.indicators.Single().target.name);

        Click("Canvas/FPSPanel/Pick");
        Host.Run(5);
        // Once picked, the scissor no longer resolves under DefaultTools and the last indicator is
        // removed.
        Assert.True(At("DefaultTools/Scissor") == null && Chef.curPicked.name == "Scissor");
        Assert.Empty(Indicators.indicators);
        Click("Canvas/FPSPanel/Convert");
        // Convert hides the hands rig and drives the dummy's right hand by IK, at full weight,
        // onto RightTarget.
        Assert.False(At("FPSPlayer/HandsRig"));
        Assert.True(At("Canvas/BarberPanel"));
        DummyHands dummy = Find<DummyHands>();
        Assert.Equal(dummy.RightTarget.position, dummy.anim.GetIKPosition(AvatarIKGoal.RightHand));
        Assert.Equal(1f, dummy.anim.GetIKPositionWeight(AvatarIKGoal.RightHand));

        // Switching hands clears the right target and takes the left-hand scissor, whose IK goal
        // is the left target.
        Click("Canvas/BarberPanel/SwitchHands");
        Assert.Null(dummy.RightTarget);
        Assert.Equal("ScissorLeft", Find<ControllerConverter>().curInstrument.name);
        Assert.Equal(dummy.LeftTarget.position, dummy.anim.GetIKPosition(AvatarIKGoal.LeftHand));

        Click("Canvas/BarberPanel/Back");
        // Back restores the first-person rig and panel and removes the barber controller.
        Assert.True(At("FPSPlayer/HandsRig"));
        Assert.True(At("Canvas/FPSPanel"));
        Assert.False(At("BarberController"));
    }

    [Fact]
    public void The_left_hand_picks_with_its_own_crosshair()
    {
        PlayLevel(2);
        // The left pick fills only the left hand.
        Click("Canvas/FPSPanel/LeftPick");
        Host.Run(4);
        Assert.True(Chef.leftHandOccupied);
        Assert.Equal("Cape", Chef.leftCurPicked.name);
        Assert.Same(Chef.LeftHandBone, Chef.leftCurPicked.transform.parent);
        Assert.False(Chef.rightHandOccupied);
    }

    [Fact]
    public void The_reach_grows_when_the_camera_looks_down()
    {
        PlayLevel(2);
        Assert.Equal(1.5f, Chef.rightHandRange);
        // A drag down of 300 pixels looks 60 degrees down.
        Swipe("TouchPad2", -300);
        Assert.Equal(2f, Chef.rightHandRange);
    }

    [Fact]
    public void A_trigger_zone_fires_on_each_entry_of_its_tag()
    {
        PlayLevel(2);
        var zone = Manager.manager.levelManager.transform.Find("NearCustomer").GetComponent<OnTriggerEnterAction>();
        int fired = 0;
        zone.Action.AddListener(() => fired++);
        // Activating the zone with the player inside fires the action once.
        zone.gameObject.SetActive(true);
        Host.Run(1);
        Assert.Equal(1, fired);
        Assert.True(zone.triggerOnce);

        // Although triggerOnce is set, stepping out by 5 units for a frame and back fires the
        // action a second time.
        Manager.manager.FPSPlayer.transform.position += new Vector3(5, 0, 0);
        Host.Step();
        Manager.manager.FPSPlayer.transform.position -= new Vector3(5, 0, 0);
        Host.Step();
        Assert.Equal(2, fired);
    }
}

/// <summary>Locked tools: seen through the crosshair, bought with coins or videos.</summary>
public class LockedToolTests : GameTest
{
    /// <summary>
    /// Searched on each use, so it finds the trimmer in the level now loaded.
    /// </summary>
    static LcokedPickable Golden => At("DefaultTools/GoldenTrimmer").GetComponent<LcokedPickable>();

    /// <summary>Tools pickable, with the crosshair on the locked golden trimmer.</summary>
    static void AimAtLockedTool()
    {
        PlayLevel(2);
        Host.Run(1);
        // Tools become pickable, then the scissor, cape and customer are hidden so nothing else is
        // in the crosshair's way.
        Manager.manager.MakeToolsPickable();
        At("DefaultTools/Scissor").SetActive(false);
        At("Cape").SetActive(false);
        At("Customer").SetActive(false);
        Host.Step();
    }

    [Fact]
    public void Aiming_at_a_locked_tool_offers_it_for_coins_which_unlock_it_for_good()
    {
        PlayerPrefs.SetInt("Coin", 500);
        AimAtLockedTool();
        Assert.Equal("Price : GoldenTrimmer", TextAt("Canvas/FPSPanel/AimText"));
        Click("Canvas/FPSPanel/Lock");
        Assert.Equal("300", TextAt("Canvas/BuyPanel/Price"));
        Assert.Equal("2", TextAt("Canvas/BuyPanel/Videos"));

        // Trace: 500 coins less the price of 300 leaves 200, which the coin label also shows.
        Click("Canvas/BuyPanel/Buy");
        Assert.Equal(200, Global.Coin);
        Assert.Equal("200", TextAt("Canvas/GamePlay/Coins"));
        // The bought tool no longer resolves at its old path, so Any finds it.
        Assert.Null(At("DefaultTools/GoldenTrimmer"));
        LcokedPickable bought = Any<LcokedPickable>();
        Assert.True(bought.Unlocked);
        Assert.Equal("Pickable", bought.tag);
        Assert.False(At("Canvas/BuyPanel"));

        // Reopening the level shows the unlock was saved.
        OpenLevel(2);
        Assert.True(Any<LcokedPickable>().Unlocked);
    }

    [Fact]
    public void Too_few_coins_open_the_shop_and_videos_count_down_to_the_unlock()
    {
        // No coins are set, so Buy cannot pay and opens the shop instead.
        AimAtLockedTool();
        Click("Canvas/FPSPanel/Lock");
        Click("Canvas/BuyPanel/Buy");
        Assert.True(At("Canvas/ShopPanel"));
        Assert.False(Golden.Unlocked);

        // Each watched video lowers the count from 2 and saves the watched count under the tool's
        // name; the second unlocks the tool and closes the panel.
        Click("Canvas/BuyPanel/Watch");
        Assert.Equal("1", TextAt("Canvas/BuyPanel/Videos"));
        Assert.Equal(1, PlayerPrefs.GetInt("GoldenTrimmerVideoCount"));
        Assert.False(Golden.Unlocked);
        Click("Canvas/BuyPanel/Watch");
        Assert.True(Any<LcokedPickable>().Unlocked);
        Assert.False(At("Canvas/BuyPanel"));
    }
}
