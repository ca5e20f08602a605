// The single-player arsenal, enemy kinds, bonuses and skills in "level1".
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelArsenalTests : GameTest
{
    // From the menu's Play button, with these PlayerPrefs saved (the tutorial done, the hand hint seen).
    void Level(params (string key, int value)[] prefs)
    {
        // The caller's prefs are set first, so "tutorial_is_completed" and "Hand" always end at 1
        // even if passed. Saving before Launch lets the game read them at start.
        foreach (var (k, v) in prefs.Concat(new[] { ("tutorial_is_completed", 1), ("Hand", 1) })) PlayerPrefs.SetInt(k, v);
        PlayerPrefs.Save();
        Launch();
        // Seeding after the launch fixes the random sequence the level draws from here on, so
        // spawns repeat from run to run.
        Random.InitState(8);
        // 3.2 s gets through the loading scene to the menu, and 1 s lets level1 start.
        Run("wait 3.2", "tap Button_Play", "wait 1");
    }

    static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }
    static T One<T>() where T : Object { return Object.FindObjectOfType<T>(); }
    static EnemySpawner Spawner { get { return One<EnemySpawner>(); } }

    // No enemy on the field (the first archer taken away, no next one coming), so that nothing shoots the player.
    static void Quiet()
    {
        // DestroyImmediate removes the enemies at once, so the Find calls that follow in the same
        // test no longer see them. Destroy would leave them until the frame ends.
        foreach (var e in All<E_hp>()) Object.DestroyImmediate(e.gameObject);
        Spawner.CancelInvoke();
    }

    // An enemy of the spawner's kind at x on the ground (the head is at y -5.55), in place of the first archer.
    static GameObject Enemy(GameObject prefab, float x = 5f)
    {
        Quiet();
        // At y −9.75 the feet are on the ground, so shots at −7.75 hit the body and shots at −5.55
        // hit the head.
        return Object.Instantiate(prefab, new Vector3(x, -9.75f), Quaternion.identity);
    }

    // The player's arrow of this id flying right from x at height y.
    static ArrowControllerD Shot(int id, float x, float y, float vy = 0f)
    {
        // In these tests, id 0 is the plain arrow, 1 the fire arrow, 2 the frost arrow, 3 the
        // poison arrow and 4 the explosive arrow.
        var bullets = SingleGameController_1.instance.player.GetComponent<PlayerAimingBow>().bullets;
        var arrow = Object.Instantiate(bullets[id], new Vector3(x, y), Quaternion.identity);
        // 30 units a second to the right, flat unless vy is given.
        arrow.GetComponent<Rigidbody2D>().velocity = new Vector2(30f, vy);
        return arrow.GetComponent<ArrowControllerD>();
    }

    static PlayerHPD PlayerHp { get { return SingleGameController_1.instance.player.GetComponent<PlayerHPD>(); } }

    [Fact]
    public void SpearIsThrownFromTheSecondSlot()
    {
        Level(("player_second_weapon", 1));
        Quiet();
        // "tap slot 0" switches to the second weapon, 1 s lets the switch finish, and the drag
        // throws it.
        Run("wait 1", "tap slot 0", "wait 1", "drag 300 400 100 300", "wait 0.5");
        Assert.Empty(Engine.Errors);
        // The "Arrow" tag marks the player's projectiles, and "e_arrow" marks the enemies'.
        Assert.Contains(All<ArrowControllerD>(), a => a.isSpear && a.CompareTag("Arrow"));
        // A second tap on slot 0 switches back to the bow.
        Run("tap slot 0", "wait 1");
        Assert.Equal(PlayerWeaponController.weapons_type.bow, One<PlayerWeaponController>().current_weapon_type);
    }

    [Fact]
    public void ShurikenFlies()
    {
        Level(("player_second_weapon", 2));
        Run("wait 1", "tap slot 0", "wait 1", "drag 300 400 100 300", "wait 0.3");
        Assert.Empty(Engine.Errors);
        // 0.3 s after the throw, an x speed above 10 shows it is still flying rather than dropped
        // or stuck.
        Assert.True(One<ShurikenController>().GetComponent<Rigidbody2D>().velocity.x > 10f);
    }

    [Fact]
    public void AxeSpinsForItsFlightTime()
    {
        Level(("player_second_weapon", 3));
        Run("wait 1", "tap slot 0", "wait 1", "drag 300 400 100 300", "wait 0.3");
        Assert.Empty(Engine.Errors);
        var axe = One<AxeController>().GetComponent<Rigidbody2D>();
        // Any predicted flight spins it faster than the fixed torque of -200 that a throw of unknown flight gets.
        var unpredicted = new GameObject().AddComponent<Rigidbody2D>();
        // Copying the mass means the same −200 torque would give the axe this reference spin. The
        // axe's spin must be more negative, that is, faster clockwise.
        unpredicted.mass = axe.mass;
        unpredicted.AddTorque(-200f);
        Assert.True(axe.velocity.x > 10f && axe.angularVelocity < unpredicted.angularVelocity);
    }

    [Fact]
    public void SpecialArrowsAreSpentAndSavedOnExit()
    {
        // Slot 1 holds weapon 1 with 5 arrows.
        Level(("weapon_slots_1", 1), ("weapon_count_1", 5));
        Run("wait 1", "tap slot 1", "drag 300 400 100 300", "wait 0.2");
        Assert.Contains(All<ArrowControllerD>(), a => a.damage_type == 1);
        // One shot takes the count from 5 to 4, both on the slot label and, after leaving by Pause
        // and Exit, in PlayerPrefs.
        Assert.Equal("4", Find("slot 1").GetComponentInChildren<Text>().text);
        Run("tap Pause", "tap Exit", "wait 1");
        Assert.Equal(4, PlayerPrefs.GetInt("weapon_count_1"));
    }

    [Fact]
    public void LastSpecialArrowFallsBackToPlainArrows()
    {
        // Slot 2 holds weapon 4 with a single arrow, so one shot empties it.
        Level(("weapon_slots_2", 4), ("weapon_count_4", 1));
        Run("wait 1", "tap slot 2", "drag 300 400 100 300", "wait 0.2");
        Assert.Equal(0, CurrentWeapon.instance.current_weapon_id);
    }

    [Fact]
    public void HelmetTakesTheFirstHeadHit()
    {
        Level();
        var enemy = Enemy(Spawner.archer_with_helmet);
        var helmet = enemy.GetComponentInChildren<HelmetController>();
        Shot(0, 0f, -5.55f);
        Run("wait 0.5");
        // The first head hit knocks the helmet off, so it loses its parent, and leaves the
        // archer's hp at 2.
        Assert.Null(helmet.transform.parent);
        Assert.Equal(2f, enemy.GetComponent<E_hp>().hp);
        // The bare head then dies to one hit.
        Shot(0, 0f, -5.55f);
        Run("wait 0.5");
        Assert.True(enemy.GetComponent<E_hp>().isDead);
    }

    [Fact]
    public void WoodenShieldStopsArrowsUntilItBreaks()
    {
        Level();
        // At x 10, the shot from x 3 reaches the shield before the swordsman reaches the player.
        var enemy = Enemy(Spawner.swordsman_with_shield, 10f);
        var move = enemy.GetComponent<SwordsmanMove>();
        Shot(0, 3f, -7.75f);
        Run("wait 0.3");
        // The first arrow costs the shield one hp, down to 1, and the enemy none.
        Assert.Equal(2f, enemy.GetComponent<E_hp>().hp);
        Assert.Equal(1f, enemy.GetComponentInChildren<Shield>().hp);
        Shot(0, 3f, -7.75f);
        Run("wait 0.6");
        // The second arrow breaks the shield, and the swordsman goes on without it, still at hp 2.
        Assert.False(move.with_shield);
        Assert.Equal(2f, enemy.GetComponent<E_hp>().hp);
    }

    [Fact]
    public void FrozenArcherDoesNotShoot()
    {
        Level();
        var enemy = Enemy(Spawner.archer);
        // Frost arrow at body height.
        Shot(2, 0f, -7.75f);
        Run("wait 0.3");
        Assert.Equal(E_hp.states.frozen, enemy.GetComponent<E_hp>().current_state);
        // Arrows the archer loosed before the freeze are removed, so any enemy arrow found later
        // was shot while frozen.
        foreach (var a in All<ArrowControllerD>().Where(a => a.CompareTag("e_arrow"))) Object.Destroy(a.gameObject);
        Run("wait 1.8");
        Assert.Empty(Engine.Errors);
        // Arrows with isStack set are stuck ones, not new shots, so they are allowed.
        Assert.DoesNotContain(All<ArrowControllerD>(), a => a.CompareTag("e_arrow") && !a.isStack);
    }

    [Fact]
    public void PoisonTicksUntilTheEnemyDies()
    {
        Level();
        var hp = Enemy(Spawner.archer).GetComponent<E_hp>();
        Shot(3, 0f, -7.75f);
        Run("wait 0.3");
        // Read after the poison arrow has hit, so the later drop is the poison alone.
        float first = hp.hp;
        Run("wait 0.5");
        // Half a second later the archer is at least 0.3 hp lower but still alive, above 0.01.
        Assert.InRange(hp.hp, 0.01f, first - 0.3f);
        Run("wait 3");
        // Three more seconds of ticks finish it.
        Assert.True(hp.isDead);
    }

    [Fact]
    public void BonusBoxGivesArrows()
    {
        // Slot 1 holds weapon 6 with 3 arrows.
        Level(("weapon_slots_1", 6), ("weapon_count_6", 3));
        // A shot from x −2 at height 12 flies above the field into the bonus box.
        Shot(0, -2f, 12f);
        Run("wait 0.3");
        // 3 + 20 = 23, so the box gives 20 arrows of the slot's kind.
        Assert.Equal(23, PlayerInventory.weapon_counts[6]);
        Assert.Equal("23", Find("slot 1").GetComponentInChildren<Text>().text);
    }

    // An enemy arrow flying left at the player's chest.
    static ArrowControllerD EnemyShot()
    {
        // Turned 180° so the arrow points the way it flies, from x −10 toward the player.
        var arrow = Object.Instantiate(Spawner.archer.GetComponent<EnemyAimingD>().bullet, new Vector3(-10f, -7.25f), Quaternion.Euler(0, 0, 180));
        arrow.GetComponent<Rigidbody2D>().velocity = new Vector2(-30f, 0f);
        return arrow.GetComponent<ArrowControllerD>();
    }

    [Fact]
    public void EnergyShieldStopsEnemyArrows()
    {
        Level(("current_protective_skill", 0));
        Quiet();
        // Shield1 raises the energy dome, and 0.4 s lets it come up before the arrow arrives.
        Run("tap Shield1", "wait 0.4");
        var arrow = EnemyShot();
        Run("wait 0.5");
        // == null is true for a destroyed Unity object, so this checks that the dome destroyed the
        // arrow.
        Assert.True(arrow == null);
        // 4 is the player's untouched hp.
        Assert.Equal(4f, PlayerHp.hp);
        // The dome goes from 3 hp to 2 for the one arrow.
        Assert.Equal(2, One<EnergyShield>().current_hp);
    }

    [Fact]
    public void BowShieldStopsEnemyArrows()
    {
        Level(("current_protective_skill", 1));
        Quiet();
        // With skill 1, only the Shield2 button is shown.
        Assert.Null(Find("Shield1"));
        Run("tap Shield2", "wait 0.4");
        EnemyShot();
        Run("wait 0.5");
        Assert.Equal(4f, PlayerHp.hp);
    }

    [Fact]
    public void FlyingShieldReversesOnTap()
    {
        Level(("current_protective_skill", 2));
        var shield = One<FlyingShield>();
        // The shield starts spinning one way; a tap reverses the spin and deactivates it, and
        // after 2 s it is active again.
        Assert.True(shield.rotation_speed > 0f);
        Run("tap Shield3", "wait 0.1");
        Assert.True(shield.rotation_speed < 0f);
        Assert.False(shield.is_active);
        Run("wait 2");
        Assert.True(shield.is_active);
    }

    [Fact]
    public void AppleHealsTheHurtPlayer()
    {
        Level();
        // Hurt the player so that the heal can be seen.
        PlayerHp.hp = 1f;
        var enemy = Enemy(Spawner.archer_with_apple);
        var apple = enemy.GetComponent<E_dead>().apple;
        // The shot is aimed at the apple's own height, so it hits the apple and not the archer.
        Shot(0, 0f, apple.position.y);
        Run("wait 0.4");
        // The apple heals to max_hp, not by a fixed amount.
        Assert.Equal(PlayerHp.max_hp, PlayerHp.hp);
        Assert.Equal(1, Player_statistics.apples_count);
    }

    [Fact]
    public void MageFireballHurtsThePlayer()
    {
        Level();
        Enemy(Spawner.mage);
        // Four seconds is long enough for the mage to cast; four more let the fireball land.
        Run("wait 4");
        Assert.Contains(All<FireballController>(), f => true);
        Run("wait 4");
        // Accepts death too, since the fireball may kill the player.
        Assert.True(PlayerHp.hp < 4f || PlayerHp.isDead);
    }

    [Fact]
    public void ArrowShootsDownAFireball()
    {
        Level();
        Quiet();
        // The fireball sits at x 5 on the arrow's line (y −5), so the two meet in flight and both
        // are destroyed.
        var fireball = Object.Instantiate(Spawner.mage.GetComponent<E_mageAttack>().fireball, new Vector3(5f, -5f), Quaternion.identity);
        var arrow = Shot(0, 0f, -5f);
        Run("wait 0.4");
        Assert.True(fireball == null && arrow == null);
    }

    [Fact]
    public void SpearmanThrowsSpearsAtThePlayer()
    {
        Level();
        Enemy(Spawner.spearman);
        // Enough time for the spearman to make a throw.
        Run("wait 3.2");
        Assert.Contains(All<ArrowControllerD>(), a => a.isSpear && a.CompareTag("e_arrow"));
    }

    [Fact]
    public void SwordsmanRunsToThePlayerAndKillsHim()
    {
        Level();
        // At x 0 the swordsman is close enough to reach the player within the 5 s wait.
        Enemy(Spawner.swordsman, 0f);
        Run("wait 5");
        Assert.True(PlayerHp.isDead);
    }

    [Fact]
    public void TheAxeInTheDeadPlayersHandDrops()
    {
        Level(("player_second_weapon", 3));
        // The axe is drawn but not thrown, so it is still in the hand when the player dies.
        Run("wait 1", "tap slot 0", "wait 1");
        var axe = One<PlayerWeaponController>().axe;
        Enemy(Spawner.swordsman, 0f);
        Run("wait 5");
        Assert.True(PlayerHp.isDead);
        Assert.Empty(Engine.Errors);
        // On death the axe leaves the hand, with no parent, and becomes a dynamic body that falls.
        Assert.Null(axe.transform.parent);
        Assert.False(axe.GetComponent<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void FrozenSwordsmanStopsUntilTheThaw()
    {
        Level();
        var enemy = Enemy(Spawner.swordsman, 10f);
        // The frost arrow from x 2 meets the swordsman while he walks in from x 10.
        Shot(2, 2f, -7.75f);
        Run("wait 0.5");
        float x = enemy.transform.position.x;
        Run("wait 1");
        // Exact equality: while frozen, the swordsman does not move at all.
        Assert.Equal(x, enemy.transform.position.x);
        Run("wait 1.5");
        // After the thaw he walks on toward the player, to a lower x.
        Assert.True(enemy.transform.position.x < x);
    }

    [Fact]
    public void RewardedVideoContinuesWithANewArmedPlayerThenDoubleCoins()
    {
        Level(("current_protective_skill", 1));
        // Ten points make the Continue offer available when the player dies.
        ScoreController.instance.AddPoint(10);
        var old = SingleGameController_1.instance.player;
        Enemy(Spawner.swordsman, 0f);
        // Five seconds for the swordsman to kill the player; Continue then brings in a new player
        // object.
        Run("wait 5", "tap Continue", "wait 1");
        var player = SingleGameController_1.instance.player;
        Assert.NotEqual(old, player);
        Assert.False(SingleGameController_1.instance.isPlayerDead);
        // Continuing kills every enemy left on the field.
        Assert.DoesNotContain(All<E_hp>(), e => !e.isDead);
        // The skills must point at the new player's bow shield, not the old one's; the Shield2 tap
        // below proves the new shield works.
        Assert.Equal(player.GetComponent<PlayerParts>().bow_shield, One<PlayerSkills>().bow_shield);
        Run("tap Shield2", "wait 0.4");
        Assert.True(player.GetComponent<PlayerParts>().bow_shield.is_active);

        GameInventoryPanel.instance.AddCoins(20);
        Enemy(Spawner.swordsman, 0f);
        // After the second death, 6 s lets the continue offer run out and the game-over screen
        // appear.
        Run("wait 6");
        int money = PlayerInventory.money_count, coins = GameInventoryPanel.coinsCollected;
        Run("tap DoubleReward", "tap OK", "wait 1.5");
        // DoubleReward adds the collected coins a second time, for example 20 more on top of the
        // money the player had.
        Assert.Equal(money + coins, PlayerInventory.money_count);
        // The label shows the doubled total, for example 40 for 20 coins.
        Assert.Equal((2 * coins).ToString(), Text("DoubleCoins"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void IceMageFireballFreezesThePlayer()
    {
        Level();
        Enemy(Spawner.ice_mage);
        var controller = SingleGameController_1.instance.player.GetComponent<PlayerWeaponController>();
        // Polls in tenths, for up to 8 s, until the player is frozen or dead.
        for (int i = 0; i < 80 && !controller.is_frozen && !PlayerHp.isDead; i++) Run("wait 0.1");
        Assert.True(controller.is_frozen || PlayerHp.isDead);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ExplosiveArrowBlowsUpTheEnemy()
    {
        Level();
        var enemy = Enemy(Spawner.archer_with_helmet);
        // Explosive arrow at body height: one hit kills even the helmeted archer.
        Shot(4, 0f, -7.75f);
        Run("wait 0.4");
        Assert.True(enemy.GetComponent<E_hp>().isDead);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HeldPowerSpearFliesInstead()
    {
        Level(("player_second_weapon", 1), ("current_spear_id", 10));
        Quiet();
        // The drag's fifth argument is what this test needs for the power spear to fly.
        Run("wait 1", "tap slot 0", "wait 1", "drag 300 400 100 300 2", "wait 0.5");
        // Instantiate names clones after their prefab, so a prefix match finds the p_spear_10
        // spear.
        Assert.Contains(All<ArrowControllerD>(), a => a.name.StartsWith("p_spear_10"));
    }

    [Fact]
    public void AxeHiddenByAFreezeComesBackAtTheThaw()
    {
        Level(("player_second_weapon", 3));
        Quiet();
        var controller = SingleGameController_1.instance.player.GetComponent<PlayerWeaponController>();
        // 0.25 s after the throw the axe is still in flight when Freeze is called.
        Run("wait 1", "tap slot 0", "wait 1", "drag 300 400 100 300", "wait 0.25");
        controller.Freeze();
        Run("wait 0.5");
        Assert.False(controller.axe.activeSelf);
        controller.UnFreeze();
        // UnFreeze shows the axe again immediately, with no wait.
        Assert.True(controller.axe.activeSelf);
    }

    [Fact]
    public void ReflectingDomeSendsTheArrowBack()
    {
        Level(("current_protective_skill", 3));
        Quiet();
        // With skill 3, Shield1 raises the reflecting dome.
        Run("tap Shield1", "wait 0.4");
        var arrow = EnemyShot();
        Run("wait 0.3");
        // A positive x speed means the arrow now flies away from the player.
        Assert.True(arrow.GetComponent<Rigidbody2D>().velocity.x > 0f);
        Assert.Equal(4f, PlayerHp.hp);
    }

    [Fact]
    public void FireArrowThawsAFrozenArcher()
    {
        Level();
        var enemy = Enemy(Spawner.archer);
        var hp = enemy.GetComponent<E_hp>();
        hp.hp = 10f; // lives through both hits and the burn
        // Frost arrow first.
        Shot(2, 0f, -7.75f);
        Run("wait 0.3");
        Assert.Equal(E_hp.states.frozen, hp.current_state);
        // Then the fire arrow.
        Shot(1, 0f, -7.75f);
        Run("wait 0.3");
        // The fire melts the ice: the archer burns, looks as before and aims again.
        Assert.Equal(E_hp.states.on_fire, hp.current_state);
        Assert.False(enemy.GetComponent<EnemyAimingD>().is_frozen);
        // The body sprite is back to the first of Effects' body_sprites.
        Assert.Equal(Effects.instance.body_sprites[0], hp.body_sprites[0].sprite);
        // Old enemy arrows are removed, so any arrow seen after 3 s proves the archer shot again.
        foreach (var a in All<ArrowControllerD>().Where(a => a.CompareTag("e_arrow"))) Object.Destroy(a.gameObject);
        Run("wait 3");
        Assert.False(hp.isDead);
        Assert.Contains(All<ArrowControllerD>(), a => a.CompareTag("e_arrow"));
    }

    /// <summary>
    /// The animator triggers of the swordsman's attacks, with and without a shield.
    /// </summary>
    static readonly string[] SwordAttacks = { "attack_1", "attack_2", "attack_with_shield_1", "attack_with_shield_2" };

    // A swordsman on its way to the player from x; its blade cuts nothing, so the player lives through its attacks.
    static Animator Swordsman(GameObject prefab, float x)
    {
        var enemy = Enemy(prefab, x);
        Object.DestroyImmediate(enemy.GetComponentInChildren<SwordController>());
        var anim = enemy.GetComponent<E_hp>().anim;
        // Waits in tenths, for up to 10 s, until the swordsman has reached the player and set an
        // attack trigger.
        for (int i = 0; i < 100 && !SwordAttacks.Any(anim.GetBool); i++) Host.Command("wait 0.1");
        Assert.Contains(SwordAttacks, anim.GetBool);
        return anim;
    }

    // The tenths of a second, in these seconds, in which the swordsman's animator got an attack trigger.
    static int Attacks(Animator anim, float seconds)
    {
        int n = 0;
        for (int i = 0; i < seconds * 10; i++)
        {
            // The triggers are reset before each tenth, so each tick counts only triggers set
            // during that tick, and 3 s gives 30 ticks.
            foreach (var a in SwordAttacks) anim.ResetTrigger(a);
            Host.Command("wait 0.1");
            if (SwordAttacks.Any(anim.GetBool)) n++;
        }
        return n;
    }

    [Fact]
    public void FrozenSwordsmanStopsAttackingUntilTheThaw()
    {
        Level();
        var anim = Swordsman(Spawner.swordsman, 0f);
        var hp = anim.GetComponent<E_hp>();
        // The shot starts 1.5 left of the body, so it hits almost at once.
        Shot(2, hp.body_trs.position.x - 1.5f, -7.75f);
        Run("wait 0.1");
        Assert.Equal(E_hp.states.frozen, hp.current_state);
        // Frozen for 2 s: no attack, then one a second again.
        Assert.Equal(0, Attacks(anim, 1.7f));
        // 1.7 + 0.3 s brings the freeze to its 2 s end.
        Run("wait 0.3");
        Assert.Equal(E_hp.states.normal, hp.current_state);
        // Once a second gives about 3 attacks in 3 s; the range allows for timing slack.
        Assert.InRange(Attacks(anim, 3f), 2, 4);
    }

    [Fact]
    public void SwordsmanWhoseShieldBreaksMidAttackAttacksOnceASecond()
    {
        Level();
        var anim = Swordsman(Spawner.swordsman_with_shield, 0f);
        // Two damage breaks the shield while an attack is under way.
        anim.GetComponentInChildren<Shield>().TakeHit(0, 2f);
        // 4 s at one attack a second is about 4 attacks, give or take one.
        Assert.InRange(Attacks(anim, 4f), 3, 5);
    }

    [Fact]
    public void EnergyShieldBrokenByArrowsReloadsForItsFullTime()
    {
        Level(("current_protective_skill", 0));
        Quiet();
        var shield = One<EnergyShield>();
        // Three arrows break the dome (3 hp) long before its 5 s are up; it reloads for 6 s from the break.
        Run("tap Shield1", "wait 0.4");
        for (int i = 0; i < 3; i++) { EnemyShot(); Run("wait 0.5"); }
        Assert.False(shield.is_active);
        // 6.3 s covers the 6 s reload, counted from the break, which came during the last 0.5 s
        // wait.
        Run("wait 6.3", "tap Shield1", "wait 0.4");
        Assert.True(shield.is_active);
        for (int i = 0; i < 3; i++) { EnemyShot(); Run("wait 0.5"); }
        Assert.False(shield.is_active);
        // About 1.5 s after the second break the button is still reloading.
        Run("wait 1.4", "tap Shield1");
        Assert.False(shield.is_active);
        // No arrow got through either dome.
        Assert.Equal(4f, PlayerHp.hp);
    }
}
