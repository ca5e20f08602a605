// "level1" (single-player survival) and "Tutorial": the player, the enemy archers the spawner makes, the arrows, the
// score, continue, game-over and pause canvases. LevelArsenalAndEnemies.cs adds the arsenal, enemy kinds and skills.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Registers the two scene builders by name, then registers the floating-text prefab under the
    /// Resources path it is loaded from.
    /// </summary>
    static partial void RegisterLevelAndTutorial()
    {
        Engine.RegisterScene("level1", Level1);
        Engine.RegisterScene("Tutorial", Tutorial);
        // The "+N" coins text that FloatingTextController loads.
        var text = Engine.Prefab("FloatingText").AddComponent<FloatingText>();
        text.damageText = Build.Text("Text", text.transform);
        text.life_time = 1f;
        Resources.Register("Prefabs/FloatingText", text);
    }

    /// <summary>The arsenal and enemies of "level1": spears, shurikens, axes, helmets, shields, swordsmen, mages, skills.</summary>
    static partial void LevelArsenalAndEnemies(GameObject player, Transform canvas, GameObject skills_canvas, EnemySpawner spawner, ContinueButton continue_button);

    /// <summary>
    /// Builds the shared battle, then a spawner that holds the player's health and two archer
    /// prefabs, one plain and one with an apple on the head. The spawner is handed to the continue
    /// button before the arsenal builder receives everything.
    /// </summary>
    static void Level1()
    {
        var player = Battle(out var canvas, out var skills, out var continue_button);
        var spawner = Build.Add<EnemySpawner>("EnemySpawner");
        spawner.player_hp = player.GetComponent<PlayerHPD>();
        // Both prefabs are built with shoots set to true, so their EnemyAimingD stays enabled.
        spawner.archer = Archer(Engine.Prefab("archer"), true);
        spawner.archer_with_apple = Archer(Engine.Prefab("archer_with_apple"), true);
        var enemy = spawner.archer_with_apple.GetComponent<EnemyAimingD>();
        enemy.with_apple = true;
        // The apple becomes a child of the archer's head transform, which Arms stored as the
        // aimer's head field, and E_dead keeps a reference to it.
        enemy.GetComponent<E_dead>().apple = Build.Obj("apple", enemy.head).transform;
        continue_button.enemy_spawner = spawner;
        LevelArsenalAndEnemies(player, canvas, skills, spawner, continue_button);
    }

    // Two archers that do not shoot, one after the other; then the level the player chose.
    static void Tutorial()
    {
        // Unlike level1, the tutorial builds no spawner and no arsenal, and its continue button
        // gets no enemy_spawner.
        Battle(out _, out _, out _);
        var tutorial = Build.Add<global::Tutorial>("Tutorial");
        // The two targets stand at x 14 and x 10 on y -9.75, the same height as the player's root.
        // They are built on fresh objects rather than prefabs, cannot shoot, and start inactive.
        tutorial.steps = new[] { new Vector3(14f, -9.75f), new Vector3(10f, -9.75f) }.Select(p =>
        {
            var step = Archer(Build.Obj("archer"), false);
            step.transform.position = p;
            // This lowers the archer's usual hp of 2 to 1, which equals the damage of 1 that the
            // arrow builder gives every arrow.
            step.GetComponent<E_hp>().hp = 1f;
            step.SetActive(false);
            return step;
        }).ToArray();
    }

    // What both scenes hold: camera, backdrop, sounds, effects, ground, the player and the canvases.
    static GameObject Battle(out Transform canvas, out GameObject skills, out ContinueButton continue_button)
    {
        // An orthographic size of 15 shows 15 units above and 15 units below the camera's centre.
        var cam = Build.MainCamera(15f);
        var colours = Colours(cam);
        // Blanks fills any sound fields on SoundEffects that are still unset.
        Blanks(Build.Add<SoundEffects>("SoundEffects"));
        Build.Add<Banners_Controller>("Banners_Controller");
        Effects();
        var snow = Build.Obj("snow");
        snow.SetActive(false);
        Build.Add<Snow>("Snow").snow = snow;

        // The ground's centre is at y -10.25 and it is 1 unit tall, so its top is at -10.25 + 0.5
        // = -9.75, where the player's root stands. It spans x -27 to -11.
        var ground = Solid("Ground", null, new Vector2(-19f, -10.25f), new Vector2(16f, 1f));
        ground.tag = "Ground";
        ground.layer = LayerMask.NameToLayer("Ground");
        // This wide trigger spans x -100 to 100 and y -25 to -23, far below the ground, so
        // ObjectDestroyer can catch anything that falls.
        var bottom = Solid("EnemyDestroyer", null, new Vector2(0f, -24f), new Vector2(200f, 2f));
        bottom.GetComponent<Collider2D>().isTrigger = true;
        bottom.AddComponent<ObjectDestroyer>();

        // The player is built before the HUD because the weapon wiring below reads the player's
        // PlayerParts.
        var player = Player();

        canvas = Build.Ui("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();
        var hud = Build.Ui("HUD", canvas);
        skills = Build.Ui("Skills_Canvas", canvas);
        var pause_panel = Build.Ui("PausePanel", canvas);
        var score = Build.Text("Score", canvas, "0");

        // Weapon slots: slot 0 the bow (or the second weapon), slots 1 and 2 special arrows.
        var weapons = Build.Ui("Weapons", hud.transform).AddComponent<PlayerWeapons>();
        // Seven blank icons, the same count as the bow's arrow kinds built in Player.
        weapons.icons_of_all_weapons = Sprites(7);
        weapons.weapon_slots = new GameObject[3];
        weapons.weapons_slot_img = new Image[3];
        weapons.arrows_count_text = new Text[3];
        var current = weapons.gameObject.AddComponent<CurrentWeapon>();
        current.slot_select_imgs = new GameObject[3];
        // Index i names the same slot in all four arrays: its button, its image, its count text
        // and its selection marker. Each SwitchWeapon carries its own index, so a click on slot i
        // calls ChangehWeapon for that slot.
        for (int i = 0; i < 3; i++)
        {
            var slot = Build.Button("slot " + i, weapons.transform);
            var sw = slot.gameObject.AddComponent<SwitchWeapon>();
            sw.slot_id = i;
            slot.onClick.AddListener(sw.ChangehWeapon);
            weapons.weapon_slots[i] = slot.gameObject;
            weapons.weapons_slot_img[i] = slot.GetComponent<Image>();
            weapons.arrows_count_text[i] = Build.Text("count", slot.transform);
            current.slot_select_imgs[i] = Build.Ui("selected", slot.transform);
        }
        weapons.hand = Build.Ui("hand", weapons.transform);
        weapons.hand.SetActive(false);
        // The second-weapon icon and its markers live inside slot 0, which the bow shares.
        current.second_weapon = Build.Ui("second_weapon", weapons.weapon_slots[0].transform);
        current.second_weapon_slot_img = Build.Image("second_weapon_img", current.second_weapon.transform);
        current.second_weapon_select_img = Build.Ui("second_weapon_selected", current.second_weapon.transform);
        current.weapon_1_anim = weapons.weapon_slots[0].AddComponent<Animator>();
        current.fire_damage_per_second = 1f;
        current.fire_damage_duration = 2f;
        current.freezing_duration = 2f;
        current.poison_damage_per_second = 1f;
        current.poison_damage_duration = 4f;
        // The controller and CurrentWeapon both point at the same PlayerWeapons, and the arrow
        // effects come from the player rig.
        var parts = player.GetComponent<PlayerParts>();
        current.arrow_effects = parts.arrow_effects;
        current.player_weapons = weapons;
        current.player_weapon_controller = parts.player_weapon_controller;
        parts.player_weapon_controller.player_weapons = weapons;
        Build.Ui("Inventory", hud.transform).AddComponent<GameInventoryPanel>().player_weapons = weapons;

        AimingArc();

        var equipment = Build.Add<PlayerEquipment>("PlayerEquipment");
        equipment.bows = Sprites(11);
        equipment.spears = Sprites(14);
        equipment.spears_blade = Sprites(14);
        equipment.shurikens = Sprites(10);
        equipment.axes = Sprites(5);
        // Must run after Player(), because Equip reads the PlayerParts that Player adds.
        Equip(equipment, player);

        var game = Build.Add<SingleGameController_1>("SingleGameController");
        game.Canvas = hud;
        game.Skills_Canvas = skills;
        game.PausePanel = pause_panel;
        game.ScoreText = score.gameObject;
        game.camera_trs = cam.transform;
        game.player = player;

        // The Pause toggle ignores the new value and calls Pause, just as the Resume button below
        // does.
        var pause = Blanks(Build.Add<PauseGame>("PauseGame"));
        pause.pause_button = Build.Toggle("Pause", pause_panel.transform, false, on => pause.Pause()).gameObject;
        pause.pause_panel = Build.Ui("Pause_Panel", canvas);
        pause.Shading = Build.Ui("Shading", canvas);
        pause.score_text = score.gameObject;
        pause.sound_img = Build.Button("Sound", pause.pause_panel.transform, pause.Sound).GetComponent<Image>();
        pause.music_img = Build.Button("Music", pause.pause_panel.transform, pause.Music).GetComponent<Image>();
        // The ChangeBackGround button carries a child text named bg, which PauseGame keeps as
        // background_text.
        pause.background_text = Build.Text("bg", Build.Button("ChangeBackGround", pause.pause_panel.transform, pause.ChangeBackGround).transform);
        Build.Button("ChangeColor", pause.pause_panel.transform, colours.ChangeColor);
        Build.Button("Resume", pause.pause_panel.transform, pause.Pause);
        // Reload always loads level1, in the Tutorial scene as well, after the click sound.
        Loads(Build.Button("Reload", pause.pause_panel.transform, pause.Reload), "level1");
        Build.Button("Exit", pause.pause_panel.transform, pause.Exit).gameObject.AddComponent<ButtonMainMenu>();
        // The pause panel and the shading are hidden only after their children are built, so they
        // start closed.
        pause.pause_panel.SetActive(false);
        pause.Shading.SetActive(false);

        // ContinueButton and Leaderboard share the ScoreController's object.
        var sc = Blanks(Build.Add<ScoreController>("ScoreController"));
        continue_button = sc.gameObject.AddComponent<ContinueButton>();
        sc.leader_board = sc.gameObject.AddComponent<Leaderboard>();
        sc.score_text_in_game = score;
        var cont = Build.Ui("ContinueCanvas", canvas);
        // The continue canvas, timer text and No Thanks button are private fields, so they are set
        // by name. A renamed field makes Set throw.
        Build.Set(sc, "_continueCanvas", cont);
        Build.Set(sc, "_timerTF", Build.Text("Timer", cont.transform));
        Build.Button("Continue", cont.transform, sc.ShowVideoForContinue);
        var no = Build.Button("NoThanks", cont.transform, sc.ShowGameOverCanvas);
        Build.Set(sc, "_noThanksButton", no);
        var over = sc.GameOverCanvas = Build.Ui("GameOverCanvas", canvas);
        sc.score_text_in_game_over_panel = Build.Text("GameOverScore", over.transform);
        sc.best_score_text = Build.Text("BestScore", over.transform);
        sc.headshots_count_text = Build.Text("Headshots", over.transform);
        sc.shot_down_apples_count_text = Build.Text("Apples", over.transform);
        sc.released_arrows_count_text = Build.Text("Arrows", over.transform);
        sc.money_count_text = Build.Text("Coins", over.transform);
        sc.accuracy_text = Build.Text("Accuracy", over.transform);
        sc.double_money_count_text = Build.Text("DoubleCoins", over.transform);
        // Both share buttons call the same ShareScreenshotWithText on one My_NativeShare that sits
        // under the game-over canvas.
        var share = Build.Add<My_NativeShare>("My_NativeShare", over.transform);
        sc.share_button = Build.Button("share_button", over.transform, share.ShareScreenshotWithText).gameObject;
        sc.share_right = (RectTransform)Build.Button("share_right", over.transform, share.ShareScreenshotWithText).transform;
        sc.new_high_score = (RectTransform)Build.Ui("new_high_score", over.transform).transform;
        sc.money = (RectTransform)Build.Ui("money", over.transform).transform;
        sc.rewarted_button = (RectTransform)Build.Button("DoubleReward", over.transform, sc.ShowRewardVideo).transform;
        sc.Double_Money = (RectTransform)Build.Ui("Double_Money", over.transform).transform;
        sc.Panel_double_coins = Build.Ui("Panel_double_coins", over.transform);
        // The OK button inside the double-coins panel hands out the reward through
        // GiveRewardToPlayer2.
        Build.Button("OK", sc.Panel_double_coins.transform, sc.GiveRewardToPlayer2);
        // Restart, like Reload, loads level1 after its click sound.
        Loads(Build.Button("Restart", over.transform, pause.Reload), "level1");
        Build.Button("Menu", over.transform, pause.Exit).gameObject.AddComponent<ButtonMainMenu>();

        continue_button.player = player;
        // A second full player rig is built on the "player" prefab object and placed at the same
        // start point, and the continue button keeps it.
        continue_button.player_instace = Player(Engine.Prefab("player"));
        continue_button.player_equipment = equipment;
        continue_button.spawn_particles = Engine.Prefab("spawn_particles");
        return player;
    }

    // The camera's CameraController: a backdrop colour of these at random, the next one on ChangeColor; it shows the backdrop.
    static CameraController Colours(Camera cam)
    {
        // The colour list has four entries: white and three pale tints.
        var colours = cam.gameObject.AddComponent<CameraController>();
        colours.cam = cam;
        colours.colors = new[] { Color.white, new Color(0.75f, 0.9f, 1f), new Color(1f, 0.88f, 0.7f), new Color(0.8f, 0.95f, 0.8f) };
        return colours;
    }

    // A button that loads a scene after its click sound (ButtonSound reads the clip in Awake).
    static void Loads(Button button, string scene)
    {
        // Deactivating the object first delays ButtonSound's Awake until the object is reactivated
        // below, after click_sound and its clip are set. On an active object, Awake would run
        // inside AddComponent while click_sound is still null.
        button.gameObject.SetActive(false);
        var sound = button.gameObject.AddComponent<ButtonSound>();
        sound.click_sound = button.gameObject.AddComponent<AudioSource>();
        // A 0.1-second clip keeps the wait before the scene loads short.
        sound.click_sound.clip = new AudioClip { length = 0.1f };
        button.onClick.AddListener(() => sound.PlaySoundAndLoadScene(scene));
        button.gameObject.SetActive(true);
    }

    // The aiming arc: its two end points, line and trajectory-dot prefabs.
    static void AimingArc()
    {
        var tips = Build.Add<AimTips>("AimTips");
        tips.point_1 = Build.Obj("point_1", tips.transform);
        tips.point_2 = Build.Obj("point_2", tips.transform);
        tips.line_rnd = tips.gameObject.AddComponent<LineRenderer>();
        tips.TrajectoryPointPrefeb = Engine.Prefab("TrajectoryPoint");
        tips.TrajectoryPointPrefeb_red = Engine.Prefab("TrajectoryPoint_red");
    }

    /// <summary>
    /// Copies the player's head, health, aimers and weapon renderers into PlayerEquipment, all read
    /// from the components that Player added.
    /// </summary>
    static void Equip(PlayerEquipment equipment, GameObject player)
    {
        var parts = player.GetComponent<PlayerParts>();
        equipment.player_head = parts.player_head;
        equipment.player_hp = player.GetComponent<PlayerHPD>();
        equipment.player_aiming_spear = player.GetComponent<PlayerAimingSpear>();
        equipment.player_aiming_shuriken = player.GetComponent<PlayerAimingShuriken>();
        equipment.player_bow_spr_rnd = parts.player_bow_spr_rnd;
        equipment.player_spear_spr_rnd = parts.player_spear_spr_rnd;
        equipment.player_spears_blade_spr_rnd = parts.player_spears_blade_spr_rnd;
        equipment.player_shuriken_spr_rnd = parts.player_shuriken_spr_rnd;
        equipment.player_axe_spr_rnd = parts.player_axe_spr_rnd;
    }

    // The player at the left edge (PlayerAlignment moves it there), facing right.
    static GameObject Player(GameObject root = null)
    {
        // With no root, a new Player object is made. The continue button passes a prefab so it
        // gets the same rig. Both stand at y -9.75 on the ground's top.
        root = root ?? Build.Obj("Player");
        root.transform.position = new Vector3(-19f, -9.75f);
        var s = Stickman(root, 1f, "Player");
        root.AddComponent<PlayerAlignment>();
        // Blanks runs before the fields below are set, and it fills only still-null clip, sprite
        // and sound fields.
        var controller = Blanks(root.AddComponent<PlayerWeaponController>());
        controller.anim = root.AddComponent<Animator>();
        controller.body = s.body.transform;
        controller.head = s.head.transform;
        controller.bow = s.bow.gameObject;
        controller.arrow = s.arrow;
        controller.R_arm_spr_rnd = s.R_arm_spr_rnd;
        // Spear, shuriken and axe hang from the right arm as kinematic bodies and start inactive.
        controller.spear = Build.Obj("spear", s.R_arm);
        controller.shuriken = Build.Obj("shuriken", s.R_arm);
        controller.axe = Build.Obj("axe", s.R_arm);
        foreach (var w in new[] { controller.spear, controller.shuriken, controller.axe })
        {
            w.AddComponent<Rigidbody2D>().isKinematic = true;
            w.SetActive(false);
        }
        // Each weapon-switch clip gets two named events, at 0.2 and 0.4. The shuriken clip ends
        // with BowToSpearEnd, as the spear clip does.
        controller.anim.AddEvents("spear_to_bow", (0.2f, "SpearToBow"), (0.4f, "AnyWeaponToBowEnd"));
        controller.anim.AddEvents("shuriken_to_bow", (0.2f, "ShurikenToBow"), (0.4f, "AnyWeaponToBowEnd"));
        controller.anim.AddEvents("bow_to_spear", (0.2f, "BowToSpear"), (0.4f, "BowToSpearEnd"));
        controller.anim.AddEvents("bow_to_shuriken", (0.2f, "BowToShuriken"), (0.4f, "BowToSpearEnd"));

        var bow = Blanks(root.AddComponent<PlayerAimingBow>());
        bow.player_weapon_controller = controller;
        Arms(bow, s);
        // Arrow ids 0 to 6 come from prefabs arrow_0 to arrow_6 and become damage types, except
        // that arrow_5 maps to type 0. All ten power arrows use type 0.
        bow.bullets = Enumerable.Range(0, 7).Select(id => Arrow(Engine.Prefab("arrow_" + id), "Arrow", id)).ToArray();
        bow.power_bullets = Enumerable.Range(1, 10).Select(id => Arrow(Engine.Prefab("power_arrow_" + id), "Arrow", 0)).ToArray();
        bow.base_arrow_holding_time = 0.5f;
        bow.second_base_arrow_holding_time = 0.5f;
        // The spear and shuriken aimers get the same parts by name through AimerParts, because
        // these fields are set by reflection.
        foreach (var aimer in new MonoBehaviour[] { Blanks(root.AddComponent<PlayerAimingSpear>()), Blanks(root.AddComponent<PlayerAimingShuriken>()) })
            AimerParts(aimer, controller, s, controller.anim);

        // Full health is 4. Body hits use multiplier 1 and head hits use 4.
        var hp = PlayerHealth(root, s, controller.anim, 4f, 1f, Engine.Prefab("heal").AddComponent<ParticleSystem>());

        var parts = root.AddComponent<PlayerParts>();
        parts.player_head = s.head.transform;
        parts.player_weapon_controller = controller;
        // The sprite renderers that PlayerEquipment dresses are created here on the bow, spear,
        // blade, shuriken and axe.
        parts.player_bow_spr_rnd = s.bow.gameObject.AddComponent<SpriteRenderer>();
        parts.player_spear_spr_rnd = controller.spear.AddComponent<SpriteRenderer>();
        parts.player_spears_blade_spr_rnd = Build.Obj("blade", controller.spear.transform).AddComponent<SpriteRenderer>();
        parts.player_shuriken_spr_rnd = controller.shuriken.AddComponent<SpriteRenderer>();
        parts.player_axe_spr_rnd = controller.axe.AddComponent<SpriteRenderer>();
        // Six effect objects, arrow_effect_1 to arrow_effect_6, ride on the held arrow and start
        // hidden.
        parts.arrow_effects = Enumerable.Range(1, 6).Select(id => Build.Obj("arrow_effect_" + id, s.arrow.transform)).ToArray();
        foreach (var e in parts.arrow_effects) e.SetActive(false);
        return root;
    }

    // An enemy archer on its platform, facing left; it shoots unless it is a tutorial target.
    static GameObject Archer(GameObject root, bool shoots)
    {
        // A direction of -1 mirrors the bow and arrow to the left of the body.
        var s = Stickman(root, -1f, "Enemy");
        root.layer = LayerMask.NameToLayer("Enemy");
        var hp = root.AddComponent<E_hp>();
        // Two hit points, so with the arrow damage of 1, two body hits are needed unless a
        // multiplier applies.
        hp.hp = 2f;
        hp.enemy_type = E_hp.types_of_enemies.archer;
        hp.body_trs = s.body.transform;
        hp.body_sprites = new[] { s.body.GetComponent<SpriteRenderer>(), s.head.GetComponent<SpriteRenderer>() };
        var dead = root.AddComponent<E_dead>();
        dead.body_rgd = s.body;
        dead.rgd_bodies = s.body.GetComponentsInChildren<Rigidbody2D>();
        // Only the right arm part has a hinge joint; Stickman adds it disabled.
        dead.hinge_joins = new[] { s.R_arm_part.GetComponent<HingeJoint2D>() };
        dead.money_reward = 1;
        // Body and head each report to the same E_hp, take the enemy layer, and get an
        // EnemyDestroyer linked to the platform below.
        foreach (var part in new[] { s.body, s.head })
        {
            part.gameObject.AddComponent<E_criticalPoint>().hp = hp;
            part.gameObject.layer = root.layer;
            part.gameObject.AddComponent<EnemyDestroyer>();
        }
        // Head hits are given multiplier 2, so one arrow of damage 1 counts 2 and equals the
        // archer's whole hp.
        s.head.GetComponent<E_criticalPoint>().damage_multiplier = 2f;

        // The platform's centre is at local y -0.5 and it is 1 unit tall, so its top is at -0.5 +
        // 0.5 = 0, the archer's root. It is 3 units wide.
        var platform = Solid("platform", root.transform, new Vector2(0f, -0.5f), new Vector2(3f, 1f)).AddComponent<EnemyPlatform>();
        platform.e_dead = dead;
        dead.enemy_platform = platform;
        s.body.GetComponent<EnemyDestroyer>().enemy_platform = platform;
        s.head.GetComponent<EnemyDestroyer>().enemy_platform = platform;

        // The shoots flag only enables or disables the aimer; the rest of the rig is the same
        // either way.
        var aim = Blanks(root.AddComponent<EnemyAimingD>());
        aim.enabled = shoots;
        Arms(aim, s);
        // The enemy arrow is tagged e_arrow, which sets it apart from the player's Arrow tag, and
        // has damage type 0.
        aim.bullet = Arrow(Engine.Prefab("e_arrow"), "e_arrow", 0);
        // Shot delay bounds of 1 and 2.
        aim.minShotDelay = 1f;
        aim.maxShotDelay = 2f;
        return root;
    }

    /// <summary>
    /// Carries the stickman's parts from Stickman, which builds them, to the builders that hand
    /// them to scripts.
    /// </summary>
    class Body
    {
        public Rigidbody2D body, head, R_arm_part, L_arm_part;
        public Transform R_arm, L_arm, bow, bow_point;
        public GameObject arrow;
        public SpriteRenderer R_arm_spr_rnd;
        public LineRenderer bowstring;
    }

    // The arm, head, body and animator that the spear and shuriken aimers read.
    static void AimerParts(MonoBehaviour aimer, MonoBehaviour controller, Body s, Animator anim)
    {
        // The spear and shuriken aimers use lower-case field names, r_arm_part and so on, unlike
        // the capitalised names that Arms sets, and Set throws on any name an aimer lacks.
        Build.Set(aimer, "player_weapon_controller", controller);
        Build.Set(aimer, "r_arm_part", s.R_arm_part.transform);
        Build.Set(aimer, "head", s.head.transform);
        Build.Set(aimer, "body", s.body.transform);
        Build.Set(aimer, "anim", anim);
    }

    // The player's health on the stickman: PlayerHPD, the death variants and the two hit zones (a head hit counts 4).
    static PlayerHPD PlayerHealth(GameObject root, Body s, Animator anim, float full, float bodyDamage, ParticleSystem heal)
    {
        // Blanks runs first so that unset sounds and sprites on PlayerHPD get placeholders.
        var hp = Blanks(root.AddComponent<PlayerHPD>());
        hp.hp = full;
        hp.anim = anim;
        hp.body_trs = s.body.transform;
        hp.body_sprites = new[] { s.body.GetComponent<SpriteRenderer>(), s.head.GetComponent<SpriteRenderer>() };
        hp.heal_Particle = heal;
        root.AddComponent<P_Dead>().body_rgd = s.body;
        foreach (var part in new[] { s.body, s.head })
        {
            var point = part.gameObject.AddComponent<PlayerCriticalPointD>();
            point.hp = hp;
            // Only the head differs; the body takes whatever bodyDamage the caller passes, 1 for
            // the player.
            point.damage_multiplier = part == s.head ? 4f : bodyDamage;
        }
        return hp;
    }

    // A stick figure standing on its root: body and head are the hit zones (tagged), the arms hold the bow on the
    // side it faces (dir 1 right, -1 left) and the arrow lies on the bow.
    static Body Stickman(GameObject root, float dir, string tag)
    {
        var s = new Body();
        // The body's centre is at (0, 2) with height 3, so it spans y 0.5 to 3.5 above the root.
        // The head is a child of the body, placed 2.2 units higher at y 4.2, so it spans 3.7 to
        // 4.7.
        s.body = Part(Solid("body", root.transform, new Vector2(0f, 2f), new Vector2(1f, 3f)), tag);
        s.head = Part(Solid("head", s.body.transform, new Vector2(0f, 2.2f), new Vector2(1f, 1f)), tag);
        // Both arms hang from body-local y 1.2, which is y 3.2 above the root, the same height as
        // the bow and the arrow.
        s.R_arm = Build.Obj("R_arm", s.body.transform).transform;
        s.R_arm.localPosition = new Vector3(0f, 1.2f);
        s.L_arm = Build.Obj("L_arm", s.body.transform).transform;
        s.L_arm.localPosition = new Vector3(0f, 1.2f);
        s.R_arm_part = Build.Obj("R_arm_part", s.R_arm).AddComponent<Rigidbody2D>();
        s.R_arm_part.isKinematic = true;
        // The hinge joint starts disabled. The archer hands it to E_dead.
        s.R_arm_part.gameObject.AddComponent<HingeJoint2D>().enabled = false;
        s.R_arm_spr_rnd = s.R_arm_part.gameObject.AddComponent<SpriteRenderer>();
        s.L_arm_part = Build.Obj("L_arm_part", s.L_arm).AddComponent<Rigidbody2D>();
        s.L_arm_part.isKinematic = true;
        s.bow = Build.Obj("bow", root.transform).transform;
        // The bow sits 1.4 units ahead of the body in the facing direction, the bow point 0.2
        // further at 1.6, and the arrow at 1.8. For an archer with dir -1 these become -1.4, -1.6
        // and -1.8.
        s.bow.localPosition = new Vector3(1.4f * dir, 3.2f);
        s.bow.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        s.bow_point = Build.Obj("bow_point", s.bow).transform;
        s.bow_point.localPosition = new Vector3(0.2f * dir, 0f);
        s.bowstring = s.bow.gameObject.AddComponent<LineRenderer>();
        // The bowstring has three points.
        s.bowstring.positionCount = 3;
        s.arrow = Build.Obj("arrow", root.transform);
        s.arrow.transform.localPosition = new Vector3(1.8f * dir, 3.2f);
        s.arrow.AddComponent<Rigidbody2D>().isKinematic = true;
        return s;
    }

    // The fields every archer's aiming script has for its arms, bow and arrow.
    static void Arms(MonoBehaviour aimer, Body s)
    {
        // All ten names must exist on the aimer, for PlayerAimingBow and EnemyAimingD alike,
        // because Set throws on the first missing one.
        foreach (var (field, value) in new (string, object)[] { ("R_arm", s.R_arm), ("L_arm", s.L_arm), ("R_arm_part", s.R_arm_part.transform),
            ("L_arm_part", s.L_arm_part.transform), ("head", s.head.transform), ("bow", s.bow), ("bow_point", s.bow_point),
            ("R_arm_spr_rnd", s.R_arm_spr_rnd), ("bowstring", s.bowstring), ("arrow", s.arrow) })
            Build.Set(aimer, field, value);
    }

    /// <summary>
    /// Hit zones are kinematic, so they hold their place on the rig, and each gets a sprite
    /// renderer for the scripts to tint.
    /// </summary>
    static Rigidbody2D Part(GameObject part, string tag)
    {
        part.tag = tag;
        part.AddComponent<SpriteRenderer>();
        var rb = part.AddComponent<Rigidbody2D>();
        rb.isKinematic = true;
        return rb;
    }

    /// <summary>
    /// A Vector2 position gives z 0. The box is centred on the object with the given full size.
    /// </summary>
    static GameObject Solid(string name, Transform parent, Vector2 at, Vector2 size)
    {
        var go = Build.Obj(name, parent);
        go.transform.localPosition = at;
        go.AddComponent<BoxCollider2D>().size = size;
        return go;
    }

    // An arrow: shaft along +x with the blade (its trigger) at the tip; damage types by id as the weapon slots have them.
    static GameObject Arrow(GameObject root, string tag, int id)
    {
        root.tag = tag;
        var rb = root.AddComponent<Rigidbody2D>();
        // Mass 3.9.
        rb.mass = 3.9f;
        root.AddComponent<SpriteRenderer>();
        var arrow = root.AddComponent<ArrowControllerD>();
        arrow.damage = 1f;
        // An id of 5 maps to damage type 0, and any other id passes through unchanged; for
        // example, arrow_3 gets type 3.
        arrow.damage_type = id == 5 ? 0 : id;
        arrow.blade = Tip(root.transform, tag);
        arrow.blade_spr_rnd = arrow.blade.gameObject.AddComponent<SpriteRenderer>();
        arrow.point = Build.Obj("point", root.transform).transform;
        // The point sits at x 1.4, ahead of the blade's trigger at x 1.
        arrow.point.localPosition = new Vector3(1.4f, 0f);
        arrow.blood = Build.Obj("blood", root.transform);
        arrow.blood.SetActive(false);
        arrow.smoke = Build.Obj("smoke", root.transform);
        arrow.particle_on_arrow = root.AddComponent<ParticleSystem>();
        arrow.explosion = Engine.Prefab("explosion");
        arrow.explosion.AddComponent<Explosion>().explosion_particle = Effect("explosion_particle");
        return root;
    }

    // The blade: the arrow's trigger, small and just behind the point, so the shaft's line reaches into what it meets.
    static Transform Tip(Transform arrow, string tag)
    {
        // The blade's radius of 0.1 around x 1 covers x 0.9 to 1.1, so it ends 0.3 short of the
        // point at 1.4.
        var blade = Build.Obj("blade", arrow).transform;
        blade.localPosition = new Vector3(1f, 0f);
        blade.tag = tag;
        var tip = blade.gameObject.AddComponent<CircleCollider2D>();
        tip.isTrigger = true;
        tip.radius = 0.1f;
        return blade;
    }

    static void Effects()
    {
        var fx = Build.Add<global::Effects>("Effects");
        fx.body_sprites = Sprites(2);
        fx.ice_body_sprites = Sprites(2);
        fx.blood_particles = Enumerable.Range(0, 4).Select(i => Effect("blood_" + i)).ToArray();
        // Every public GameObject field on Effects gets an effect prefab named after that field,
        // so a new field of that type is filled automatically under its own name.
        foreach (var f in typeof(global::Effects).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            f.SetValue(fx, Effect(f.Name));
    }

    // An effect prefab: its particles play nothing here, so ParticleController removes it on the next step.
    static GameObject Effect(string name)
    {
        // The effect carries both a ParticleSystem and a ParticleController.
        var go = Engine.Prefab(name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<ParticleController>();
        return go;
    }

    /// <summary>
    /// n distinct blank sprites, one new Sprite per index.
    /// </summary>
    static Sprite[] Sprites(int n) { return Enumerable.Range(0, n).Select(i => new Sprite()).ToArray(); }

    /// <summary>Blank placeholders for a script's unset sounds, sprites and clips (missing art).</summary>
    static T Blanks<T>(T script) where T : Component
    {
        // Only null fields are filled, so values set earlier stay. GetFields with NonPublic does
        // not return private fields declared on base classes.
        foreach (var f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (f.GetValue(script) != null) continue;
            // An AnimationClip gets a length of 0.5, and an AudioClip array gets a single blank
            // clip.
            if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip());
            else if (f.FieldType == typeof(Sprite)) f.SetValue(script, new Sprite());
            else if (f.FieldType == typeof(AnimationClip)) f.SetValue(script, new AnimationClip { length = 0.5f });
            else if (f.FieldType == typeof(AudioClip[])) f.SetValue(script, new[] { new AudioClip() });
        }
        return script;
    }
}
