// "Two_Player_On_A_One_Screen": the timed duel on one screen (the _K classes). Player one stands at the left edge and
// aims with a finger on the left half of the screen, player two at the right edge with the right half. Health bars,
// scores, timer, special-arrow slots, the flying bonus box, moving platforms, the obstacles the score brings, pause and
// game-over canvases. The menu's Button_OneScreen loads it; it can also be opened by name.
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Implements the partial method that RegisterAll calls. It maps the scene name to its builder.
    /// </summary>
    static partial void RegisterOneScreenDuel()
    {
        Engine.RegisterScene("Two_Player_On_A_One_Screen", OneScreen);
    }

    static void OneScreen()
    {
        Build.MainCamera(15f);
        Blanks(Build.Add<SoundEffects>("SoundEffects"));
        Effects();
        Build.Add<Banners_Controller>("Banners_Controller");
        // The floor is centred at y -10.25 with a height of 1, so its top is at -9.75. That is the
        // y where Duelist stands each archer and where the lowest row of obstacles starts.
        Solid("Ground", null, new Vector2(0f, -10.25f), new Vector2(200f, 1f)).tag = "Ground";

        var canvas = Build.Ui("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();
        var canvas_2 = Build.Ui("Canvas_2").transform;
        canvas_2.gameObject.AddComponent<Canvas>();
        // Both bars span 0 to 4 and start full, which matches the hp of 4 that Duelist gives each
        // E_HP_K.
        Build.Slider("Slider_HP_Player_One", canvas_2, 0f, 4f).value = 4f;
        Build.Slider("Slider_HP_Player_Two", canvas_2, 0f, 4f).value = 4f;
        // The same helper is used for both players. The "One" and "Two" suffix only names the slot
        // image and its count text.
        Slots(Build.Add<Current_Weapon_Player_One_K>("Current_Weapon_Player_One"), Build.Add<Weapons_Slots_K_One_Player>("Weapons_Slots_One"), canvas_2, "One");
        Slots(Build.Add<Current_Weapon_Player_Two_K>("Current_Weapon_Player_Two"), Build.Add<Weapons_Slots_K_Two_Player>("Weapons_Slots_Two"), canvas_2, "Two");

        var score = Build.Add<Score_Controller_K>("Score_Controller");
        score.score_text_player_one = Build.Text("Score_Player_One", canvas, "0");
        score.score_text_player_two = Build.Text("Score_Player_Two", canvas, "0");
        var timer = Build.Add<Timer_K>("Timer");
        // Each round lasts 60 seconds, and its text goes on the first canvas beside the scores.
        timer.time = 60f;
        timer.timerText = Build.Text("Time", canvas);

        var spawner = Build.Add<Player_Spawner_K>("Player_Spawner");
        spawner.timeSpawn = 3f;
        var explosion = Engine.Prefab("explosion");
        // One explosion prefab is shared by every arrow id. According to the KArrow comment, only
        // id 4 explodes.
        explosion.AddComponent<Explosion_K>().explosion_particle = Effect("explosion_particle");
        // Five arrow prefabs are built, with ids 0 to 4, so each arrow's index in the array equals
        // its damage_type. The same array is handed to both duelists.
        var bullets = Enumerable.Range(0, 5).Select(id => KArrow(Engine.Prefab("arrow_" + id), id, explosion)).ToArray();
        var hit = Effect("shield_hit").GetComponent<ParticleSystem>();
        // Each player is built twice in the same way. The prefab copies go to Player_One and
        // Player_Two. Two scene objects supply the E_HP_K components that the spawner keeps in
        // OnePLayer and TwoPlayer.
        spawner.Player_One = Duelist(Engine.Prefab("Player_One"), true, bullets, hit);
        spawner.Player_Two = Duelist(Engine.Prefab("Player_Two"), false, bullets, hit);
        spawner.OnePLayer = Duelist(Build.Obj("Player_One"), true, bullets, hit).GetComponent<E_HP_K>();
        spawner.TwoPlayer = Duelist(Build.Obj("Player_Two"), false, bullets, hit).GetComponent<E_HP_K>();

        // The bonus is a 2 by 2 trigger box, built inactive. Bonus_Spawn_Controller_K holds the
        // only reference to it.
        var bonus = Build.Obj("Bonus");
        bonus.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        bonus.GetComponent<Collider2D>().isTrigger = true;
        Blanks(bonus.AddComponent<Bonus_K>()).bonus_particles = Effect("bonus_particles");
        bonus.SetActive(false);
        Build.Add<Bonus_Spawn_Controller_K>("Bonus_Spawn_Controller").Bonus = bonus;

        // Platforms (arrows stick in them as in the ground) and the obstacles that replace each other every 10 points.
        var px = Build.Add<Platform_Moving_X_Controller_K>("Platform_Moving_X");
        // Each platform is a 4 by 0.5 solid tagged "Ground". Their start positions are x -6 for
        // the moving-x platform, 0 for the moving-y platform and 8 for the rotating one.
        px.Platform = Platform("Platform_X", new Vector2(-6f, 8f));
        px.time = 4f;
        px.positionX = 6f;
        var py = Build.Add<Platform_Moving_Y_Controller_K>("Platform_Moving_Y");
        py.Platform = Platform("Platform_Y", new Vector2(0f, 2f));
        py.time = 3f;
        py.positionY = 6f;
        var pr = Build.Add<Platform_Rotate_Controller_K>("Platform_Rotate");
        pr.Platform = Platform("Platform_R", new Vector2(8f, 8f));
        pr.time = 4f;
        pr.isRotate = pr.RightRotate = true;
        // All three platform tweens use linear easing.
        pr.easyMethodTween = px.easyMethodTween = py.easyMethodTween = Ease.Linear;
        // Thirteen obstacle prefabs are built. Each one's x is i % 3 * 2 - 2, which gives -2, 0 or
        // 2, and its y is -9.75 + i % 4, which gives -9.75 up to -6.75. For example, i = 5 sits at
        // x 2, y -8.75. Each is a 1 by 3 box tagged "Ground".
        Build.Add<Spawn_Obstacle_K>("Spawn_Obstacle").Obstacles = Enumerable.Range(0, 13).Select(i =>
        {
            var o = Engine.Prefab("Obstacle_" + i);
            o.transform.position = new Vector3(i % 3 * 2f - 2f, -9.75f + i % 4);
            o.AddComponent<BoxCollider2D>().size = new Vector2(1f, 3f);
            o.tag = "Ground";
            return o;
        }).ToArray();

        var pause = Blanks(Build.Add<PauseGame>("PauseGame"));
        // The toggle's callback ignores the new value, so every change of the toggle calls Pause.
        pause.pause_button = Build.Toggle("Pause", canvas, false, on => pause.Pause()).gameObject;
        pause.pause_panel = Build.Ui("Pause_Panel", canvas);
        pause.Shading = Build.Ui("Shading", canvas);
        // PauseGame's score_text is set to the timer's text object, so whatever the pause does to
        // score_text it does to the timer display.
        pause.score_text = timer.timerText.gameObject;
        pause.sound_img = Build.Button("Sound", pause.pause_panel.transform, pause.Sound).GetComponent<Image>();
        pause.music_img = Build.Button("Music", pause.pause_panel.transform, pause.Music).GetComponent<Image>();
        pause.background_text = Build.Text("bg", Build.Button("ChangeBackGround", pause.pause_panel.transform, pause.ChangeBackGround).transform);
        Build.Button("Resume", pause.pause_panel.transform, pause.Pause);
        // Reload and Exit are passed the scene names they lead to: this scene and the main menu.
        Loads(Build.Button("Reload", pause.pause_panel.transform, pause.ReloadTwoPlayer), "Two_Player_On_A_One_Screen");
        Loads(Build.Button("Exit", pause.pause_panel.transform, pause.ExitTwoPlayer), "[3]MainScene");
        // The pause panel and its shading start hidden.
        pause.pause_panel.SetActive(false);
        pause.Shading.SetActive(false);

        var winner = Build.Add<Winner_Controller_K>("Winner_Controller");
        winner.playerOneParticleWin = Build.Add<ParticleSystem>("Win_Player_One");
        winner.playerTwoParticleWin = Build.Add<ParticleSystem>("Win_Player_Two");
        winner.Fireworks = winner.gameObject.AddComponent<AudioSource>();
        // The win particles stand at x -19 and 19, the same x values Duelist gives player one and
        // player two.
        winner.pos1 = new Vector2(-19f, 0f);
        winner.pos2 = new Vector2(19f, 0f);
        winner.Canvas = canvas.gameObject;
        winner.Canvas_2 = canvas_2.gameObject;
        winner.GameOverCanvas = Build.Ui("GameOverCanvas");
        winner.GameOverCanvas.AddComponent<Canvas>();
        // The game-over buttons reuse PauseGame's reload and exit handlers with the same scene
        // names, and the canvas starts hidden.
        Loads(Build.Button("Restart", winner.GameOverCanvas.transform, pause.ReloadTwoPlayer), "Two_Player_On_A_One_Screen");
        Loads(Build.Button("Menu", winner.GameOverCanvas.transform, pause.ExitTwoPlayer), "[3]MainScene");
        winner.GameOverCanvas.SetActive(false);
    }

    // A player's weapon (its fire, frost and poison values; the arrow effects) and its special-arrow slot, hidden at 0.
    static void Slots(MonoBehaviour weapon, MonoBehaviour slots, Transform canvas, string player)
    {
        // Fields are set by name through Build.Set, so these strings must match the weapon's field
        // names. The values are 1 fire damage per second for 2 seconds, 2 seconds of freezing, 1
        // poison damage per second for 4 seconds, and four arrow-effect objects, ids 1 to 4,
        // placed under the weapon.
        foreach (var (field, value) in new (string, object)[] { ("fire_damage_per_second", 1f), ("fire_damage_duration", 2f),
            ("freezing_duration", 2f), ("poison_damage_per_second", 1f), ("poison_damage_duration", 4f),
            ("arrow_effects", Enumerable.Range(1, 4).Select(id => Build.Obj("arrow_effect_" + id, weapon.transform)).ToArray()) })
            Build.Set(weapon, field, value);
        var slot = Build.Image("Arrows_" + player, canvas);
        // The slot component receives five sprites, the weapon it follows, the slot image's object
        // and a count text. Both players' slots use the field name currentWeaponOnePlayer.
        foreach (var (field, value) in new (string, object)[] { ("spr", Sprites(5)), ("currentWeaponOnePlayer", weapon),
            ("ArrowSLot", slot.gameObject), ("countArrow", Build.Text("Count_" + player, slot.transform)) })
            Build.Set(slots, field, value);
        slot.gameObject.SetActive(false);
    }

    // An archer of the duel on the ground at its edge, facing the other; body and head are the hit zones (player two's
    // tagged as the enemy's), a helmet on the head, and its energy, flying and bow shields, hidden.
    static GameObject Duelist(GameObject root, bool one, GameObject[] bullets, ParticleSystem hit)
    {
        // dir is 1 for player one and -1 for player two. The x of -19 * dir therefore gives -19 at
        // the left edge for player one and 19 at the right edge for player two.
        float dir = one ? 1f : -1f;
        string name = one ? "One" : "Two";
        root.transform.position = new Vector3(-19f * dir, -9.75f);
        var s = Stickman(root, dir, one ? "Player" : "Enemy");
        // The cast to MonoBehaviour gives both branches of the conditional a common type.
        var aimer = Blanks(one ? (MonoBehaviour)root.AddComponent<Player_Aiming_K>() : root.AddComponent<Player_Two_Aiming_K>());
        Arms(aimer, s);
        Build.Set(aimer, "bullets", bullets);
        // Four effect objects, ids 1 to 4, are hung under the held arrow and start inactive.
        var effects = Enumerable.Range(1, 4).Select(id => Build.Obj("arrow_effect_" + id, s.arrow.transform)).ToArray();
        foreach (var e in effects) e.SetActive(false);
        Build.Set(aimer, "arrowsEffect", effects);

        var hp = root.AddComponent<E_HP_K>();
        // With hp at 4, a head hit's damage of 4 equals a full bar and a body hit's damage of 2
        // equals half of it.
        hp.hp = 4f;
        hp.body_trs = s.body.transform;
        hp.body_sprites = new[] { s.body.GetComponent<SpriteRenderer>(), s.head.GetComponent<SpriteRenderer>() };
        foreach (var part in new[] { s.body, s.head })
        {
            var point = part.gameObject.AddComponent<E_criticalPoint_K>();
            point.hp = hp;
            point.damage = part == s.head ? 4f : 2f;
        }
        var dead = root.AddComponent<E_Dead_K>();
        dead.body_rgd = s.body;
        var helmet = Solid("Helmet", s.head.transform, new Vector2(0f, 0.65f), new Vector2(1.2f, 0.3f));
        helmet.tag = "helmet";
        // The helmet's body is kinematic, so gravity and collisions do not move it away from the
        // head it is parented to.
        helmet.AddComponent<Rigidbody2D>().isKinematic = true;
        dead.helmet = helmet.AddComponent<HelmetController>();

        var shields = root.AddComponent<Shield_Translator_K>();
        // The energy shield is a trigger circle of radius 3, placed 2.5 above the root. Its scale
        // is set to zero, which keeps it invisible and tiny until something scales it up.
        shields.Energy_Shield = Shield("Energy_Shield", root, new Vector2(0f, 2.5f), 3f);
        var energy = Blanks(shields.Energy_Shield.AddComponent<Energy_Shield_K>());
        energy.hp = 3;
        energy.PlayerName = name;
        // Both collision effects of the energy shield share the one shield_hit particle.
        energy.EffectOnCollision = energy.collition_effect = hit;
        shields.Energy_Shield.transform.localScale = Vector3.zero;

        shields.FLying_Shield = Build.Obj("Flying_Shield", root.transform);
        shields.FLying_Shield.transform.localPosition = new Vector3(0f, 2.5f);
        var flying = shields.FLying_Shield.AddComponent<Flying_Shield_K>();
        flying.rotation_speed = 180f;
        flying.accelerate_rate = 2f;
        flying.accelerate_duraction = 0.5f;
        flying.reload_time = 1f;
        // Two energy balls of radius 0.5 sit 3 units to either side of the flying shield's centre.
        // Each gets the player's name, the shared hit effect and a new blank sprite.
        foreach (float x in new[] { -3f, 3f })
        {
            var ball = Blanks(Shield("Energy_Ball", shields.FLying_Shield, new Vector2(x, 0f), 0.5f).AddComponent<Energy_Ball_K>());
            ball.PlayerName = name;
            ball.collition_effect = hit;
            ball.GetComponent<SpriteRenderer>().sprite = new Sprite();
        }
        // The flying shield is hidden only after its balls are built under it.
        shields.FLying_Shield.SetActive(false);

        shields.Bow_Shield = Build.Obj("Bow_Shield", root.transform);
        // The bow shield sits 2.5 units in the facing direction, at x 2.5 for player one and -2.5
        // for player two, 3 above the root. It starts at zero scale with its trigger disabled.
        shields.Bow_Shield.transform.localPosition = new Vector3(2.5f * dir, 3f);
        shields.Bow_Shield.transform.localScale = Vector3.zero;
        var wall = shields.Bow_Shield.AddComponent<PolygonCollider2D>();
        wall.size = new Vector2(0.5f, 5f);
        wall.isTrigger = true;
        wall.enabled = false;
        shields.Bow_Shield.AddComponent<SpriteRenderer>();
        var bow_shield = Blanks(shields.Bow_Shield.AddComponent<Bow_Shield_K>());
        // The bow shield's life_time is 10, and it carries the player's name and the shared hit
        // effect.
        bow_shield.life_time = 10f;
        bow_shield.PlayerName = name;
        bow_shield.collition_effect = hit;
        return root;
    }

    /// <summary>
    /// Builds a child trigger circle with an empty SpriteRenderer at a local position. This helper
    /// serves the energy shield, the energy balls and the arrow blade.
    /// </summary>
    static GameObject Shield(string name, GameObject parent, Vector2 at, float radius)
    {
        var go = Build.Obj(name, parent.transform);
        go.transform.localPosition = at;
        var circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = true;
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>
    /// Platforms are tagged "Ground", like the floor and the obstacles.
    /// </summary>
    static GameObject Platform(string name, Vector2 at)
    {
        var go = Solid(name, null, at, new Vector2(4f, 0.5f));
        go.tag = "Ground";
        return go;
    }

    // A duel arrow: shaft along +x, the blade (its trigger) at the tip; its id is its damage type (4 explodes).
    static GameObject KArrow(GameObject root, int id, GameObject explosion)
    {
        root.tag = "Arrow";
        var arrow = root.AddComponent<Arrrow_Controller_K>();
        arrow.bulletRigidbody = root.AddComponent<Rigidbody2D>();
        // Arrows get the same mass, 3.9, that TwoPlayers gives its thrown weapons.
        arrow.bulletRigidbody.mass = 3.9f;
        root.AddComponent<SpriteRenderer>();
        arrow.isFollowTrajectory = true;
        arrow.damage_type = id;
        // The blade is a trigger of radius 0.1 at x 1 along the shaft. The point sits further out,
        // at x 1.4.
        arrow.blade = Shield("blade", root, new Vector2(1f, 0f), 0.1f).transform;
        arrow.blade_spr_rnd = arrow.blade.GetComponent<SpriteRenderer>();
        arrow.point = Build.Obj("point", root.transform).transform;
        arrow.point.localPosition = new Vector3(1.4f, 0f);
        arrow.smoke = Build.Obj("smoke", root.transform);
        arrow.particle_on_arrow = root.AddComponent<ParticleSystem>();
        // Each id gets its own mini-explosion effect, named by that id. The big explosion is the
        // shared one passed in.
        arrow.mini_explosion = Effect("mini_explosion_" + id);
        arrow.explosion = explosion;
        return root;
    }
}
