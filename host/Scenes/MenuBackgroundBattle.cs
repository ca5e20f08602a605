// "[3]MainScene": the background battle, two archers shooting at each other (ME_*), respawned
// by ME_Spawner; the winter pair (enemies 2 and 3) with helmet 35.
using UnityEngine;

public static partial class Scenes
{
    static partial void MenuBackgroundBattle(Transform canvas, GameObject main, GameObject shop)
    {
        // A wide trigger strip 24 units below the origin, 200 by 2 units, with ME_Destroyer on it.
        var zone = Solid("EnemyDestroyer", null, new Vector2(0f, -24f), new Vector2(200f, 2f));
        zone.GetComponent<Collider2D>().isTrigger = true;
        zone.AddComponent<ME_Destroyer>();
        // The spawner gets four archers: left and right of the regular pair, then left and right
        // of the winter pair.
        Build.Add<ME_Spawner>("ME_Spawner").enemies = new[]
        {
            MenuArcher("ME_archer_left", true), MenuArcher("ME_archer_right", false),
            MenuArcher("ME_winter_archer_left", true), MenuArcher("ME_winter_archer_right", false),
        };
    }

    static GameObject MenuArcher(string name, bool left)
    {
        var root = Engine.Prefab(name);
        // Left archers face +1 and right archers -1.
        var s = Stickman(root, left ? 1f : -1f, "Enemy");
        var hp = Blanks(root.AddComponent<ME_HP>());
        hp.hp = 2f;
        hp.body_rgd = s.body;
        var aim = Blanks(root.AddComponent<ME_Aiming>());
        Arms(aim, s);
        aim.is_left_enemy = left;
        // Each archer aims across the field at x = +18 or x = -18, and at y = -7.75.
        aim.target_x = left ? 18f : -18f;
        aim.target_y = -7.75f;
        hp.enemy_aiming = aim;
        s.body.gameObject.AddComponent<ME_Enemy_Destroyer>();

        var arrow = Engine.Prefab(name + "_arrow");
        var me = arrow.AddComponent<ME_Arrow>();
        me.isFollowTrajectory = true;
        me.bulletRigidbody = arrow.AddComponent<Rigidbody2D>();
        me.bulletRigidbody.mass = 3.9f;
        me.blade = Tip(arrow.transform, "Arrow");
        me.blade_spr_rnd = me.blade.gameObject.AddComponent<SpriteRenderer>();
        me.point = Build.Obj("point", arrow.transform).transform;
        // The arrow's point sits 1.4 units ahead of the arrow's origin.
        me.point.localPosition = new Vector3(1.4f, 0f);
        me.mini_explosion = Effect("mini_explosion");
        aim.bullet = arrow;

        foreach (var part in new[] { s.body, s.head })
        {
            var point = part.gameObject.AddComponent<ME_CriticalPoint>();
            point.hp = hp;
            // A head hit deals 2 damage with sound type 1 and a body hit deals 1 with sound type
            // 2, so a 2-hp archer falls to one head hit or two body hits.
            point.damage = part == s.head ? 2f : 1f;
            point.sound_type = part == s.head ? 1 : 2;
            point.blood_particle = Effect("blood");
        }
        return root;
    }
}
