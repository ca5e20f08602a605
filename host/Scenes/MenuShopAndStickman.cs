// "[3]MainScene": the saved inventory, the coin label, the shop's panels and the menu stickman.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void MenuShopAndStickman(Transform canvas, GameObject main, GameObject shop)
    {
        Build.Add<LoadInventory>("LoadInventory"); // before the shop and the stickman read the inventory
        var coins = Build.Ui("Coins", canvas);
        // Money, NoMoneyAttract and MoneyIndicator share the Coins object, and the indicator's
        // text is a child of it.
        coins.AddComponent<Money>();
        coins.AddComponent<NoMoneyAttract>();
        var indicator = coins.AddComponent<MoneyIndicator>();
        indicator.money_count_text = Build.Text("Coins_Text", coins.transform);
        Build.Button("Debug_AddCoins", coins.transform, indicator.AddCoins); // The debug button: +500000
        shop.AddComponent<Shop>();
        // ShopResources registers the helmet and thrown-weapon prefabs under resource paths before
        // EquipOnPlayer is created.
        ShopResources();

        // EquipOnPlayer is created before the stickman so that MenuStickman can fill its
        // player-side fields. The returned controller is what the bow, spear, shuriken and axe
        // equip handlers call below.
        var equip = Build.Add<EquipOnPlayer>("EquipOnPlayer");
        var controller = MenuStickman(equip);
        var m = main.transform;
        equip.second_weapon_img = Build.Image("Second_Weapon", m);
        equip.current_skill = Build.Image("Current_Skill", m);
        equip.skill_sprites = Sprites(6);
        equip.snow = Build.Obj("Snow");
        equip.snow.SetActive(false);
        // The weapon slots show in the shop (Weapons_slots_panel, opened with it); the arrow panel fills the same icons.
        var slots = canvas.Find("Weapons_slots_panel") ?? Build.Ui("Weapons_slots_panel", canvas).transform;
        // There are three slot icons, and ArrowPanel is later given this same array, not a copy.
        equip.weapons_slots_icons = Enumerable.Range(0, 3).Select(i => Build.Image("Weapon_Slot_" + i, slots)).ToArray();
        equip.icons_of_all_weapons = Sprites(7);
        equip.empty_slot_img = new Sprite();
        var s = shop.transform;
        var arrows = Blanks(Build.Add<ArrowPanel>("ArrowPanel", s));
        // The one array is stored on both EquipOnPlayer and ArrowPanel. Each lambda captures its
        // own i, so Weapon_Slot_Delete_2 calls UnEquipArrow(2).
        equip.delete_buttons = arrows.delete_buttons = Enumerable.Range(0, 3) // the plain arrows' slot 0 has none
            .Select(i => i == 0 ? null : Build.Button("Weapon_Slot_Delete_" + i, slots, () => arrows.UnEquipArrow(i)).gameObject).ToArray();
        arrows.weapons_slots_icons = equip.weapons_slots_icons;
        arrows.icons_of_all_weapons = equip.icons_of_all_weapons;
        arrows.empty_slot_img = equip.empty_slot_img;
        // arrows_cost has seven entries with index 0 free, but buttons and count texts exist only
        // for ids 1 to 6, so arrows_count_text[k] belongs to id k + 1.
        arrows.arrows_cost = new[] { 0, 100, 150, 200, 250, 300, 400 };
        arrows.arrows_count_text = Enumerable.Range(1, 6).Select(id =>
        {
            Build.Button("Arrow_Buy_" + id, arrows.transform, () => arrows.Buy(id));
            Build.Button("Arrow_Equip_" + id, arrows.transform, () => arrows.EquipArrow(id));
            return Build.Text("Arrow_Count_" + id, arrows.transform);
        }).ToArray();

        var bows = Blanks(Build.Add<BowsPanel>("BowsPanel", s));
        bows.equip_on_player = equip;
        // Prices(11, 500) gives 0, 500, 1000 … 5000, so bow slot 0 is free and slot 10 costs 5000.
        bows.prices = Prices(11, 500);
        // A bow equip first calls EquipBow and then switches the menu stickman to the bow. The
        // other weapon kinds follow the same pattern.
        bows.slots = ShopSlots("Bow", bows, 11, bows.Buy, b => { bows.EquipBow(b); controller.ChangeWeaponTypeToBow(); });
        // The last two bow slots, 9 and 10, are locked by best score at 50 and 100, and the slot
        // and target arrays pair by index.
        bows.lock_bestscore_slots = new[] { bows.slots[9], bows.slots[10] };
        bows.target_bestscore_values = new[] { 50, 100 };

        var helmets = Blanks(Build.Add<HelmetsPanel>("HelmetsPanel", s));
        helmets.equip_on_player = equip;
        // There are 36 helmet prices, 0 to 7000 in steps of 200. Helmet equip does not touch the
        // stickman controller, and ShopResources registers helmet prefabs only for 1 to 35.
        helmets.helmets_cost = Prices(36, 200);
        helmets.slots = ShopSlots("Helmet", helmets, 36, helmets.Buy, helmets.EquipHelmet);
        // The helmet locks pair by index: slots 2–4 need best scores 10, 20 and 30, slots 5–6 need
        // 10 and 50 apples, and slots 7–8 need 10 and 50 headshots.
        helmets.lock_bestscore_slots = new[] { helmets.slots[2], helmets.slots[3], helmets.slots[4] };
        helmets.target_bestscore_values = new[] { 10, 20, 30 };
        helmets.lock_apples_slots = new[] { helmets.slots[5], helmets.slots[6] };
        helmets.target_apples_values = new[] { 10, 50 };
        helmets.lock_headshots_slots = new[] { helmets.slots[7], helmets.slots[8] };
        helmets.target_headshots_values = new[] { 10, 50 };

        var spears = Blanks(Build.Add<SpearsPanel>("SpearsPanel", s));
        spears.equip_on_player = equip;
        // There are 14 spears at 0 to 5200 in steps of 400, and the last two slots, 12 and 13, are
        // locked at best scores 60 and 120.
        spears.prices = Prices(14, 400);
        spears.slots = ShopSlots("Spear", spears, 14, spears.Buy, b => { spears.EquipSpear(b); controller.ChangeWeaponTypeToSpear(); });
        spears.lock_bestscore_slots = new[] { spears.slots[12], spears.slots[13] };
        spears.target_bestscore_values = new[] { 60, 120 };

        var shurikens = Blanks(Build.Add<ShurikenPanel>("ShurikenPanel", s));
        shurikens.equip_on_player = equip;
        // There are 10 shurikens at 0 to 3600, and slot 9 is locked at best score 80.
        shurikens.prices = Prices(10, 400);
        shurikens.slots = ShopSlots("Shuriken", shurikens, 10, shurikens.Buy, b => { shurikens.EquipShuriken(b); controller.ChangeWeaponTypeToShuriken(); });
        shurikens.lock_bestscore_slots = new[] { shurikens.slots[9] };
        shurikens.target_bestscore_values = new[] { 80 };

        var axes = Blanks(Build.Add<AxePanel>("AxePanel", s));
        axes.equip_on_player = equip;
        // There are 5 axes priced 0, 600, 1200, 1800 and 2400, and slot 4 is locked at best score
        // 90.
        axes.prices = Prices(5, 600);
        axes.slots = ShopSlots("Axe", axes, 5, axes.Buy, b => { axes.EquipAxe(b); controller.ChangeWeaponTypeToAxe(); });
        axes.lock_bestscore_slots = new[] { axes.slots[4] };
        axes.target_bestscore_values = new[] { 90 };
        // A second weapon's buy or equip clears the shuriken's and the axe's highlight when it is not theirs.
        foreach (var slot in spears.slots.Concat(shurikens.slots).Concat(axes.slots))
            foreach (var button in slot.GetComponentsInChildren<Button>(true))
                button.onClick.AddListener(() => { shurikens.UnEquipButton(); axes.UnEquipButton(); });

        var skills = Blanks(Build.Add<SkillsPanel>("SkillsPanel", s));
        skills.equip_on_player = equip;
        skills.skills_cost = new[] { 1000, 1000, 2000, 3000, 4000, 5000 }; // no skill is a free default
        // There are six skill images, buy buttons and equip buttons, and each lambda captures its
        // own i, so Skill_Buy_3 calls Buy(3).
        skills.slots_images = Enumerable.Range(0, 6).Select(i => Build.Image("Skill_Slot_" + i, skills.transform)).ToArray();
        skills.buy_buttons_for_skills = Enumerable.Range(0, 6).Select(i => Build.Button("Skill_Buy_" + i, skills.transform, () => skills.Buy(i))).ToArray();
        skills.equip_buttons_for_skills = Enumerable.Range(0, 6).Select(i => Build.Button("Skill_Equip_" + i, skills.transform, () => skills.EquipSkill(i))).ToArray();
    }

    // Slot i costs i × step (slot 0 is the free default item).
    static int[] Prices(int n, int step) { return Enumerable.Range(0, n).Select(i => i * step).ToArray(); }

    // A panel's shop slots as the panels read them: "slot_N" (Substring(5) is N) with the "Buy" caption (child 2), the buy button that
    // shows the price (3, its text child 1; hidden on owned items), the equip button (4, its text child 0), the lock text (5) and the
    // lock overlay (6).
    static GameObject[] ShopSlots(string kind, MonoBehaviour panel, int n, Action<Button> buy, Action<Button> equip)
    {
        return Enumerable.Range(0, n).Select(i =>
        {
            // The slot's children are created in the order that the comment above numbers, so
            // adding or moving a child here shifts the indices the panels read.
            var slot = Build.Image("slot_" + i, panel.transform).transform;
            Build.Image(kind + "_Icon_" + i, slot);
            Build.Text(kind + "_Name_" + i, slot, kind + " " + i);
            Build.Text(kind + "_Buy_Text_" + i, slot, "Buy");
            var b = Build.Button(kind + "_Buy_" + i, slot);
            // The handlers receive the clicked Button itself rather than an index, and b and e are
            // captured per slot.
            b.onClick.AddListener(() => buy(b));
            Build.Image(kind + "_Coin_" + i, b.transform);
            Build.Text(kind + "_Cost_" + i, b.transform);
            var e = Build.Button(kind + "_Equip_" + i, slot);
            e.onClick.AddListener(() => equip(e));
            Build.Text(kind + "_Equip_Text_" + i, e.transform, "Equip");
            // The lock text and the lock overlay start hidden on every slot.
            Build.Text(kind + "_Lock_Text_" + i, slot).gameObject.SetActive(false);
            Build.Image(kind + "_Lock_" + i, slot).gameObject.SetActive(false);
            return slot.gameObject;
        }).ToArray();
    }

    // What EquipOnPlayer loads: helmets that sit on the head, and the thrown weapons the aimers instantiate.
    static void ShopResources()
    {
        // The helmet loop starts at 1, so Helmet_1 to Helmet_35 are made kinematic, tagged
        // "helmet" and registered under Prefabs/Helmets/.
        for (int i = 1; i < 36; i++)
        {
            var helmet = Engine.Prefab("Helmet_" + i);
            helmet.AddComponent<Rigidbody2D>().isKinematic = true;
            helmet.AddComponent<HelmetController>();
            helmet.tag = "helmet";
            Resources.Register("Prefabs/Helmets/Helmet_" + i, helmet);
        }
        // The counts 14, 10 and 5 match the spear, shuriken and axe slot counts in
        // MenuShopAndStickman.
        foreach (var (path, n) in new[] { ("Spears/spear_", 14), ("Shurikens/shuriken_", 10), ("Axes/axe_", 5) })
            for (int i = 0; i < n; i++)
            {
                // The prefab name is the part after the slash plus the index, for example
                // "spear_3", while the registered path keeps the folder: "Prefabs/Spears/spear_3".
                var weapon = Engine.Prefab(path.Split('/')[1] + i);
                weapon.tag = "Arrow";
                weapon.AddComponent<Rigidbody2D>();
                weapon.AddComponent<SpriteRenderer>();
                // Only shurikens get ShurikenController, and it is handed the SpriteRenderer added
                // on the line before.
                if (path.StartsWith("Shurikens")) weapon.AddComponent<ShurikenController>().spr_rnd = weapon.GetComponent<SpriteRenderer>();
                Resources.Register("Prefabs/" + path + i, weapon);
            }
    }

    // The menu stickman (the _0 family): it aims and fires at a drag on the background and switches weapons with the
    // animations' events; its sprites and thrown weapons are EquipOnPlayer's.
    static PlayerWeaponController_0 MenuStickman(EquipOnPlayer equip)
    {
        var root = Build.Obj("Menu_Stickman");
        // The stickman's root is placed at (-8, -6).
        root.transform.position = new Vector3(-8f, -6f);
        // The body parts read from s below (body, head, right arm, bow, arrow) all come from this
        // Stickman call.
        var s = Stickman(root, 1f, "Untagged");
        var c = Blanks(root.AddComponent<PlayerWeaponController_0>());
        c.anim = root.AddComponent<Animator>();
        c.body = s.body.transform;
        c.head = s.head.transform;
        c.r_arm_part = s.R_arm_part.transform;
        c.R_arm_spr_rnd = s.R_arm_spr_rnd;
        c.bow = s.bow.gameObject;
        c.arrow = s.arrow;
        // The spear, shuriken and axe objects are children of the right arm, and each is made
        // kinematic and starts hidden.
        c.spear = Build.Obj("spear", s.R_arm);
        c.shuriken = Build.Obj("shuriken", s.R_arm);
        c.axe = Build.Obj("axe", s.R_arm);
        foreach (var w in new[] { c.spear, c.shuriken, c.axe })
        {
            w.AddComponent<Rigidbody2D>().isKinematic = true;
            w.SetActive(false);
        }
        c.weapon_1_slot_anim = Build.Ui("Weapon_1_Slot_Anim").AddComponent<Animator>();
        // Each of the seven switch triggers gets its own named event at 0.2 and AnyWeaponToBowEnd
        // at 0.4.
        foreach (var (trigger, first) in new[] { ("spear_to_bow", "SpearToBow"), ("shuriken_to_bow", "ShurikenToBow"), ("bow_to_spear", "BowToSpear"),
            ("bow_to_shuriken", "BowToShuriken"), ("spear_to_shuriken", "SpearToShuriken"), ("shuriken_to_spear", "ShurikenToSpear"), ("axe_to_shuriken", "AxeToShuriken") })
            c.anim.AddEvents(trigger, (0.2f, first), (0.4f, "AnyWeaponToBowEnd"));
        // The two throw animations raise their launch events at 0.2.
        c.anim.AddEvents("throw_spear", (0.2f, "LaunchSimpleSpear"));
        c.anim.AddEvents("throw_shuriken", (0.2f, "LaunchSimpleShuriken"));

        var bow = root.AddComponent<PlayerAimingBow_0>();
        bow.player_weapon_controller = c;
        Arms(bow, s);
        // The bow's only bullet is the menu_arrow prefab, which gets a Rigidbody2D.
        bow.bullets = new[] { Engine.Prefab("menu_arrow") };
        bow.bullets[0].AddComponent<Rigidbody2D>();
        var spear = Blanks(root.AddComponent<PlayerAimingSpear_0>());
        spear.player_weapon_controller = c;
        var shuriken = Blanks(root.AddComponent<PlayerAimingShuriken_0>());
        shuriken.player_weapon_controller = c;
        // The spear and shuriken aimers both take the stickman's arrow object as their trajectory
        // start.
        spear.trajectory_start_pos = shuriken.trajectory_start_pos = s.arrow;
        equip.player_aiming_spear_0 = spear;
        equip.player_aiming_shuriken_0 = shuriken;
        equip.player_head = s.head.transform;
        // The SpriteRenderers are added here on the stickman's parts and handed to EquipOnPlayer.
        // The sprite array sizes match the shop slot counts: 11 bows, 14 spears and blades, 10
        // shurikens and 5 axes.
        equip.player_bow_spr_rnd = s.bow.gameObject.AddComponent<SpriteRenderer>();
        equip.player_spear_spr_rnd = c.spear.AddComponent<SpriteRenderer>();
        equip.player_spears_blade_spr_rnd = Build.Obj("blade", c.spear.transform).AddComponent<SpriteRenderer>();
        equip.player_shuriken_spr_rnd = c.shuriken.AddComponent<SpriteRenderer>();
        equip.player_axe_spr_rnd = c.axe.AddComponent<SpriteRenderer>();
        equip.bows = Sprites(11);
        equip.spears = Sprites(14);
        equip.spears_blade = Sprites(14);
        equip.shuriken = Sprites(10);
        equip.axes = Sprites(5);

        AimingArc();
        // The returned controller is the one the shop's equip lambdas call to change the
        // stickman's weapon type.
        return c;
    }
}
