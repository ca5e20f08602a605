// The online lobby "Main" (sign-in, quick game, invitations) and the online match "MainGame_2" (two archers,
// the turn bar, the health bars and score). The menu's Button_Online loads the lobby; it can also be opened by name.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterOnline()
    {
        // Each scene name is paired with the builder method that fills that scene.
        Engine.RegisterScene("Main", Lobby);
        Engine.RegisterScene("MainGame_2", OnlineMatch);
    }

    /// <summary>
    /// Hidden returns the object it deactivates, so a creation expression can be wrapped inline and
    /// still be stored.
    /// </summary>
    static GameObject Hidden(GameObject go) { go.SetActive(false); return go; }

    public static void Lobby()
    {
        Build.MainCamera();
        Build.Add<Banners_Controller>("Banners_Controller");
        var canvas = Build.Ui("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();
        var ui = Build.Add<Main_UI_Button_Controller>("Main_UI_Button_Controller");
        var settings = Build.Ui("Settings_panel", canvas);
        Build.Button("Button_Multiplaer", settings.transform, ui.Button_Click_Multiplaer);
        Build.Button("Button_Exit", settings.transform, ui.Exit_This_Game);
        // The connect panel is an Image and starts hidden, and its own Image component also
        // becomes Panel_background.
        var connect = Hidden(Build.Image("Panel_Connect", canvas).gameObject);
        var c = connect.transform;
        Build.Set(ui, "Settings_panel", settings);
        Build.Set(ui, "Panel_Connect", connect);
        Build.Set(ui, "Panel_background", connect.GetComponent<Image>());
        Build.Set(ui, "Pane_Wait", Hidden(Build.Ui("Pane_Wait", canvas)));
        // The field names differ from the object names: Button_Find_Friend holds
        // Button_Find_Opponent, while Button_Show_invi and Button_Create_inv hold the two
        // invitation buttons.
        Build.Set(ui, "Button_Find_Friend", Build.Button("Button_Find_Opponent", c, ui.Button_Click_Find_Opponent).gameObject);
        Build.Set(ui, "Button_Show_invi", Build.Button("Button_Show_invitation", c, ui.Button_Click_Show_invitation).gameObject);
        Build.Set(ui, "Button_Create_inv", Build.Button("Button_Create_invitation", c, ui.Button_Click_Create_invitation).gameObject);
        // The progress object, the failure text and the OK button all start hidden under the
        // connect panel.
        Build.Set(ui, "Progress_Prog", Hidden(Build.Ui("Progress_Prog", c)));
        Build.Set(ui, "Text_Connec_failed", Hidden(Build.Text("Text_Connec_failed", c).gameObject));
        Build.Set(ui, "Button_OK", Hidden(Build.Button("Button_OK", c, ui.Button_Click_OK).gameObject));
        Build.Button("Button_Close", c, ui.Button_Click_Close);
        // Three placeholder sprites are made, each named after the field it is set into.
        foreach (var s in new[] { "sp_panel_3_button", "sp_panel_waite_connect", "sp_panel_faild_ok" })
            Build.Set(ui, s, new Sprite { name = s });

        var inv = Build.Add<Canvas_Invitation_Controller>("Canvas_Invitation_Controller", canvas);
        var popup = Hidden(Build.Ui("Canvas_invitation", canvas));
        Build.Set(inv, "Canvas_invitation", popup);
        Build.Set(inv, "Text_inviter", Build.Text("Text_inviter", popup.transform));
        Build.Button("Button_Accept", popup.transform, inv.Click_Button_Play);
        Build.Button("Button_Close_invitation", popup.transform, inv.Click_Button_Cancel);
        var more = Hidden(Build.Ui("More_invitation", canvas));
        Build.Set(inv, "More_invitation", more);
        Build.Set(inv, "Text_count", Build.Text("Text_count", more.transform));
        // Show More gets two listeners that run in the order added:
        // inv.Click_Button_Close_Show_Inv(true), then ui.Button_Click_Show_invitation.
        var showMore = Build.Button("Button_Show_More", more.transform, () => inv.Click_Button_Close_Show_Inv(true));
        showMore.onClick.AddListener(ui.Button_Click_Show_invitation);
        Build.Set(inv, "plashka_waiting", Hidden(Build.Ui("plashka_waiting", canvas)));
    }

    public static void OnlineMatch()
    {
        Build.MainCamera().gameObject.AddComponent<Game_Main_Camera_Controller>();
        Build.Add<Banners_Controller>("Banners_Controller");
        var canvas = Build.Ui("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();

        var hud = Build.Add<Game_UI_Button_Controller>("Game_UI_Button_Controller", canvas);
        // Both health bars start full (size 1), and each is stored in the field whose name matches
        // its object.
        foreach (var bar in new[] { "Live_Scrol_Enemy", "Live_Scrol_Player" })
        {
            var s = Build.Ui(bar, canvas).AddComponent<Scrollbar>();
            s.size = 1f;
            Build.Set(hud, bar, s);
        }
        // Both scores start as "0".
        Build.Set(hud, "Text_Score_Left", Build.Text("Text_Score_Left", canvas, "0"));
        Build.Set(hud, "Text_Score_Right", Build.Text("Text_Score_Right", canvas, "0"));
        var panel = Hidden(Build.Ui("Massage_Panel", canvas));
        Build.Set(hud, "Massage_Panel", panel);
        Build.Set(hud, "Text_Massage", Build.Text("Text_Massage", panel.transform));
        Build.Button("Button_Exit", canvas, hud.Button_Click_Exit);

        // The turn bar: made for each turn, it fills and then destroys itself.
        var turn = Engine.Prefab("Shoot_or_Wait");
        // The turn-bar prefab starts empty (size 0). Game_Sh_Wa_Obj gets the prefab's own
        // Scrollbar, text and image, and Game_Controller gets the prefab and the canvas to place
        // it on.
        turn.AddComponent<Scrollbar>().size = 0f;
        var sw = turn.AddComponent<Game_Sh_Wa_Obj>();
        Build.Set(sw, "Shoot_or_Wait", turn.GetComponent<Scrollbar>());
        Build.Set(sw, "text_wait", Build.Text("text_wait", turn.transform));
        Build.Set(sw, "image_wait", Build.Image("image_wait", turn.transform));
        var game = Build.Add<Game_Controller>("Game_Controller");
        game.prefab_sh_wa_obj = turn;
        game.canvas = canvas;

        // The ground is a 60 × 1 collider at y = -4, tagged "Ground".
        var ground = Build.Add<BoxCollider2D>("Ground");
        ground.gameObject.tag = "Ground";
        ground.transform.position = new Vector3(0, -4f, 0);
        ground.size = new Vector2(60f, 1f);

        // The archers, in the scene and as the prefabs of the new archers that each round after a death brings.
        var strela = Arrow("prefab_strela", true);
        var strelaRed = Arrow("prefab_strela_red", false);
        var plus1 = Engine.Prefab("plus_1").AddComponent<ParticleSystem>();
        var headshot = Engine.Prefab("headshot").AddComponent<ParticleSystem>();
        var blood = new[] { Engine.Prefab("blood") };
        // Each archer builder runs twice, once on a scene object and once on a prefab for
        // Game_Controller, and both copies share the same arrow prefabs and effects.
        LocalArcher(Build.Obj("Archer_Left_Full"), strela);
        RemoteArcher(Build.Obj("Archer_Right_Full"), strelaRed, plus1, headshot, blood);
        game.prefab_player = LocalArcher(Engine.Prefab("Archer_Left_Full"), strela);
        game.prefab_enemy = RemoteArcher(Engine.Prefab("Archer_Right_Full"), strelaRed, plus1, headshot, blood);

        Build.Add<Game_Send_Massage_Controller>("Game_Send_Massage_Controller");
        var smile = Build.Add<Game_Smile_Controller>("Smile", canvas);
        // The smile's SpriteRenderer starts disabled, it has a single named sprite, and its
        // particle child starts hidden.
        smile.gameObject.AddComponent<SpriteRenderer>().enabled = false;
        smile.mas_smiles = new[] { new Sprite { name = "smile" } };
        smile.Particle_for_smile = Hidden(Build.Obj("Particle_for_smile", smile.transform));
    }

    // The local archer on the left; its shoulder is turned half round, so the arm points at the finger and shoots away from it.
    static GameObject LocalArcher(GameObject player, GameObject strela)
    {
        // The local archer stands at x = -10 with tag "Player" and no suffix, and its shoulder is
        // turned 180° about z.
        Archer(player, -10f, "Player", "", Quaternion.Euler(0, 0, 180));
        var php = player.AddComponent<PlayerHP>();
        // hp starts at 4 and Damage gives 4 for the head and 2 for any other part, so the head's
        // damage equals the starting hp and a body part's is half of it.
        php.hp = 4;
        php.body_rgd = player.GetComponent<Rigidbody2D>();
        // Children are filtered by the tag that Archer gave its four colliders, and each one gets
        // a critical point linked to the same PlayerHP.
        foreach (Transform part in player.transform)
            if (part.tag == "Player") { var cp = part.gameObject.AddComponent<PlayerCriticalPoint>(); cp.hp = php; cp.damage = Damage(part.name); }
        // The path Plecho/Ruka is the one Archer built, and the hidden shield is found under that
        // arm.
        var ruka = player.transform.Find("Plecho").Find("Ruka").gameObject;
        var rc = ruka.AddComponent<Ruka_Controller>();
        Build.Set(rc, "Ruka", ruka);
        Build.Set(rc, "schit", ruka.transform.Find("schit").gameObject);
        Build.Set(rc, "I_am", player);
        rc.prefab_strela = strela;
        rc.fire = new AudioClip { name = "fire" };
        return player;
    }

    // The opponent on the right, mirrored: its shoulder is flipped about x, so the angles it receives mirror the sender's.
    static GameObject RemoteArcher(GameObject enemy, GameObject strelaRed, ParticleSystem plus1, ParticleSystem headshot, GameObject[] blood)
    {
        // The opponent stands at x = 10 with tag "Enemy" and suffix "E", so its parts are golovaE,
        // bodyE, noga_LE and noga_RE, and its shoulder is turned 180° about x.
        Archer(enemy, 10f, "Enemy", "E", Quaternion.Euler(180, 0, 0));
        var receiver = enemy.AddComponent<Game_EnemyReceiver>();
        var ehp = enemy.AddComponent<EnemyHP>();
        ehp.hp = 4;
        ehp.body_rgd = enemy.GetComponent<Rigidbody2D>();
        ehp.game_enemy_receiver = receiver;
        ehp.head_shot_sound = new AudioClip { name = "head_shot" };
        ehp.impact_sounds = new[] { new AudioClip { name = "impact" } };
        ehp.dead_sounds = new[] { new AudioClip { name = "dead" } };
        ehp.plus_1 = plus1;
        foreach (Transform part in enemy.transform)
            if (part.tag == "Enemy")
            {
                var cp = part.gameObject.AddComponent<EnemyCriticalPoint>();
                // sound_type is 1 for golovaE and 2 for every other part. Damage matches by
                // prefix, so golovaE still gets 4.
                cp.hp = ehp; cp.damage = Damage(part.name); cp.sound_type = part.name == "golovaE" ? 1 : 2;
                cp.blood_particles = blood; cp.headshot = headshot; cp.show_damage_effect = true;
            }
        var rukaE = enemy.transform.Find("Plecho").Find("Ruka");
        // The enemy arm's controller is handed to the receiver, and EnemyHP also holds that
        // receiver.
        var rce = rukaE.gameObject.AddComponent<Ruka_Controller_Enemy>();
        receiver.ruka = rce;
        rce.schit = rukaE.Find("schit").gameObject;
        rce.prefab_strela_red = strelaRed;
        rce.fire = new AudioClip { name = "fire" };
        return enemy;
    }

    /// <summary>
    /// This is a prefix match: "golova" and "golovaE" give 4, while body, bodyE, noga_L and the
    /// other parts give 2.
    /// </summary>
    static float Damage(string part) { return part.StartsWith("golova") ? 4f : 2f; }

    // An archer: a kinematic body (its rag-doll at death), head, body and legs by the names the arrows stick in, and a
    // shoulder with the arm (its shield, its audio) pointing back toward the archer's own side.
    static void Archer(GameObject root, float x, string tag, string suffix, Quaternion shoulder)
    {
        root.transform.position = new Vector3(x, 0, 0);
        root.AddComponent<Rigidbody2D>().isKinematic = true;
        // Each tuple holds a name, a local x and y, a width and a height: the head is 1.2 square
        // at y 2.4, the body is 1.2 × 3 at y 0.3, and the legs are 0.5 × 1.8 at x ±0.3, y -2.4.
        foreach (var (part, px, py, w, h) in new[] { ("golova", 0f, 2.4f, 1.2f, 1.2f), ("body", 0f, 0.3f, 1.2f, 3f), ("noga_L", -0.3f, -2.4f, 0.5f, 1.8f), ("noga_R", 0.3f, -2.4f, 0.5f, 1.8f) })
        {
            var c = Build.Add<BoxCollider2D>(part + suffix, root.transform);
            // The part colliders are triggers, and the part name plus the suffix is what Damage
            // and sound_type match on.
            c.isTrigger = true;
            c.size = new Vector2(w, h);
            c.transform.localPosition = new Vector3(px, py, 0);
            c.gameObject.tag = tag;
        }
        var plecho = Build.Obj("Plecho", root.transform);
        // The shoulder sits 1 unit above the root and takes the rotation passed in, and the arm
        // below it adds its own 180° turn about z.
        plecho.transform.localPosition = new Vector3(0, 1f, 0);
        plecho.transform.localRotation = shoulder;
        var arm = Build.Obj("Ruka", plecho.transform);
        arm.transform.localRotation = Quaternion.Euler(0, 0, 180);
        arm.AddComponent<AudioSource>();
        // The shield is a hidden child of the arm, looked up later by the name "schit".
        Hidden(Build.Obj("schit", arm.transform));
    }

    // An arrow: flies by its Rigidbody2D once fired, sticks in the named body parts (Strela_Controller); its hits hurt
    // through ArrowController, kept disabled as the hit messages still reach it and its 3 s timer must not run on a
    // loaded arrow.
    static GameObject Arrow(string name, bool mine)
    {
        var arrow = Engine.Prefab(name);
        var rb = arrow.AddComponent<Rigidbody2D>();
        // Gravity is off, and the collider is a 1.2 × 0.2 trigger laid along local x, with the
        // trail starting disabled.
        rb.gravityScale = 0f;
        var col = arrow.AddComponent<BoxCollider2D>();
        col.isTrigger = true;
        col.size = new Vector2(1.2f, 0.2f);
        arrow.AddComponent<TrailRenderer>().enabled = false;
        arrow.AddComponent<Strela_Controller>();
        var ac = arrow.AddComponent<ArrowController>();
        ac.enabled = false;
        ac.bulletRigidbody = rb;
        ac.blade = Build.Obj("blade", arrow.transform).transform;
        ac.blade_spr_rnd = ac.blade.gameObject.AddComponent<SpriteRenderer>();
        ac.point = Build.Obj("point", arrow.transform).transform;
        // The point sits 0.8 along local x, beyond the collider's 0.6 half-length.
        ac.point.localPosition = new Vector3(0.8f, 0, 0);
        ac.mini_explosion = Engine.Prefab("mini_explosion");
        // This flag is true for the local player's arrow and false for the opponent's red one.
        ac.who_shot_this_arrow = mine;
        return arrow;
    }
}
