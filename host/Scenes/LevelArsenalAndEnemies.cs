// "level1"'s arsenal and enemies: the player's spear, shuriken and axe with their throws (animation events), the explosive
// arrow, helmets, the enemy kinds the spawner makes (helmeted archers, spearmen, swordsmen with shields, mages), the
// bonus box and the protective skills with their buttons.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void LevelArsenalAndEnemies(GameObject player, Transform canvas, GameObject skills_canvas, EnemySpawner spawner, ContinueButton continue_button)
    {
        // Arsenal runs on both the level player and the continue button's player instance, so each
        // gets its own throw events and its own set of PlayerParts shields; without the second
        // call that object's shield fields stay unset.
        Arsenal(player);
        Arsenal(continue_button.player_instace);
        // What PlayerEquipment loads for the equipped items.
        for (int i = 1; i < 36; i++)
            Resources.Register("Prefabs/Helmets/Helmet_" + i, Helmet(Engine.Prefab("Helmet_" + i), null));
        // Registers spear_0 through spear_13, fourteen prefabs, each made by Spear into a player
        // shot tagged "Arrow".
        for (int i = 0; i < 14; i++)
            Resources.Register("Prefabs/Spears/spear_" + i, Spear(Engine.Prefab("spear_" + i), "Arrow"));
        // The loop runs only for i = 10 and 11, so the paths keep those indices and end in
        // p_spear_10 and p_spear_11 rather than starting at 0.
        for (int i = 10; i < 12; i++)
            Resources.Register("Prefabs/Spears/PowerSpears/p_spear_" + i, Spear(Engine.Prefab("p_spear_" + i), "Arrow"));
        // Shurikens shuriken_0 through shuriken_9 and, on the next loop, axes axe_0 through axe_4,
        // each built once here and reached later by its path.
        for (int i = 0; i < 10; i++)
            Resources.Register("Prefabs/Shurikens/shuriken_" + i, Shuriken(Engine.Prefab("shuriken_" + i)));
        for (int i = 0; i < 5; i++)
            Resources.Register("Prefabs/Axes/axe_" + i, Axe(Engine.Prefab("axe_" + i)));

        // The apple on the head: a player's arrow in it heals the player (BonusHP).
        var apple = spawner.archer_with_apple.GetComponent<E_dead>().apple.gameObject;
        // The apple sits 0.9 units above its parent's origin.
        apple.transform.localPosition = new Vector3(0f, 0.9f);
        apple.tag = "bonusHP";
        // A trigger collider with a kinematic body lets a shot register contact with the apple
        // while physics neither pushes it nor makes it fall.
        apple.AddComponent<CircleCollider2D>().isTrigger = true;
        apple.AddComponent<Rigidbody2D>().isKinematic = true;
        apple.AddComponent<BonusHP>();
        // Helmeted searches the built body for a critical point named "head" and an E_dead
        // component, so Archer must finish before Helmeted wraps it; the same order holds for
        // every Helmeted call below.
        spawner.archer_with_helmet = Helmeted(Archer(Engine.Prefab("archer_with_helmet"), true));
        spawner.archer_with_helmet_2 = Helmeted(Archer(Engine.Prefab("archer_with_helmet_2"), true));
        spawner.archer_with_helmet_3 = Helmeted(Archer(Engine.Prefab("archer_with_helmet_3"), true));
        spawner.spearman = Spearman(Engine.Prefab("spearman"));
        spawner.spearman_with_helmet = Helmeted(Spearman(Engine.Prefab("spearman_with_helmet")));
        // A null shield tag makes Swordsman return before it builds any shield, so this is the
        // only swordsman kind without one.
        spawner.swordsman = Swordsman(Engine.Prefab("swordsman"), null);
        spawner.swordsman_with_shield = Swordsman(Engine.Prefab("swordsman_with_shield"), "shield");
        spawner.swordsman_with_shield_in_helmet = Helmeted(Swordsman(Engine.Prefab("swordsman_with_shield_in_helmet"), "shield"));
        // Swordsman gives a "shield" tag 2 hp and any other tag 1000 hp, so this metal shield
        // takes 1000 hits of one point before it breaks.
        spawner.swordsman_with_metal_shield = Swordsman(Engine.Prefab("swordsman_with_metal_shield"), "shield_indestructible");
        // The last argument is the fireball count: 1 gives one cast point, and 2 gives a second
        // point raised 1.5 units above the first.
        spawner.mage = Mage(Engine.Prefab("mage"), Explosion("fireball_explosion"), 1);
        spawner.mage_two_fireballs = Mage(Engine.Prefab("mage_two_fireballs"), Explosion("fireball_explosion"), 2);
        spawner.ice_mage = Mage(Engine.Prefab("ice_mage"), Explosion("ice_explosion"), 1);
        // Mage keeps the explosion it was given in its fireball's FireballController, so this
        // chain reaches the same ice_explosion object; it must follow the Mage call, which is what
        // creates the chain.
        spawner.ice_mage.GetComponent<E_mageAttack>().fireball.GetComponent<FireballController>().explosion.GetComponent<Explosion>().is_ice_explosion = true;
        var hole = Explosion("black_hole_explosion");
        // The black-hole flag is set before the explosion is handed to Mage, so the teleporting
        // mage's fireball carries a flagged explosion.
        hole.GetComponent<Explosion>().is_black_hole_explosion = true;
        // explosion_particle is the effect object Explosion attached, named
        // "black_hole_explosion_particles"; it gets a trigger collider and the Black_hole script.
        var eater = hole.GetComponent<Explosion>().explosion_particle;
        eater.AddComponent<CircleCollider2D>().isTrigger = true;
        eater.AddComponent<Black_hole>();
        spawner.mage_teleport = Mage(Engine.Prefab("mage_teleport"), hole, 1);
        spawner.mage_wist_shield = Mage(Engine.Prefab("mage_wist_shield"), Explosion("fireball_explosion"), 1);
        // The enemy energy shield is a child of the shield mage's prefab, so each copy of that
        // mage carries its own shield.
        var e_shield = Blanks(Build.Obj("energy_shield", spawner.mage_wist_shield.transform).AddComponent<E_EnergyShield>());
        // It is placed 2.5 units up, like the player's energy shield in Arsenal.
        e_shield.transform.localPosition = new Vector3(0f, 2.5f);
        // shield_coll is typed as a base collider, so the next line casts it back to
        // CircleCollider2D to set the radius of 3 units.
        e_shield.shield_coll = e_shield.gameObject.AddComponent<CircleCollider2D>();
        ((CircleCollider2D)e_shield.shield_coll).radius = 3f;
        e_shield.shield_coll.isTrigger = true;
        // The dome's collider starts disabled and its scale starts at zero, matching the player's
        // energy shield.
        e_shield.shield_coll.enabled = false;
        e_shield.gameObject.AddComponent<SpriteRenderer>();
        e_shield.transform.localScale = Vector3.zero;
        // Three hit points, the same as the player's energy shield.
        e_shield.hp = 3;
        // A single ParticleSystem is assigned to all three effect fields, so they share one
        // instance.
        e_shield.EffectOnCollision = e_shield.EffectOnCollision_2 = e_shield.collition_effect = Effect("e_shield_hit").GetComponent<ParticleSystem>();
        var mage = spawner.mage_wist_shield.GetComponent<E_mageAttack>();
        mage.energy_shield = e_shield;
        // The mage's shield lifetime is 10 seconds, against 5 for the player's energy shield.
        mage.energy_shield_life_time = 10f;

        // A player's arrow in the box fills the special-arrow slots.
        var box = Solid("BonusBox", null, new Vector2(0f, 12f), new Vector2(1.5f, 1.5f));
        // The box's collider is a trigger, so shots pass through and register contact instead of
        // bouncing off.
        box.GetComponent<Collider2D>().isTrigger = true;
        box.AddComponent<BonusBox>();

        // PlayerSkills copies its shield references from the player's PlayerParts, so
        // Arsenal(player) above must run first or these fields are copied while still unset.
        var skills = Blanks(skills_canvas.AddComponent<PlayerSkills>());
        var parts = player.GetComponent<PlayerParts>();
        skills.energy_shield = parts.energy_shield;
        skills.bow_shield = parts.bow_shield;
        skills.flying_shield = parts.flying_shield;
        // The energy shield and bow shield get 6-second reloads here; the flying shield's 2-second
        // reload lives on the FlyingShield itself, set in Arsenal.
        skills.energy_shield_reload_time = 6f;
        skills.bow_shield_reload_time = 6f;
        // Each button is wired to the matching PlayerSkills method: Shield1, Shield2 or Shield3.
        skills.energy_shield_bt = Build.Button("Shield1", skills_canvas.transform, skills.Shield1).gameObject;
        skills.bow_shield_bt = Build.Button("Shield2", skills_canvas.transform, skills.Shield2).gameObject;
        skills.flying_shield_bt = Build.Button("Shield3", skills_canvas.transform, skills.Shield3).gameObject;
        // The icons are the Image components on the button objects just built.
        skills.energy_shield_icon = skills.energy_shield_bt.GetComponent<Image>();
        skills.bow_shield_icon = skills.bow_shield_bt.GetComponent<Image>();
        skills.flying_shield_icon = skills.flying_shield_bt.GetComponent<Image>();
        // Each reload image is a child of its button, so it moves with that button.
        skills.energy_shield_reload_img = Build.Image("reload", skills.energy_shield_bt.transform);
        skills.bow_shield_reload_img = Build.Image("reload", skills.bow_shield_bt.transform);
        skills.flying_shield_reload_img = Build.Image("reload", skills.flying_shield_bt.transform);
        // The continue button gets the same PlayerSkills object that the skill buttons use.
        continue_button.player_skills = skills;
    }

    // The player's spear, shuriken and axe throws, the explosive arrow's blast and the three skill shields.
    static void Arsenal(GameObject player)
    {
        // Every field set below reads from components the player prefab already carries; a missing
        // one fails with a null reference here.
        var controller = player.GetComponent<PlayerWeaponController>();
        var spear = player.GetComponent<PlayerAimingSpear>();
        // Both the arrow and spear fields point at the weapon controller's spear object.
        spear.arrow = spear.spear = controller.spear;
        spear.base_arrow_holding_time = 0.5f;
        spear.second_base_arrow_holding_time = 0.5f;
        // An event 0.2 into the throw_spear clip calls LaunchSimpleSpear.
        controller.anim.AddEvents("throw_spear", (0.2f, "LaunchSimpleSpear"));

        var thrower = player.GetComponent<PlayerAimingShuriken>();
        thrower.shuriken = controller.shuriken;
        thrower.axe = controller.axe;
        // The shuriken and axe start points are one shared object, so moving the axe's point on
        // the next line also moves the shuriken's to (1.8, 1.2) on the body.
        thrower.shuriken_aiming_start_point = thrower.axe_aiming_start_point = Build.Obj("throw_point", controller.body);
        thrower.axe_aiming_start_point.transform.localPosition = new Vector3(1.8f, 1.2f);
        thrower.TrajectoryPointPrefeb = Engine.Prefab("TrajectoryPoint");
        // Three hundred trajectory-point objects are made in advance under the player and switched
        // off on the next line.
        thrower.trajectoryPoints = Enumerable.Range(0, 300).Select(i => Build.Obj("trajectory_point", player.transform)).ToList();
        foreach (var p in thrower.trajectoryPoints) p.SetActive(false);
        // Both launch events sit at 0.2 on the same throw_shuriken clip, so LaunchSimpleShuriken
        // and LaunchSimpleAxe fire at the same moment.
        controller.anim.AddEvents("throw_shuriken", (0.2f, "LaunchSimpleShuriken"), (0.2f, "LaunchSimpleAxe"));

        // Index 4 needs at least five bullets on PlayerAimingBow; that arrow's ArrowControllerD
        // gets the explosion_4 blast.
        player.GetComponent<PlayerAimingBow>().bullets[4].GetComponent<ArrowControllerD>().explosion = Explosion("explosion_4");

        var parts = player.GetComponent<PlayerParts>();
        parts.energy_shield = Blanks(Build.Obj("EnergyShield", player.transform).AddComponent<EnergyShield>());
        parts.energy_shield.transform.localPosition = new Vector3(0f, 2.5f);
        // The dome starts at zero scale with its trigger collider disabled.
        parts.energy_shield.transform.localScale = Vector3.zero;
        parts.energy_shield.gameObject.AddComponent<SpriteRenderer>();
        var dome = parts.energy_shield.gameObject.AddComponent<CircleCollider2D>();
        dome.radius = 3f;
        dome.isTrigger = true;
        dome.enabled = false;
        parts.energy_shield.shield_coll = dome;
        // The dome lasts 5 seconds and has 3 hit points.
        parts.energy_shield.life_time = 5f;
        parts.energy_shield.hp = 3;
        parts.energy_shield.is_player_shield = true;
        // All four effect fields get a single shield_hit particle system.
        ShieldEffects(parts.energy_shield);

        parts.bow_shield = Blanks(Build.Obj("BowShield", player.transform).AddComponent<BowShield>());
        // The bow shield is placed 2.5 units forward and 3 units up, and its trigger starts
        // disabled like the dome's.
        parts.bow_shield.transform.localPosition = new Vector3(2.5f, 3f);
        parts.bow_shield.gameObject.AddComponent<SpriteRenderer>();
        var wall = parts.bow_shield.gameObject.AddComponent<PolygonCollider2D>();
        wall.size = new Vector2(0.5f, 5f);
        wall.isTrigger = true;
        wall.enabled = false;
        parts.bow_shield.life_time = 5f;
        parts.bow_shield.is_player_shield = true;
        // Both collision-effect fields share one bow_shield_hit particle system.
        parts.bow_shield.collition_effect = parts.bow_shield.collition_effect_2 = Effect("bow_shield_hit").GetComponent<ParticleSystem>();

        // Two small domes circling the player.
        parts.flying_shield = Build.Obj("FlyingShield", player.transform).AddComponent<FlyingShield>();
        parts.flying_shield.transform.localPosition = new Vector3(0f, 2.5f);
        // The flying shield rotates at 180 units of rotation speed, scaled by an acceleration rate
        // of 2 for 0.5 seconds, with a 2-second reload.
        parts.flying_shield.rotation_speed = 180f;
        parts.flying_shield.accelerate_rate = 2f;
        parts.flying_shield.accelerate_duraction = 0.5f;
        parts.flying_shield.reload_time = 2f;
        // Two balls are placed at x = -3 and x = +3 on the rotating parent, mirrored about the
        // player's vertical axis.
        foreach (var x in new[] { -3f, 3f })
        {
            var ball = Blanks(Build.Obj("flying_shield_ball", parts.flying_shield.transform).AddComponent<EnergyShield>());
            ball.transform.localPosition = new Vector3(x, 0f);
            ball.gameObject.AddComponent<SpriteRenderer>();
            ball.shield_coll = ball.gameObject.AddComponent<CircleCollider2D>();
            // Unlike the dome and the bow shield, each ball's trigger is left enabled.
            ball.shield_coll.isTrigger = true;
            ShieldEffects(ball);
        }
        // All three shields are deactivated once configured, so each starts switched off.
        foreach (var s in new MonoBehaviour[] { parts.energy_shield, parts.bow_shield, parts.flying_shield }) s.gameObject.SetActive(false);
    }

    static void ShieldEffects(EnergyShield shield)
    {
        // One shield_hit particle system fills all four effect fields of the given shield.
        shield.EffectOnCollision = shield.EffectOnCollision_2 = shield.collition_effect = shield.collition_effect_2 =
            Effect("shield_hit").GetComponent<ParticleSystem>();
    }

    // A spear: a heavier arrow that pushes harder and breaks shields.
    static GameObject Spear(GameObject root, string tag)
    {
        // Arrow builds the base shot with the given tag; the spear flag is then set and the damage
        // raised to 2. The method returns root rather than the component, so callers can pass the
        // result on.
        var spear = Arrow(root, tag, 0).GetComponent<ArrowControllerD>();
        spear.isSpear = true;
        spear.damage = 2f;
        return root;
    }

    static GameObject Shuriken(GameObject root)
    {
        root.tag = "Arrow";
        // Mass 3.9 is the same as the axe's and the menu archers' arrows.
        root.AddComponent<Rigidbody2D>().mass = 3.9f;
        // The 0.5 by 0.5 trigger collider lets the shuriken pass into targets rather than bounce
        // off them.
        var box = root.AddComponent<PolygonCollider2D>();
        box.size = new Vector2(0.5f, 0.5f);
        box.isTrigger = true;
        var shuriken = root.AddComponent<ShurikenController>();
        shuriken.spr_rnd = root.AddComponent<SpriteRenderer>();
        // A shuriken deals 1 damage, half of a spear's or an axe's 2.
        shuriken.damage = 1f;
        shuriken.explosion = Explosion("explosion_shuriken");
        shuriken.smoke = Build.Obj("smoke", root.transform);
        shuriken.blood = Build.Obj("blood", root.transform);
        shuriken.particle_on_arrow = root.AddComponent<ParticleSystem>();
        return root;
    }

    // An axe: a solid hilt that lands on bodies and the ground, a blade trigger that cuts along point_start..point_end.
    static GameObject Axe(GameObject root)
    {
        root.tag = "Arrow";
        root.AddComponent<Rigidbody2D>().mass = 3.9f;
        var axe = root.AddComponent<AxeController>();
        // The hilt collider is not a trigger, so the hilt lands on bodies and the ground, while
        // the blade collider below is a trigger.
        axe.hilt_polygon_collider = root.AddComponent<PolygonCollider2D>();
        axe.hilt_polygon_collider.size = new Vector2(0.3f, 0.3f);
        axe.blade = Build.Obj("blade", root.transform);
        axe.blade.transform.localPosition = new Vector3(0.4f, 0f);
        axe.blade_polygon_collider = axe.blade.AddComponent<PolygonCollider2D>();
        axe.blade_polygon_collider.size = new Vector2(0.5f, 0.6f);
        axe.blade_polygon_collider.isTrigger = true;
        axe.blade_spr_rnd = axe.blade.AddComponent<SpriteRenderer>();
        // point_start and point_end sit at x = -0.3 and x = +0.3 on the blade, 0.6 apart, along
        // the cut line.
        axe.point_start = Build.Obj("point_start", axe.blade.transform).transform;
        axe.point_start.localPosition = new Vector3(-0.3f, 0f);
        axe.point_end = Build.Obj("point_end", axe.blade.transform).transform;
        axe.point_end.localPosition = new Vector3(0.3f, 0f);
        axe.damage = 2f;
        // This runs after every child exists, and with true it includes inactive objects and the
        // root itself, so the root, blade and both points all move to the "arrow" layer.
        foreach (var t in root.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = LayerMask.NameToLayer("arrow");
        return root;
    }

    // An explosion prefab (Explosion.cs) with its particles.
    static GameObject Explosion(string name)
    {
        var go = Engine.Prefab(name);
        // The particles are the effect named with a "_particles" suffix, such as
        // "fireball_explosion_particles" for "fireball_explosion".
        go.AddComponent<Explosion>().explosion_particle = Effect(name + "_particles");
        return go;
    }

    // A helmet on the head: it takes the first head hit and flies off.
    static GameObject Helmet(GameObject helmet, Transform head)
    {
        // The registered helmets are passed a null head and stay unparented; only Helmeted
        // attaches one to a head.
        if (head != null) helmet.transform.SetParent(head, false);
        // Placed 0.1 units above its parent, or above the origin when there is no parent.
        helmet.transform.localPosition = new Vector3(0f, 0.1f);
        helmet.tag = "helmet";
        var box = helmet.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1.4f, 1.1f);
        box.isTrigger = true;
        // A kinematic body keeps the helmet's trigger contacts working without gravity pulling it
        // off the head.
        helmet.AddComponent<Rigidbody2D>().isKinematic = true;
        helmet.AddComponent<SpriteRenderer>();
        helmet.AddComponent<HelmetController>();
        return helmet;
    }

    static GameObject Helmeted(GameObject enemy)
    {
        // First throws if no E_criticalPoint child is named "head", so only bodies that have one
        // can be given a helmet.
        var head = enemy.GetComponentsInChildren<E_criticalPoint>().First(p => p.name == "head").transform;
        enemy.GetComponent<E_dead>().helmet = Helmet(Build.Obj("Helmet"), head).GetComponent<HelmetController>();
        return enemy;
    }

    // An enemy of another kind on the archer's body: no bow, an animator, its own attack.
    static GameObject Kind(GameObject root, E_hp.types_of_enemies type)
    {
        Archer(root, false);
        // DestroyImmediate removes the bow aiming script at once, so it is gone before the caller
        // adds the new attack script.
        Object.DestroyImmediate(root.GetComponent<EnemyAimingD>());
        var hp = root.GetComponent<E_hp>();
        hp.enemy_type = type;
        // The Animator is added here and stored on E_hp for the new kind.
        hp.anim = root.AddComponent<Animator>();
        return root;
    }

    static Transform Hand(GameObject root, string name)
    {
        // Each hand is a child of the body transform at (-1.4, 1.2) with a kinematic body;
        // Swordsman moves its hands afterwards and reads their Rigidbody2D.
        var hand = Build.Obj(name, root.GetComponent<E_hp>().body_trs).transform;
        hand.localPosition = new Vector3(-1.4f, 1.2f);
        hand.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        return hand;
    }

    static GameObject Spearman(GameObject root)
    {
        Kind(root, E_hp.types_of_enemies.spearman);
        var aim = Blanks(root.AddComponent<EnemySpearmanAiming>());
        aim.spear = Hand(root, "spear").gameObject;
        // The enemy's thrown spear is tagged "e_arrow", unlike the player's "Arrow" spears.
        aim.spear_bullet = Spear(Engine.Prefab("e_spear"), "e_arrow");
        // Throws come every 2 to 3 seconds, with a flight time of 1.2 seconds and a miss range of
        // 1.
        aim.minShotDelay = 2f;
        aim.maxShotDelay = 3f;
        aim.flight_time = 1.2f;
        aim.miss_range = 1f;
        return root;
    }

    static GameObject Mage(GameObject root, GameObject explosion, int fireballs)
    {
        Kind(root, E_hp.types_of_enemies.mage);
        var attack = root.AddComponent<E_mageAttack>();
        // One cast point is made per fireball: fireballs = 2 gives cast_point_0 and cast_point_1,
        // both at the hand position before the next line raises the second.
        attack.cast_points = Enumerable.Range(0, fireballs).Select(i => Hand(root, "cast_point_" + i)).ToArray();
        if (fireballs > 1) attack.cast_points[1].localPosition += new Vector3(0f, 1.5f);
        attack.fireball_speed = 8f;
        attack.minAttackDelay = 2f;
        attack.maxAttackDelay = 4f;
        // Each Mage call makes its own fireball prefab, so flagging one mage's explosion through
        // its fireball leaves the other mages untouched.
        var ball = Engine.Prefab("fireball");
        var rb = ball.AddComponent<Rigidbody2D>();
        // Zero gravity makes the fireball fly in a straight line at fireball_speed 8.
        rb.gravityScale = 0f;
        ball.AddComponent<CircleCollider2D>().isTrigger = true;
        var controller = ball.AddComponent<FireballController>();
        controller.explosion = explosion;
        var child = Build.Obj("fireball_child", ball.transform);
        child.AddComponent<CircleCollider2D>().isTrigger = true;
        // The child's trigger reports to the fireball's own controller.
        child.AddComponent<Fireball_child>().fireball_controller = controller;
        attack.fireball = ball;
        return root;
    }

    // A swordsman walks (with a shield) or runs to the player and strikes; shield_tag "shield" is wooden, else metal.
    static GameObject Swordsman(GameObject root, string shield_tag)
    {
        Kind(root, E_hp.types_of_enemies.swordsman);
        var move = Blanks(root.AddComponent<SwordsmanMove>());
        move.walk_speed = 3f;
        move.run_speed = 5f;
        var body = root.GetComponent<E_hp>().body_trs;
        // Find returns null for a missing child, so a body without L_arm/L_arm_part or
        // R_arm/R_arm_part fails here with a null reference.
        move.L_arm_part = body.Find("L_arm").Find("L_arm_part").GetComponent<Rigidbody2D>();
        move.R_arm_part = body.Find("R_arm").Find("R_arm_part").GetComponent<Rigidbody2D>();
        var sword = Hand(root, "sword");
        // The sword is moved from Hand's (-1.4, 1.2) to (-0.8, 0.5).
        sword.localPosition = new Vector3(-0.8f, 0.5f);
        move.sword_rgb = sword.GetComponent<Rigidbody2D>();
        move.sword_capsule_coll_2d = sword.gameObject.AddComponent<CapsuleCollider2D>();
        move.sword_capsule_coll_2d.size = new Vector2(2.6f, 0.3f);
        // The capsule is 2.6 long and offset by -1.3, so it spans x = 0 to -2.6, ending where
        // point is placed below; it starts disabled.
        move.sword_capsule_coll_2d.offset = new Vector2(-1.3f, 0f);
        move.sword_capsule_coll_2d.isTrigger = true;
        move.sword_capsule_coll_2d.enabled = false;
        var blade = sword.gameObject.AddComponent<SwordController>();
        blade.swordRigidbody = move.sword_rgb;
        blade.point = Build.Obj("point", sword).transform;
        blade.point.localPosition = new Vector3(-2.6f, 0f);
        blade.mini_explosion = Effect("mini_explosion");
        blade.blood = sword.gameObject.AddComponent<SpriteRenderer>();
        // Without a shield tag the swordsman runs at run_speed and never sets with_shield or
        // shield_rgb.
        if (shield_tag == null) return root;

        move.with_shield = true;
        var shield = Blanks(Hand(root, "shield").gameObject.AddComponent<Shield>());
        // The shield is moved from Hand's position to (-1.2, 0) and tagged as given.
        shield.transform.localPosition = new Vector3(-1.2f, 0f);
        shield.tag = shield_tag;
        var box = shield.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.4f, 2.8f);
        box.isTrigger = true;
        // The "shield" tag gives 2 hp; any other tag, such as "shield_indestructible", gives 1000.
        shield.hp = shield_tag == "shield" ? 2f : 1000f;
        shield.swordsman_script = move;
        shield.part_1 = Engine.Prefab("shield_part_1");
        shield.part_2 = Engine.Prefab("shield_part_2");
        // The shield's body is the kinematic Rigidbody2D that Hand added.
        move.shield_rgb = shield.GetComponent<Rigidbody2D>();
        return root;
    }
}
