// "[3]MainScene": mode buttons, panels and back navigation, settings, GDPR, info and links,
// statistics, click sounds, the screen flip.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void MenuNavigationAndSettings(Transform canvas, GameObject main, GameObject shop)
    {
        // The scaler and the 4:3 aspect component go on the canvas root itself, so they act on
        // everything this part and the others place under it.
        canvas.gameObject.AddComponent<CanvasScaler>();
        canvas.gameObject.AddComponent<Aspect43Canvas>();
        Build.Text("Title", canvas).gameObject.AddComponent<BackgroundColorText>();
        Build.Add<FPSDisplay>("FPSDisplay", canvas);
        var m = main.transform;

        // Mode buttons: the target loads after the click sound.
        var buttonSound = Build.Add<AudioSource>("ButtonSound");
        // The click source's clip comes from BlankClip with the name "button_click" and the length
        // argument 0.2.
        buttonSound.clip = BlankClip("button_click", 0.2f);
        // ButtonSound sits on the AudioSource's own object and gets it as click_sound, and this
        // one instance serves all four mode buttons and Exit_Yes.
        var bs = buttonSound.gameObject.AddComponent<ButtonSound>();
        bs.click_sound = buttonSound;
        var modes = Build.Ui("Mode_Buttons", m);
        modes.AddComponent<MainMenuHiders>();
        // Each mode button passes its scene name to bs. "Main" is the online lobby that Online.cs
        // registers.
        MenuButton("Button_Play", modes.transform, () => bs.PlaySoundAndLoadScene("level1"));
        MenuButton("Button_TwoPlayers", modes.transform, () => bs.PlaySoundAndLoadScene("TwoPlayers"));
        MenuButton("Button_OneScreen", modes.transform, () => bs.PlaySoundAndLoadScene("Two_Player_On_A_One_Screen"));
        MenuButton("Button_Online", modes.transform, () => bs.PlaySoundAndLoadScene("Main"));
        // The text starts as the pattern "Best score: {0}", and BestScoreCounter is added to that
        // same object.
        var bestScore = Build.Text("BestScore", m, "Best score: {0}");
        bestScore.gameObject.AddComponent<BestScoreCounter>();
        var place = Build.Ui("Player_Place", m);
        // Player_Place gets three screen-flip components, each handed a value by field name: an x
        // offset of 500, a 180° turn about y and an x scale of -1.
        Build.Set(place.AddComponent<ScreenFlipTransformPosition>(), "Position", new Vector3(500, 0, 0));
        Build.Set(place.AddComponent<ScreenFlipTransformRotation>(), "Rotation", new Vector3(0, 180, 0));
        Build.Set(place.AddComponent<ScreenFlipTransformScale>(), "Scale", new Vector3(-1, 1, 1));

        // The shop opens over the main panel; its back button (or the back key) returns.
        var exitScript = Build.Add<ExitScript>("ExitScript");
        // ShopCoins and the weapon slots panel start hidden. The shop button shows them, and
        // ExitScriptFromShop holds references to both. MenuShopAndStickman looks this panel up by
        // name under the canvas and creates its own only if that lookup yields null.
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
        MenuButton("Button_Shop", m, () =>
        {
            // exitScript is disabled while the shop is shown, and ExitScriptFromShop holds this
            // same instance as exit_script.
            exitScript.enabled = false;
            main.SetActive(false);
            shop.SetActive(true);
            shopCoins.SetActive(true);
            slots.SetActive(true);
        });
        // The shop's back button calls fromShop.Back. Like Button_Exit and each MenuPanel close
        // button, it also gets a PhysicalBackButton.
        MenuButton("Shop_Back", shop.transform, fromShop.Back).gameObject.AddComponent<PhysicalBackButton>();

        // Settings.
        var settings = MenuPanel("Settings", canvas, m);
        // Sound, Music, Invitation and AimingTip hand their own button's Image to GameSettings.
        // PlayerPotision keeps only its text and the two side images.
        var s = Build.Add<GameSettings>("GameSettings");
        var st = settings.transform;
        s.sound_img = MenuButton("Sound", st, s.Sound).image;
        s.music_img = MenuButton("Music", st, s.Music).image;
        MenuButton("PlayerPotision", st, s.PlayerPotision);
        s.player_potision_text = Build.Text("PlayerPotision_Text", st);
        s.left_img = Build.Image("Left_Image", st);
        s.right_img = Build.Image("Right_Image", st);
        s.invitation_img = MenuButton("Invitation", st, s.Button_Invitation).image;
        s.invitation_text = Build.Text("Invitation_Text", st);
        s.aiming_tip_img = MenuButton("AimingTip", st, s.AimingTip).image;
        s.aiming_tip_text = Build.Text("AimingTip_Text", st);
        MenuButton("ChangeBackground", st, s.ChangeBackground);
        s.background_text = Build.Text("Background_Text", st);
        // Each sprite field gets its own BlankSprite, made by name, in on/off or first/second
        // pairs.
        s.sound_on = BlankSprite("sound_on"); s.sound_off = BlankSprite("sound_off");
        s.music_on = BlankSprite("music_on"); s.music_off = BlankSprite("music_off");
        s.player_potision_spr = BlankSprite("hand"); s.player_potision_empty_spr = BlankSprite("empty");
        s.invitation_spr_on = BlankSprite("invitation_on"); s.invitation_spr_off = BlankSprite("invitation_off");
        s.aiming_tip_spr_1 = BlankSprite("aiming_tip_1"); s.aiming_tip_spr_2 = BlankSprite("aiming_tip_2");
        MenuToggle("Toggle_Sounds", st).gameObject.AddComponent<ToggleSounds>();
        MenuToggle("Toggle_Music", st).gameObject.AddComponent<ToggleMusic>();
        MenuToggle("Toggle_Hand", st).gameObject.AddComponent<ToggleHand>();
        // The debug toggle's component also serves the reset button below, so that button's
        // listener is bound to this instance.
        var debug = MenuToggle("Toggle_Debug", st).gameObject.AddComponent<ToggleDebug>();
        MenuButton("Debug_ResetItems", st, debug.ResetItems);

        // GDPR consent and exit (the No-Ads button is the purchases part's, MenuAdsAndPurchases).
        var menu = Build.Add<MainMenu>("MainMenu");
        var privacy = MenuPanel("Privacy", canvas, m);
        menu.toggle_AdMob = MenuToggle("Toggle_AdMob", privacy.transform);
        // Submit calls menu.SubmitButton first and then hides the privacy panel itself.
        MenuButton("Submit", privacy.transform, () => { menu.SubmitButton(); privacy.SetActive(false); });
        MenuButton("PrivacyPolicy", privacy.transform, menu.OpenPrivacePolicy);
        var exit = MenuPanel("Exit", canvas, m);
        // Exit_Yes ends up with two listeners in order: the sound-and-exit call that MenuButton
        // added, then menu.Exit appended after it.
        MenuButton("Exit_Yes", exit.transform, bs.PlaySoundAndExitGame).onClick.AddListener(menu.Exit);
        // Button_Exit is not created here. It is the opening button that MenuPanel("Exit", ...)
        // put on the main panel, so this lookup by name depends on that call running first.
        m.Find("Button_Exit").gameObject.AddComponent<PhysicalBackButton>();

        // About window, links, cross-promotion.
        var info = MenuPanel("Info", canvas, m);
        var it = info.transform;
        var about = info.AddComponent<InfoWindowController>();
        Build.Set(about, "VersionTF", Build.Text("Version", it));
        MenuButton("Facebook", it, about.OpenFacebook);
        MenuButton("Vkontakte", it, about.OpenVkontakte);
        // The social component sits under the main panel and its four app buttons are its
        // children, while the store and social links go onto the info panel.
        var social = Build.Add<SocialButtons>("SocialButtons", m);
        var sl = social.transform;
        social.app1_bt = MenuButton("App1", sl, social.OpenApp1).gameObject;
        social.app2_bt = MenuButton("App2", sl, social.OpenApp2).gameObject;
        social.app3_bt = MenuButton("App3", sl, social.OpenApp3).gameObject;
        social.app4_bt = MenuButton("App4", sl, social.OpenApp4).gameObject;
        MenuButton("MoreApps", it, social.bt_MoreApp);
        MenuButton("RateApp", it, social.bt_RateApp);
        MenuButton("Social_Facebook", it, social.bt_Facebook);
        MenuButton("Social_Twitter", it, social.bt_Twitter);
        MenuButton("Social_Vk", it, social.bt_Vk);
        MenuButton("Social_GPlus", it, social.bt_G_plus);
        // The banner, install and close buttons all sit under Gunner_Holder. The two buttons get
        // no listener here and are handed to GunnerBanner as fields.
        var gunner = Build.Add<GunnerBanner>("GunnerBanner", canvas);
        var holder = Build.Ui("Gunner_Holder", gunner.transform);
        Build.Set(gunner, "Holder", holder);
        Build.Set(gunner, "Banner", Build.Image("Gunner_Banner", holder.transform).gameObject);
        Build.Set(gunner, "InstallButton", Build.Button("Gunner_Install", holder.transform));
        Build.Set(gunner, "CloseButton", Build.Button("Gunner_Close", holder.transform));

        // Statistics.
        var stats = MenuPanel("Statistic", canvas, m).AddComponent<MainMenuStatistics>();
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

        // ExitScript2 is given every panel this part builds, with the main panel as PlayPanel and
        // the statistics panel taken back from its component.
        var panels = Build.Add<ExitScript2>("ExitScript2");
        panels.PlayPanel = main;
        panels.InfoPanel = info;
        panels.SettingsPanel = settings;
        panels.Privacy_preferences = privacy;
        panels.ExitPanel = exit;
        panels.StatisticPanel = stats.gameObject;
    }

    // A button that clicks (UIClickSound).
    static Button MenuButton(string name, Transform parent, UnityAction onClick)
    {
        var b = Build.Button(name, parent, onClick);
        b.gameObject.AddComponent<UIClickSound>();
        return b;
    }

    /// <summary>
    /// The toggle starts off and gets no listener here. Callers add their own component
    /// (ToggleSounds, ToggleDebug and so on) to the returned toggle's object.
    /// </summary>
    static Toggle MenuToggle(string name, Transform parent)
    {
        var t = Build.Toggle(name, parent, false);
        t.gameObject.AddComponent<UIClickSound>();
        return t;
    }

    // A closed panel "NAME_Panel", opened by "Button_NAME" on the main panel and closed by its "NAME_Close" (a back button).
    static GameObject MenuPanel(string name, Transform canvas, Transform main)
    {
        var panel = Build.Ui(name + "_Panel", canvas);
        // The opening button goes on the main panel and captures the panel, so it can still show
        // the panel while the panel is inactive.
        MenuButton("Button_" + name, main, () => panel.SetActive(true));
        MenuButton(name + "_Close", panel.transform, () => panel.SetActive(false)).gameObject.AddComponent<PhysicalBackButton>();
        // The panel is hidden only after both buttons exist, and its close button, being a child,
        // is hidden along with it.
        panel.SetActive(false);
        return panel;
    }
}
