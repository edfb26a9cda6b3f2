/*
 * Runs in-app purchases through CallAndroidHelper. A shop button sends a product id to Java with
 * u3dToJava_msg, Java's first reply leads to u3dToJava_pay, and a final "id:paid" reply grants the
 * product. Java replies are imitated by sending JavaMessage to the CallAndroidHelper object, and
 * JavaCalls records each outgoing call as its method plus comma-joined arguments.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>In-app purchases through CallAndroidHelper and the app's Java side.</summary>
public class PurchaseTests : GameTest
{
    /// <summary>
    /// The recorded Java calls are cleared after the shop opens, so each test sees only the calls
    /// its own clicks cause.
    /// </summary>
    static void OpenShop(RuntimePlatform platform = RuntimePlatform.Android)
    {
        Host.Platform = platform;
        OpenLevel(1);
        Click("Canvas/GamePlay/Shop");
        AndroidJavaObject.Calls.Clear();
    }

    /// <summary>The Java side answers, as UnitySendMessage does.</summary>
    static void Java(string message) => At("CallAndroidHelper").SendMessage("JavaMessage", message);

    /// <summary>
    /// Each call reads as its method, a space and its arguments, e.g. "u3dToJava_pay 302".
    /// </summary>
    static List<string> JavaCalls => AndroidJavaObject.Calls.Select(c => c.method + " " + string.Join(",", c.args)).ToList();

    [Fact]
    public void Unlock_all_is_granted_by_the_stores_paid_answer()
    {
        OpenShop();
        Click("Canvas/ShopPanel/UnlockAll");
        Assert.Equal(new[] { "u3dToJava_msg 200" }, JavaCalls);
        Java("200");
        // The reply 200 grants nothing by itself; it only leads to the pay call for 302.
        Assert.Equal("u3dToJava_pay 302", JavaCalls.Last());
        Assert.False(PlayerPrefs.HasKey("UnlockAll"));

        Java("302:paid");
        // A paid 302 unlocks premium as well as all, sets hasPremium and removes ads.
        Assert.Equal("Unlocked", PlayerPrefs.GetString("UnlockPremium"));
        Assert.Equal("Unlocked", PlayerPrefs.GetString("UnlockAll"));
        Assert.True(Global.hasPremium);
        Assert.True(MonoSingleton<CallAndroidHelper>.instance.RemoveAd);
        // A locked tool created after the purchase unlocks itself on its next frame and becomes
        // pickable.
        LcokedPickable tool = Add<LcokedPickable>("GoldenRazor");
        Host.Step();
        Assert.True(tool.Unlocked);
        Assert.Equal("Pickable", tool.tag);
    }

    [Fact]
    public void No_answer_an_unpaid_answer_or_no_store_grants_nothing()
    {
        OpenShop();
        Click("Canvas/ShopPanel/UnlockAll");
        Java("200");
        // Any reply other than paid grants nothing.
        Java("302:cancelled");
        Assert.False(PlayerPrefs.HasKey("UnlockAll"));
        Assert.False(Global.hasPremium);

        FreshStart();
        OpenShop(RuntimePlatform.LinuxPlayer);
        Click("Canvas/ShopPanel/UnlockAll");
        // Off Android the purchase is only logged.
        Assert.Contains("No store off Android: product 302 was not bought.", Host.Logs);
        Assert.False(PlayerPrefs.HasKey("UnlockAll"));
    }

    [Fact]
    public void Purchases_that_would_change_nothing_are_refused()
    {
        // UnlockAll already owned, and then all ten levels completed, each make the matching
        // button send nothing to Java.
        PlayerPrefs.SetString("UnlockAll", "Unlocked");
        OpenShop();
        Click("Canvas/ShopPanel/UnlockAll");
        Assert.Empty(JavaCalls);

        PlayerPrefs.DeleteKey("UnlockAll");
        PlayerPrefs.SetInt("CompletedLevels", 10);
        Click("Canvas/ShopPanel/UnlockAllLevels");
        Assert.Empty(JavaCalls);

        // An unknown product id is neither sent on purchase nor granted on a success callback.
        Find<InAppHandler>().MyBuyProduct("android.barbershop.unknown");
        Find<InAppConsoli>().OnSuccess("", "android.barbershop.unknown", 0);
        Assert.Empty(JavaCalls);
        Assert.False(PlayerPrefs.HasKey("UnlockPremium"));
    }

    [Fact]
    public void Unlock_all_with_ads_removed_and_all_levels_open_is_granted_locally()
    {
        // With ten levels done and ads already removed, unlock all is granted at once without any
        // call to Java.
        PlayerPrefs.SetInt("CompletedLevels", 10);
        OpenShop();
        MonoSingleton<CallAndroidHelper>.instance.RemoveAd = true;
        Click("Canvas/ShopPanel/UnlockAll");

        Assert.Empty(JavaCalls);
        Assert.Equal("Unlocked", PlayerPrefs.GetString("UnlockAll"));
        Assert.True(Global.hasPremium);
    }

    [Fact]
    public void Paid_remove_ads_is_saved_and_every_object_rechecks_the_shop()
    {
        OpenShop();
        // hasPremium is set first, so the premium tools showing after the reply proves the Manager
        // rechecked its shop state when ads were removed.
        Global.hasPremium = true;
        Java("300:paid");

        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.True(Global.hasRemoveAds);
        Assert.True(MonoSingleton<CallAndroidHelper>.instance.RemoveAd);
        Assert.True(Manager.manager.premiumToolsParent.activeSelf);
    }
}
