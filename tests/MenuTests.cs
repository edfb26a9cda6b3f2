/*
 * Drives the MainMenu scene through Main_Menu: the saved volume, the order in which Escape backs
 * out, the settings panel, the booster video offer, and the remove-ads and restore buttons. Each
 * test opens a fresh menu and checks PlayerPrefs, Global flags and the live UI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void Menu_opens_with_the_saved_volume_tweens_fade_and_banner()
    {
        // A stored volume of 0 must show the off sprite and mute the menu's AudioSource as soon as
        // the menu opens.
        PlayerPrefs.SetInt("Volume", 0);
        OpenMenu();
        var menu = Find<Main_Menu>();

        Assert.Same(menu.volOff, menu.Volume[0].GetComponent<Image>().sprite);
        Assert.True(menu.GetComponent<AudioSource>().mute);
        Assert.True(menu.positionTweenObjects[0].isPlaying);
        // Opening the menu requests a banner with argument 5, recorded in ConsoliAds.reports.
        Assert.Contains("ShowBanner 5", ConsoliAds.Instance.reports);
        Host.Run(0.5f);
        // Half a second is enough for the fade image to be nearly transparent.
        Assert.True(Fade.Do.fImg.color.a <= 0.1f);
    }

    [Fact]
    public void Escape_opens_the_exit_panel_from_the_offer_closes_it_and_quits_from_the_bare_menu()
    {
        OpenMenu();
        var menu = Find<Main_Menu>();
        Click("Canvas/Booster");

        // The first Escape swaps the offer for the exit panel, the second closes the exit panel,
        // and only an Escape on the bare menu quits.
        Host.Press(KeyCode.Escape);
        Assert.True(menu.ExitPanel.activeSelf);
        Assert.False(menu.offerPanel.activeSelf);
        Host.Press(KeyCode.Escape);
        Assert.False(menu.ExitPanel.activeSelf);
        Assert.False(Host.Quitting);
        Host.Press(KeyCode.Escape);
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void Volume_button_follows_the_stored_value_not_the_sprite()
    {
        OpenMenu();
        var menu = Find<Main_Menu>();
        Image image = menu.Volume[0].GetComponent<Image>();
        // The sprite is forced to off while the stored value stays on. The first click then turns
        // volume off and keeps the off sprite, which shows the toggle reads PlayerPrefs, not the
        // sprite.
        image.sprite = menu.volOff;

        Click("Canvas/Volume");
        Assert.Equal(0, PlayerPrefs.GetInt("Volume"));
        Assert.Same(menu.volOff, image.sprite);
        Assert.True(menu.GetComponent<AudioSource>().mute);

        Click("Canvas/Volume");
        Assert.Equal(1, PlayerPrefs.GetInt("Volume"));
        Assert.Same(menu.volOn, image.sprite);
        Assert.False(menu.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void Settings_store_the_quality_and_set_the_resolution()
    {
        OpenMenu();
        Click("Canvas/Settings");
        Click("Canvas/SettingsPanel/Box/Quality/High");
        Click("Canvas/SettingsPanel/Box/Resolution/854x480");

        // High is quality level 2, saved under Quality, applied to QualitySettings and kept in
        // Global.QIndex.
        Assert.Equal(2, PlayerPrefs.GetInt("Quality"));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(2, Global.QIndex);
        Assert.Equal((854, 480), (Screen.width, Screen.height));
        Click("Canvas/SettingsPanel/Box/Close");
        Assert.False(At("Canvas/SettingsPanel"));
    }

    [Fact]
    public void Booster_offer_off_mobile_grants_double_time_at_once_and_closes()
    {
        OpenMenu();
        Click("Canvas/Booster");
        // Off mobile no video plays, so the reward is granted at once.
        Click("Canvas/OfferPanel/Watch");

        Assert.True(Global.hasDoubleTimeReward);
        Assert.False(At("Canvas/OfferPanel"));
    }

    [Fact]
    public void A_booster_video_left_unfinished_grants_nothing_once_the_menu_is_gone()
    {
        Host.Platform = RuntimePlatform.Android;
        OpenMenu();
        Click("Canvas/Booster");
        Assert.True(Host.Click(At("Canvas/OfferPanel/Watch").GetComponent<Button>()));
        // The video is skipped: it never reports completion.
        ConsoliAds.Instance.StopAllCoroutines();
        // The scene change removes the menu, and a completion reported after that must not set the
        // booster flag.
        SceneManager.LoadScene("GamePlay13");
        Host.Step();

        ConsoliAds.Instance.onRewardedVideoAdCompleted(AdNetworkName.ADMOBREWARDEDVIDEO);
        Assert.False(Global.hasDoubleTimeReward);
    }

    [Fact]
    public void Remove_ads_opens_the_privacy_panel_and_restore_restores_nothing()
    {
        OpenMenu();
        Click("Canvas/RemoveAds");
        Assert.True(At("Canvas/PrivacyPanel"));

        Click("Canvas/Restore");
        // With no store, restore only logs and leaves RemoveAds unset.
        Assert.Contains("IAPPlugin: no store here; nothing was restored.", Host.Logs);
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));
    }
}
