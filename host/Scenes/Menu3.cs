// Issue 3's share of "[3]MainScene": mode buttons, panels and back navigation, settings, GDPR, info and links,
// statistics, click sounds, the screen flip.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void Menu3(Transform canvas, GameObject main, GameObject shop)
    {
        canvas.gameObject.AddComponent<CanvasScaler>();
        canvas.gameObject.AddComponent<Aspect43Canvas>();
        Build.Text("Title", canvas).gameObject.AddComponent<BackgroundColorText>();
        Build.Add<FPSDisplay>("FPSDisplay", canvas);
        var m = main.transform;

        // Mode buttons: the target loads after the click sound.
        var buttonSound = Build.Add<AudioSource>("ButtonSound");
        buttonSound.clip = Clip3("button_click", 0.2f);
        var bs = buttonSound.gameObject.AddComponent<ButtonSound>();
        bs.click_sound = buttonSound;
        var modes = Build.Ui("Mode_Buttons", m);
        modes.AddComponent<MainMenuHiders>();
        Button3("Button_Play", modes.transform, () => bs.PlaySoundAndLoadScene("level1"));
        Button3("Button_TwoPlayers", modes.transform, () => bs.PlaySoundAndLoadScene("TwoPlayers"));
        Button3("Button_OneScreen", modes.transform, () => bs.PlaySoundAndLoadScene("Two_Player_On_A_One_Screen"));
        Button3("Button_Online", modes.transform, () => bs.PlaySoundAndLoadScene("Main"));
        var bestScore = Build.Text("BestScore", m, "Best score: {0}");
        bestScore.gameObject.AddComponent<BestScoreCounter>();
        var place = Build.Ui("Player_Place", m);
        Build.Set(place.AddComponent<ScreenFlipTransformPosition>(), "Position", new Vector3(500, 0, 0));
        Build.Set(place.AddComponent<ScreenFlipTransformRotation>(), "Rotation", new Vector3(0, 180, 0));
        Build.Set(place.AddComponent<ScreenFlipTransformScale>(), "Scale", new Vector3(-1, 1, 1));

        // The shop opens over the main panel; its back button (or the back key) returns.
        var exitScript = Build.Add<ExitScript>("ExitScript");
        var shopCoins = Build.Ui("ShopCoins", canvas);
        var slots = Build.Ui("Weapons_slots_panel", canvas);
        shopCoins.SetActive(false);
        slots.SetActive(false);
        var fromShop = shop.AddComponent<ExitScriptFromShop>();
        fromShop.MainPanel = main;
        fromShop.ShopCoins = shopCoins;
        fromShop.CurrentPanel = shop;
        fromShop.Weapons_slots_panel = slots;
        fromShop.exit_script = exitScript;
        Button3("Button_Shop", m, () =>
        {
            exitScript.enabled = false;
            main.SetActive(false);
            shop.SetActive(true);
            shopCoins.SetActive(true);
            slots.SetActive(true);
        });
        Button3("Shop_Back", shop.transform, fromShop.Back).gameObject.AddComponent<PhysicalBackButton>();

        // Settings.
        var settings = Panel3("Settings", canvas, m);
        var s = Build.Add<GameSettings>("GameSettings");
        var st = settings.transform;
        s.sound_img = Button3("Sound", st, s.Sound).image;
        s.music_img = Button3("Music", st, s.Music).image;
        Button3("PlayerPotision", st, s.PlayerPotision);
        s.player_potision_text = Build.Text("PlayerPotision_Text", st);
        s.left_img = Build.Image("Left_Image", st);
        s.right_img = Build.Image("Right_Image", st);
        s.invitation_img = Button3("Invitation", st, s.Button_Invitation).image;
        s.invitation_text = Build.Text("Invitation_Text", st);
        s.aiming_tip_img = Button3("AimingTip", st, s.AimingTip).image;
        s.aiming_tip_text = Build.Text("AimingTip_Text", st);
        Button3("ChangeBackground", st, s.ChangeBackground);
        s.background_text = Build.Text("Background_Text", st);
        s.sound_on = Sprite3("sound_on"); s.sound_off = Sprite3("sound_off");
        s.music_on = Sprite3("music_on"); s.music_off = Sprite3("music_off");
        s.player_potision_spr = Sprite3("hand"); s.player_potision_empty_spr = Sprite3("empty");
        s.invitation_spr_on = Sprite3("invitation_on"); s.invitation_spr_off = Sprite3("invitation_off");
        s.aiming_tip_spr_1 = Sprite3("aiming_tip_1"); s.aiming_tip_spr_2 = Sprite3("aiming_tip_2");
        Toggle3("Toggle_Sounds", st).gameObject.AddComponent<ToggleSounds>();
        Toggle3("Toggle_Music", st).gameObject.AddComponent<ToggleMusic>();
        Toggle3("Toggle_Hand", st).gameObject.AddComponent<ToggleHand>();
        var debug = Toggle3("Toggle_Debug", st).gameObject.AddComponent<ToggleDebug>();
        Button3("Debug_ResetItems", st, debug.ResetItems);

        // GDPR consent and exit (the No-Ads button is the purchases part's, Menu5).
        var menu = Build.Add<MainMenu>("MainMenu");
        var privacy = Panel3("Privacy", canvas, m);
        menu.toggle_AdMob = Toggle3("Toggle_AdMob", privacy.transform);
        Button3("Submit", privacy.transform, () => { menu.SubmitButton(); privacy.SetActive(false); });
        Button3("PrivacyPolicy", privacy.transform, menu.OpenPrivacePolicy);
        var exit = Panel3("Exit", canvas, m);
        Button3("Exit_Yes", exit.transform, bs.PlaySoundAndExitGame).onClick.AddListener(menu.Exit);
        m.Find("Button_Exit").gameObject.AddComponent<PhysicalBackButton>();

        // About window, links, cross-promotion.
        var info = Panel3("Info", canvas, m);
        var it = info.transform;
        var about = info.AddComponent<InfoWindowController>();
        Build.Set(about, "VersionTF", Build.Text("Version", it));
        Button3("Facebook", it, about.OpenFacebook);
        Button3("Vkontakte", it, about.OpenVkontakte);
        var social = Build.Add<SocialButtons>("SocialButtons", m);
        var sl = social.transform;
        social.app1_bt = Button3("App1", sl, social.OpenApp1).gameObject;
        social.app2_bt = Button3("App2", sl, social.OpenApp2).gameObject;
        social.app3_bt = Button3("App3", sl, social.OpenApp3).gameObject;
        social.app4_bt = Button3("App4", sl, social.OpenApp4).gameObject;
        Button3("MoreApps", it, social.bt_MoreApp);
        Button3("RateApp", it, social.bt_RateApp);
        Button3("Social_Facebook", it, social.bt_Facebook);
        Button3("Social_Twitter", it, social.bt_Twitter);
        Button3("Social_Vk", it, social.bt_Vk);
        Button3("Social_GPlus", it, social.bt_G_plus);
        var gunner = Build.Add<GunnerBanner>("GunnerBanner", canvas);
        var holder = Build.Ui("Gunner_Holder", gunner.transform);
        Build.Set(gunner, "Holder", holder);
        Build.Set(gunner, "Banner", Build.Image("Gunner_Banner", holder.transform).gameObject);
        Build.Set(gunner, "InstallButton", Build.Button("Gunner_Install", holder.transform));
        Build.Set(gunner, "CloseButton", Build.Button("Gunner_Close", holder.transform));

        // Statistics.
        var stats = Panel3("Statistic", canvas, m).AddComponent<MainMenuStatistics>();
        var sp = stats.transform;
        stats.best_score = Build.Text("Stat_BestScore", sp);
        stats.best_score_2 = Build.Text("Stat_BestScore2", sp);
        stats.headshots = Build.Text("Stat_Headshots", sp);
        stats.headshots_combo = Build.Text("Stat_Combo", sp);
        stats.apples = Build.Text("Stat_Apples", sp);
        stats.arrows = Build.Text("Stat_Arrows", sp);
        stats.accuracy = Build.Text("Stat_Accuracy", sp);
        stats.kills = Build.Text("Stat_Kills", sp);
        stats.deaths = Build.Text("Stat_Deaths", sp);
        stats.money_earned = Build.Text("Stat_Money", sp);

        var panels = Build.Add<ExitScript2>("ExitScript2");
        panels.PlayPanel = main;
        panels.InfoPanel = info;
        panels.SettingsPanel = settings;
        panels.Privacy_preferences = privacy;
        panels.ExitPanel = exit;
        panels.StatisticPanel = stats.gameObject;
    }

    // A button that clicks (UIClickSound).
    static Button Button3(string name, Transform parent, UnityAction onClick)
    {
        var b = Build.Button(name, parent, onClick);
        b.gameObject.AddComponent<UIClickSound>();
        return b;
    }

    static Toggle Toggle3(string name, Transform parent)
    {
        var t = Build.Toggle(name, parent, false);
        t.gameObject.AddComponent<UIClickSound>();
        return t;
    }

    // A closed panel "NAME_Panel", opened by "Button_NAME" on the main panel and closed by its "NAME_Close" (a back button).
    static GameObject Panel3(string name, Transform canvas, Transform main)
    {
        var panel = Build.Ui(name + "_Panel", canvas);
        Button3("Button_" + name, main, () => panel.SetActive(true));
        Button3(name + "_Close", panel.transform, () => panel.SetActive(false)).gameObject.AddComponent<PhysicalBackButton>();
        panel.SetActive(false);
        return panel;
    }
}
