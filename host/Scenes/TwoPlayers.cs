// "TwoPlayers": two archers on one screen (player 1 on the left, player 2 on the right), each with his weapon panel,
// hearts and start shield; the heart bonus; the round's end; pause, reload and exit. The stick figures, arrows and
// effects are the level's (LevelAndTutorial.cs).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterTwoPlayers()
    {
        // Implements the partial method that RegisterAll calls.
        Engine.RegisterScene("TwoPlayers", TwoPlayers);
    }

    /// <summary>
    /// Loads a prefab by name and adds a ParticleSystem to it.
    /// </summary>
    static ParticleSystem TpParticle(string name) { return Engine.Prefab(name).AddComponent<ParticleSystem>(); }

    // A thrown weapon's prefab (the shop's first item): a body with a trigger and the script that hits with it.
    static T TpThrown<T>(string path, Collider2D coll) where T : Component
    {
        // The collider's own object becomes the thrown weapon. It is tagged "Arrow", made a
        // trigger and given a 3.9-mass body and a sprite renderer, and is registered under the
        // path before the script T is added and returned.
        var go = coll.gameObject;
        go.tag = "Arrow";
        coll.isTrigger = true;
        go.AddComponent<Rigidbody2D>().mass = 3.9f;
        go.AddComponent<SpriteRenderer>();
        Resources.Register(path, go);
        return go.AddComponent<T>();
    }

    static void TwoPlayers()
    {
        // The linking script is created first, so both players' weapon panels can be set on it
        // inside the loop below.
        var link = Build.Add<LinkingScriptForWeapons>("LinkingScriptForWeapons");
        Build.MainCamera(15f);
        var sprites = Build.Add<EquipmentSprites>("EquipmentSprites");
        // The counts are 11 bow sprites, 14 spear sprites, 14 spear-blade sprites and 10 shuriken
        // sprites.
        sprites.bows = Sprites(11); sprites.spears = Sprites(14); sprites.spears_blade = Sprites(14); sprites.shurikens = Sprites(10);
        Blanks(Build.Add<SoundEffects>("SoundEffects"));
        Effects();
        var ground = Solid("Ground", null, new Vector2(0f, -10.25f), new Vector2(60f, 1f));
        ground.tag = "Ground";
        // Besides the "Ground" tag, the floor is put on the layer named "Ground".
        ground.layer = LayerMask.NameToLayer("Ground");

        // Seven arrow prefabs are built, with ids 0 to 6. Both archers share this array.
        var bullets = Enumerable.Range(0, 7).Select(id => Arrow(Engine.Prefab("arrow_" + id), "Arrow", id)).ToArray();
        var spear = Arrow(Engine.Prefab("spear"), "Arrow", 0);
        spear.GetComponent<ArrowControllerD>().isSpear = true;
        // The path is built from the current inventory id, so a spear id of 3 registers under
        // "Prefabs/Spears/spear_3". The power spear uses the same id.
        Resources.Register("Prefabs/Spears/spear_" + PlayerInventory.current_spear_id, spear);
        Resources.Register("Prefabs/Spears/PowerSpears/p_spear_" + PlayerInventory.current_spear_id, Spear(Engine.Prefab("p_spear"), "Arrow"));
        var shuriken = TpThrown<ShurikenController>("Prefabs/Shurikens/shuriken_" + PlayerInventory.current_shuriken_id,
            Engine.Prefab("shuriken").AddComponent<PolygonCollider2D>());
        shuriken.spr_rnd = shuriken.GetComponent<SpriteRenderer>();
        shuriken.damage = 1f;
        var axe = TpThrown<AxeController>("Prefabs/Axes/axe_" + PlayerInventory.current_axe_id, Engine.Prefab("axe").AddComponent<PolygonCollider2D>());
        // Hilt and blade share a single collider. point_end lies 0.5 along x from point_start,
        // which stays at the axe's origin.
        axe.hilt_polygon_collider = axe.blade_polygon_collider = axe.GetComponent<PolygonCollider2D>();
        axe.blade = axe.gameObject;
        axe.point_start = Build.Obj("point_start", axe.transform).transform;
        axe.point_end = Build.Obj("point_end", axe.transform).transform;
        axe.point_end.localPosition = new Vector3(0.5f, 0f);
        axe.blade_spr_rnd = axe.GetComponent<SpriteRenderer>();
        axe.damage = 1f;
        var helmet = Engine.Prefab("helmet");
        helmet.tag = "helmet";
        helmet.AddComponent<CircleCollider2D>();
        helmet.AddComponent<Rigidbody2D>().isKinematic = true;
        helmet.AddComponent<HelmetController>();
        // The helmet is registered under the current helmet id, with a kinematic body and a
        // HelmetController.
        Resources.Register("Prefabs/Helmets/Helmet_" + PlayerInventory.current_helmet_id, helmet);

        var canvas = Build.Ui("Canvas");
        canvas.AddComponent<Canvas>();
        var spawner = Build.Add<PlayerSpawner_TwoPlayers>("PlayerSpawner_TwoPlayers");
        // Runs for n = 1 and 2, and names fields by string. For player 1 these are
        // "CurrentWeapon_TwoPlayers_1", "player_1_hp" and "player_1_hearts_text", so they must
        // match the fields of the linker and the spawner.
        for (int n = 1; n <= 2; n++)
        {
            Build.Set(link, "CurrentWeapon_TwoPlayers_" + n, TpPanel(canvas.transform, n));
            Build.Set(spawner, "player_" + n + "_hp", TpArcher(n, bullets));
            Build.Set(spawner, "player_" + n + "_hearts_text", Build.Text("P" + n + "_Hearts", canvas.transform));
        }

        // Pause, reload and exit (the pause panel and the panel of the round's end hold the same two buttons).
        var pause = Blanks(Build.Add<PauseGame>("PauseGame"));
        // A 0.1-second blank clip is played by ButtonSound before it loads a scene.
        var click = Build.Add<AudioSource>("ButtonSound");
        click.clip = new AudioClip { length = 0.1f };
        var button_sound = click.gameObject.AddComponent<ButtonSound>();
        button_sound.click_sound = click;
        pause.pause_button = Build.Button("PauseButton", canvas.transform, pause.Pause).gameObject;
        pause.pause_panel = Build.Ui("PausePanel", canvas.transform);
        pause.Shading = Build.Ui("Shading", canvas.transform);
        pause.score_text = Build.Ui("ScoreText", canvas.transform);
        Build.Button("Resume", pause.pause_panel.transform, pause.Pause);
        pause.sound_img = Build.Button("Sound", pause.pause_panel.transform, pause.Sound).GetComponent<Image>();
        pause.music_img = Build.Button("Music", pause.pause_panel.transform, pause.Music).GetComponent<Image>();
        pause.background_text = Build.Text("BackgroundText", pause.pause_panel.transform);
        spawner.round_over_panel = Build.Ui("RoundOver", canvas.transform);
        spawner.result_text = Build.Text("Result", spawner.round_over_panel.transform);
        // The pause panel and the round-over panel each get their own Reload and Exit buttons.
        // Each button runs PauseGame's handler and then ButtonSound, which loads "TwoPlayers" or
        // "[3]MainScene". Both panels start hidden.
        foreach (var panel in new[] { pause.pause_panel, spawner.round_over_panel })
        {
            var reload = Build.Button("Reload", panel.transform, pause.ReloadTwoPlayer);
            reload.onClick.AddListener(() => button_sound.PlaySoundAndLoadScene("TwoPlayers"));
            var exit = Build.Button("Exit", panel.transform, pause.ExitTwoPlayer);
            exit.onClick.AddListener(() => button_sound.PlaySoundAndLoadScene("[3]MainScene"));
            panel.SetActive(false);
        }
        pause.Shading.SetActive(false);

        var bonus = Build.Add<BonusSpawner_TwoPlayers>("BonusSpawner_TwoPlayers");
        bonus.player_spawner = spawner;
        // A heart appears after a wait of 10 to 20 and inside the rectangle from (-5, -2) to (5,
        // 4), according to the spawner's field names.
        bonus.min_spawn_time = 10f; bonus.max_spawn_time = 20f;
        bonus.min_spawn_pos = new Vector2(-5f, -2f); bonus.max_spawn_pos = new Vector2(5f, 4f);
        bonus.heart_bonus = Engine.Prefab("heart_bonus");
        // The heart bonus is a trigger circle, and its BonusHeart plays the bonusHP_Particle.
        bonus.heart_bonus.AddComponent<CircleCollider2D>().isTrigger = true;
        var heart = Blanks(bonus.heart_bonus.AddComponent<BonusHeart>());
        heart.bonusHP_Particle = TpParticle("bonusHP_Particle");
    }

    /// <summary>Player n's weapon panel: three arrow slots, the second weapon, their highlights.</summary>
    static CurrentWeapon_TwoPlayers TpPanel(Transform canvas, int n)
    {
        var panel = Build.Ui("P" + n + "_WeaponPanel", canvas);
        // The two components point at each other, so each can reach the other's slots.
        var current = panel.AddComponent<CurrentWeapon_TwoPlayers>();
        var weapons = panel.AddComponent<PlayerWeapons_TwoPlayers>();
        current.player_weapons = weapons;
        weapons.current_weapon = current;
        weapons.icons_of_all_weapons = Sprites(7);
        // Every per-slot array holds three entries, one for each arrow slot filled by the loop.
        weapons.weapon_slots = new GameObject[3];
        weapons.weapons_slot_img = new Image[3];
        weapons.arrows_count_text = new Text[3];
        current.slot_select_imgs = new GameObject[3];
        // Local helper that adds a button carrying a SwitchWeapon_TwoPlayers. The button's click
        // calls ChangehWeapon on that component, which shares the panel's
        // CurrentWeapon_TwoPlayers.
        SwitchWeapon_TwoPlayers Slot(string name, Transform parent)
        {
            var button = Build.Button(name, parent);
            var sw = button.gameObject.AddComponent<SwitchWeapon_TwoPlayers>();
            sw.current_weapon = current;
            button.onClick.AddListener(sw.ChangehWeapon);
            return sw;
        }
        // Slot i gets slot_id i, its image, a count text and a selection highlight, and is stored
        // at index i of every array.
        for (int i = 0; i < 3; i++)
        {
            var slot = Slot("P" + n + "_Slot" + i, panel.transform);
            slot.slot_id = i;
            weapons.weapon_slots[i] = slot.gameObject;
            weapons.weapons_slot_img[i] = slot.GetComponent<Image>();
            weapons.arrows_count_text[i] = Build.Text("P" + n + "_Count" + i, slot.transform);
            current.slot_select_imgs[i] = Build.Ui("P" + n + "_Selected" + i, slot.transform);
        }
        // The second weapon is built with the same helper as the arrow slots, but it is given no
        // slot_id.
        current.second_weapon = Slot("P" + n + "_SecondWeapon", panel.transform).gameObject;
        current.second_weapon_slot_img = current.second_weapon.GetComponent<Image>();
        current.second_weapon_select_img = Build.Ui("P" + n + "_SecondSelected", current.second_weapon.transform);
        current.weapon_1_anim = panel.AddComponent<Animator>();
        return current;
    }

    /// <summary>Player n's archer, facing the other: the level's stick figure with the two-player scripts and a shield.</summary>
    static PlayerHPD TpArcher(int n, GameObject[] bullets)
    {
        // dir is 1 for player 1 and -1 for player 2, so x = -16 * dir places them at -16 and 16 on
        // the floor's top.
        float dir = n == 1 ? 1f : -1f;
        var root = Build.Obj("Player_" + n);
        root.transform.position = new Vector3(-16f * dir, -9.75f);
        // Both archers are tagged "Player". Only the one-screen duel tags its second player as
        // "Enemy".
        var s = Stickman(root, dir, "Player");
        var anim = root.AddComponent<Animator>();
        // Each clip gets events at 0.2 and 0.4 that call the named methods. Both clips that switch
        // back to the bow end with AnyWeaponToBowEnd. The throw_shuriken clip fires both
        // LaunchSimpleShuriken and LaunchSimpleAxe at 0.2.
        anim.AddEvents("bow_to_spear", (0.2f, "BowToSpear"), (0.4f, "BowToSpearEnd"));
        anim.AddEvents("bow_to_shuriken", (0.2f, "BowToShuriken"), (0.4f, "BowToSpearEnd"));
        anim.AddEvents("spear_to_bow", (0.2f, "SpearToBow"), (0.4f, "AnyWeaponToBowEnd"));
        anim.AddEvents("shuriken_to_bow", (0.2f, "ShurikenToBow"), (0.4f, "AnyWeaponToBowEnd"));
        anim.AddEvents("throw_spear", (0.2f, "LaunchSimpleSpear"));
        anim.AddEvents("throw_shuriken", (0.2f, "LaunchSimpleShuriken"), (0.2f, "LaunchSimpleAxe"));

        var wc = Blanks(root.AddComponent<PlayerWeaponController_TwoPlayers>());
        wc.player_number = n;
        wc.anim = anim;
        wc.body = s.body.transform; wc.head = s.head.transform;
        wc.bow = s.bow.gameObject; wc.arrow = s.arrow;
        wc.R_arm_spr_rnd = s.R_arm_spr_rnd;
        wc.spear = Build.Obj("spear", s.R_arm);
        wc.shuriken = Build.Obj("shuriken", s.R_arm);
        wc.axe = Build.Obj("axe", s.R_arm);
        // The spear, shuriken and axe held in the right arm are kinematic, each has a sprite
        // renderer, and all start hidden.
        foreach (var w in new[] { wc.spear, wc.shuriken, wc.axe })
        {
            w.AddComponent<Rigidbody2D>().isKinematic = true;
            w.AddComponent<SpriteRenderer>();
            w.SetActive(false);
        }
        // Six arrow effects, ids 1 to 6, are hung under the held arrow and start inactive.
        wc.arrow_effects = Enumerable.Range(1, 6).Select(id => Build.Obj("arrow_effect_" + id, s.arrow.transform)).ToArray();
        foreach (var e in wc.arrow_effects) e.SetActive(false);

        // The start shield, off until the linker turns it on.
        var shield = Blanks(Build.Add<EnergyShield_TwoPlayers>("EnergyShield_" + n, s.body.transform));
        // shield_coll is cast to CircleCollider2D to set its radius of 3.
        shield.shield_coll = shield.gameObject.AddComponent<CircleCollider2D>();
        ((CircleCollider2D)shield.shield_coll).radius = 3f;
        shield.shield_coll.isTrigger = true;
        shield.gameObject.AddComponent<SpriteRenderer>();
        shield.life_time = 10f; shield.hp = 3;
        // Only player 2's shield has use_for_player_2 set to true.
        shield.use_for_player_2 = n == 2;
        shield.is_player_shield = true;
        // All four collision effects share one shield_effect particle.
        shield.collition_effect = shield.collition_effect_2 = shield.EffectOnCollision = shield.EffectOnCollision_2 = TpParticle("shield_effect");
        shield.gameObject.SetActive(false);
        wc.energy_shield = shield;

        var bow = Blanks(root.AddComponent<PlayerAimingBow_TwoPlayer>());
        bow.player_weapon_controller = wc;
        Arms(bow, s);
        bow.bullets = bullets;
        // The six power arrows are loaded from "power_arrow_1" to "power_arrow_6", but each is
        // built with id 0.
        bow.power_bullets = Enumerable.Range(1, 6).Select(id => Arrow(Engine.Prefab("power_arrow_" + id), "Arrow", 0)).ToArray();
        bow.base_arrow_holding_time = 0.5f; bow.second_base_arrow_holding_time = 0.5f;
        bow.arrow_for_2d_player = s.arrow.transform;
        var spear = Blanks(root.AddComponent<PlayerAimingSpear_TwoPlayers>());
        spear.arrow = s.arrow;
        spear.spear = wc.spear;
        spear.spear_for_2d_player = wc.spear.transform;
        spear.base_arrow_holding_time = 0.5f; spear.second_base_arrow_holding_time = 0.5f;
        var shuriken = Blanks(root.AddComponent<PlayerAimingShuriken_TwoPLayers>());
        shuriken.shuriken = wc.shuriken; shuriken.axe = wc.axe;
        // Both aiming start points are the held shuriken object.
        shuriken.shuriken_aiming_start_point = shuriken.axe_aiming_start_point = wc.shuriken;
        shuriken.TrajectoryPointPrefeb = Engine.Prefab("TrajectoryPoint");
        foreach (var aimer in new MonoBehaviour[] { spear, shuriken })
            AimerParts(aimer, wc, s, anim);

        // The health component built here is what the spawner stores as player_n_hp, and it is
        // flagged for two-player mode.
        var hp = PlayerHealth(root, s, anim, 7f, 2f, TpParticle("heal_Particle"));
        hp.use_in_two_players_mode = true;

        var equipment = root.AddComponent<PlayerEquipment_TwoPlayers>();
        equipment.player_head = s.head.transform;
        equipment.player_bow_spr_rnd = s.bow.gameObject.AddComponent<SpriteRenderer>();
        // The spear and its blade share the held spear's one renderer.
        equipment.player_spear_spr_rnd = equipment.player_spears_blade_spr_rnd = wc.spear.GetComponent<SpriteRenderer>();
        equipment.player_shuriken_spr_rnd = wc.shuriken.GetComponent<SpriteRenderer>();
        equipment.player_axe_spr_rnd = wc.axe.GetComponent<SpriteRenderer>();
        equipment.axes = Sprites(5);
        return hp;
    }
}
