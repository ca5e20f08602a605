// The main menu's navigation, settings, sound, info and the services that live across scenes.
using Assets.All_Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    private void Menu()
    {
        Launch("[3]MainScene");
        Run("wait 0.1");
    }

    private void Relaunch()
    {
        Run("quit");
        Menu();
    }

    private static bool IsOn(string name) { return Find(name).GetComponent<Toggle>().isOn; }

    // The loading scene starts the services; they and the music live on in the menu.
    [Fact]
    public void ServicesStartInTheLoadingSceneAndLiveOnInTheMenu()
    {
        Launch();
        var music = BackgroundMusic.Instance.bg_audio_source;
        Run("wait 3.1");
        Assert.Equal("[3]MainScene", Scene);
        Assert.Same(music, BackgroundMusic.Instance.bg_audio_source);
        Assert.True(music.isPlaying);
        Assert.NotNull(Find("Managers"));
        Assert.Equal(1, StatisticsManager.totalRuns);
        Assert.Empty(Engine.Errors);
    }

    // The chain reaches StatisticsManager on every launch; its counter is kept in Storage.
    [Fact]
    public void EveryLaunchCountsAGameRun()
    {
        Menu();
        Relaunch();
        Assert.Equal(2, StatisticsManager.totalRuns);
    }

    // Before the tutorial is completed, Play goes to the tutorial and remembers level1.
    [Fact]
    public void PlayTakesTheTutorialDetourOnce()
    {
        Menu();
        int tutorial = 0;
        Engine.RegisterScene("Tutorial", () => tutorial++);
        Run("tap Button_Play", "tap Button_Play", "wait 0.1");
        Assert.Equal("[3]MainScene", Scene);
        Run("wait 0.2");
        Assert.Equal("Tutorial", Scene);
        Assert.Equal(1, tutorial);
        Assert.Equal("level1", GlobalVariables.NextSceneAfterTutorial);
        Assert.True(GlobalVariables.StatusShowTutorialScene);
    }

    // Once the tutorial is completed, the mode buttons load their scene, with one click per tap.
    [Fact]
    public void ModeButtonsLoadTheirSceneOnceTheTutorialIsDone()
    {
        Menu();
        PlayerPrefs.SetInt("tutorial_is_completed", 1);
        Relaunch();
        Engine.RegisterScene("TwoPlayers", () => { });
        Run("tap Button_TwoPlayers", "wait 0.3");
        Assert.Equal("TwoPlayers", Scene);
        Assert.Null(GlobalVariables.NextSceneAfterTutorial);
        Assert.Single(AudioSource.Played, clip => clip.EndsWith("click"));
    }

    // Exit asks, then sends the analytics event and quits.
    [Fact]
    public void ExitSendsTheSessionEndAndQuits()
    {
        Menu();
        Assert.Contains("Analytics: Button_Stop_Session", Logged("tap Button_Exit", "tap Exit_Yes"));
        Assert.True(Engine.QuitRequested);
    }

    // Each setting switches its label and is still set after a relaunch.
    [Fact]
    public void SettingsSwitchAndPersistAcrossARelaunch()
    {
        Menu();
        int background = GlobalVariables.BackgroundId;
        Run("tap Button_Settings", "tap Sound", "tap Music", "tap PlayerPotision", "tap AimingTip", "tap ChangeBackground", "tap Invitation");
        Assert.False(BackgroundMusic.Instance.bg_audio_source.isPlaying);
        Assert.Equal("Right hand", Text("PlayerPotision_Text"));
        Assert.Equal("Aiming Tip", Text("AimingTip_Text"));
        string bg = background == 4 ? "Background OFF" : "Background " + (background + 1);
        Assert.Equal(bg, Text("Background_Text"));
        Assert.Equal(background == 4 ? null : "background_" + (background + 1), Background.instance.sprite_renderer.sprite?.name);
        Relaunch();
        Run("tap Button_Settings");
        Assert.False(GlobalVariables.Sound);
        Assert.Equal("invitation_on", Find("Invitation").GetComponent<Image>().sprite.name);
        Assert.Equal("sound_off", Find("Sound").GetComponent<Image>().sprite.name);
        Assert.Equal("music_off", Find("Music").GetComponent<Image>().sprite.name);
        Assert.False(BackgroundMusic.Instance.bg_audio_source.isPlaying);
        Assert.Equal("Right hand", Text("PlayerPotision_Text"));
        Assert.Equal("Aiming Tip", Text("AimingTip_Text"));
        Assert.Equal(bg, Text("Background_Text"));
    }

    // The hand side flips the marked objects and the camera flag, and back.
    [Fact]
    public void HandSideFlipsTheScreen()
    {
        Menu();
        var place = Find("Player_Place").transform;
        Run("tap Button_Settings", "tap PlayerPotision");
        Assert.Equal(new Vector3(500, 0, 0), place.localPosition);
        Assert.Equal(new Vector3(-1, 1, 1), place.localScale);
        Assert.False(Status_Scene.Inst.MainCamera_orientation);
        Run("tap PlayerPotision");
        Assert.Equal(Vector3.zero, place.localPosition);
        Assert.True(Status_Scene.Inst.MainCamera_orientation);
    }

    // Only the first aiming-tip press of the screen is reported.
    [Fact]
    public void OnlyTheFirstAimingTipPressIsReported()
    {
        Menu();
        var log = Logged("tap Button_Settings", "tap AimingTip", "tap AimingTip");
        Assert.Single(log.Split('\n'), l => l.StartsWith("Analytics: Aming_Tip"));
        Assert.Equal("Aiming Tip", Text("AimingTip_Text"));
    }

    // The parallel toggles keep their own Storage values across a relaunch.
    [Fact]
    public void ParallelTogglesPersist()
    {
        Menu();
        Run("tap Button_Settings");
        Assert.True(IsOn("Toggle_Sounds"));
        Assert.False(IsOn("Toggle_Music"));
        Run("tap Toggle_Sounds", "tap Toggle_Music", "tap Toggle_Hand");
        Relaunch();
        Run("tap Button_Settings");
        Assert.False(IsOn("Toggle_Sounds"));
        Assert.True(IsOn("Toggle_Music"));
        Assert.False(IsOn("Toggle_Hand"));
        Assert.Equal(0, Storage.GetInt("snd"));
    }

    // The consent toggle is saved on submit and read back; the policy opens.
    [Fact]
    public void ConsentIsSavedOnSubmit()
    {
        Menu();
        Run("tap Button_Privacy");
        Assert.True(IsOn("Toggle_AdMob"));
        Run("tap Toggle_AdMob", "tap Submit", "tap Button_Privacy", "tap PrivacyPolicy");
        Assert.Equal(1, PlayerPrefs.GetInt("visiblToggleAdMob"));
        Assert.False(Status_Scene.Inst.acces_GDPR);
        Assert.Contains("http://games-studio.example/private-policy.html", Application.OpenedUrls);
        Relaunch();
        Run("tap Button_Privacy");
        Assert.False(IsOn("Toggle_AdMob"));
    }

    // The about window shows the version and opens the links.
    [Fact]
    public void AboutWindowShowsTheVersionAndOpensLinks()
    {
        Menu();
        Run("tap Button_Info", "tap Facebook", "tap RateApp");
        Assert.Equal("Version: 1.0", Text("Version"));
        Assert.Contains("https://www.facebook.com/ExampleStudio", Application.OpenedUrls);
        Assert.Contains("market://details?id=com.selnono.TheArchers2", Application.OpenedUrls);
    }

    // A sister-app button pays once, then the next one shows.
    [Fact]
    public void SisterAppButtonPaysOnceThenTheNextShows()
    {
        Menu();
        Assert.Null(Find("App2"));
        Run("tap App1");
        Assert.Equal(999, PlayerInventory.money_count);
        Assert.Null(Find("App1"));
        Relaunch();
        Assert.Null(Find("App1"));
        Assert.NotNull(Find("App2"));
    }

    // The banner pops in on runs 2 to 4 only; Install stops it for good.
    [Fact]
    public void GunnerBannerShowsOnTheSecondRun()
    {
        Menu();
        Assert.Null(Find("Gunner_Holder"));
        Relaunch();
        Run("wait 1.4");
        Assert.Equal(Vector3.one, Find("Gunner_Holder").transform.localScale);
        Run("tap Gunner_Install");
        Relaunch();
        Assert.Null(Find("Gunner_Holder"));
        Assert.Equal(999, PlayerPrefs.GetInt("ganabana"));
    }

    // The back key closes the open panel, opens the exit question on the main panel, and leaves the shop
    // without also pressing the main panel's back button.
    [Fact]
    public void BackKeyClosesTheTopPanel()
    {
        Menu();
        Run("tap Button_Settings", "key Escape");
        Assert.Null(Find("Settings_Panel"));
        Run("tap Button_Shop");
        Assert.Null(Find("Main_Panel"));
        Run("key Escape");
        Assert.NotNull(Find("Main_Panel"));
        Assert.Null(Find("Shop_Panel"));
        Assert.Null(Find("ShopCoins"));
        Assert.Null(Find("Exit_Panel"));
        Run("key Escape");
        Assert.NotNull(Find("Exit_Panel"));
    }

    // The statistics panel and the best-score label show the saved totals.
    [Fact]
    public void StatisticsShowTheSavedTotals()
    {
        Menu();
        PlayerPrefs.SetInt("total_kills", 12);
        PlayerPrefs.SetInt("total_arrows_count", 40);
        PlayerPrefs.SetInt("total_number_of_hits", 10);
        PlayerPrefs.SetInt("b_qar", 7);
        Relaunch();
        Run("tap Button_Statistic");
        Assert.Equal("12", Text("Stat_Kills"));
        Assert.Equal("25%", Text("Stat_Accuracy"));
        Assert.Equal("Best score: 7", Text("Stat_BestScore"));
        Assert.Equal("Best score: 7", Text("BestScore"));
    }

    // Registered menu items move off screen around a popup and come back.
    [Fact]
    public void MenuItemsHideAroundPopups()
    {
        Menu();
        var modes = Find("Mode_Buttons").transform;
        var at = modes.position;
        Run("tap NoAdsButton");
        Assert.Equal(new Vector3(-5000, 0, 0), modes.position);
        Run("tap CloseNoAds");
        Assert.Equal(at, modes.position);
    }

    // Buttons click while sound is on, and not once it is off.
    [Fact]
    public void ButtonsClickOnlyWithSoundOn()
    {
        Menu();
        Run("tap Button_Settings");
        Assert.Contains("click", AudioSource.Played);
        Run("wait 0.2", "tap Sound");
        AudioSource.Played.Clear();
        Run("wait 0.2", "tap AimingTip");
        Assert.DoesNotContain("click", AudioSource.Played);
    }

    // Debug shows the FPS overlay; Reset items wipes the saved items and quits.
    [Fact]
    public void DebugToggleShowsFpsAndResetWipesItems()
    {
        Menu();
        Assert.Null(Find("FPSDisplay"));
        Run("tap Button_Settings", "tap Toggle_Debug");
        Assert.NotNull(Find("FPSDisplay"));
        PlayerPrefs.SetInt("bow_3", 1);
        PlayerInventory.money_count = 50;
        Run("tap Debug_ResetItems");
        Assert.False(PlayerPrefs.HasKey("bow_3"));
        Assert.Equal(0, PlayerPrefs.GetInt("money_count"));
        Assert.True(Engine.QuitRequested);
    }

    // The title takes the camera's colour.
    [Fact]
    public void TitleTakesTheCameraColour()
    {
        Menu();
        Assert.Equal(Camera.main.backgroundColor, Find("Title").GetComponent<Text>().color);
    }
}
