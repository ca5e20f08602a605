// The timed duel on one screen ("Two_Player_On_A_One_Screen"), driven by fingers on each half of the screen.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Health bars read 4 at full and 2 after one body hit, and each head shot scores one point. Most
/// tests wait one second after launch before the first shot. Player two's shots are player one's
/// drags mirrored across the screen.
/// </summary>
public class OneScreenDuelTests : GameTest
{
    // Player one (left half) pulls back to the left; player two (right half) pulls back to the right, mirrored.
    private const string BodyShotOne = "drag 400 540 191 484", HeadShotOne = "drag 400 540 191 474", HeadShotTwo = "drag 1520 540 1729 474";

    /// <summary>
    /// Returns null when the object is absent, so an assertion on a missing label fails on its
    /// value rather than throwing.
    /// </summary>
    private static string Shown(string name) { var go = Find(name); return go == null ? null : go.GetComponent<Text>().text; }
    private static float Bar(string name) { return Find(name).GetComponent<Slider>().value; }

    [Fact]
    public void ABodyHitTakesHalfTheOpponentsHealth()
    {
        Launch("Two_Player_On_A_One_Screen");
        // The two seconds after the drag let the arrow land before the bars are read.
        Run("wait 1", BodyShotOne, "wait 2");
        // A body hit halves player two's bar from 4 to 2, leaves the shooter's bar at 4 and scores
        // nothing.
        Assert.Equal(2f, Bar("Slider_HP_Player_Two"));
        Assert.Equal(4f, Bar("Slider_HP_Player_One"));
        Assert.Equal("0", Shown("Score_Player_One"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AHeadShotKillsScoresForTheShooterAndTheVictimComesBackShielded()
    {
        Launch("Two_Player_On_A_One_Screen");
        Run("wait 1", HeadShotOne, "wait 2");
        Assert.Equal("1", Shown("Score_Player_One"));
        // The killed original is only flagged dead, and no clone exists yet two seconds after the
        // shot.
        Assert.True(Find("Player_Two").GetComponent<E_HP_K>().isDead);
        Assert.Null(Find("Player_Two(Clone)"));
        // The clone appears within 2.5 s more, shielded and at full health 4.
        Run("wait 2.5");
        var back = Find("Player_Two(Clone)");
        Assert.NotNull(back);
        Assert.True(back.GetComponentInChildren<Energy_Shield_K>().is_active);
        Assert.Equal(4f, Bar("Slider_HP_Player_Two"));
        // The respawned player shoots back: its arrow flies mirrored and kills player one.
        Run("wait 1.5", HeadShotTwo, "wait 2");
        // The clone's mirrored head shot scores for player two, so a respawned player is a working
        // shooter.
        Assert.Equal("1", Shown("Score_Player_Two"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WhenTheTimeRunsOutTheLeaderIsTheWinnerAndTheGameIsOver()
    {
        Launch("Two_Player_On_A_One_Screen");
        // At 1 + 57 = 58 s the clock reads 00:01, and at 59.5 s it reads 00:00, so the match runs
        // roughly a minute. The game-over canvas only comes later.
        Run("wait 1", HeadShotOne, "wait 57");
        Assert.Equal("00:01", Shown("Time"));
        Assert.Null(Find("GameOverCanvas"));
        Run("wait 1.5");
        Assert.Equal("00:00", Shown("Time"));
        // (The "WINNER!" text goes to the canvas FloatingTextController found at the start.)
        Assert.True(Find("Win_Player_One").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(Find("Win_Player_Two").GetComponent<ParticleSystem>().isPlaying);
        // Two seconds after the end, the game-over canvas replaces the play canvas and offers a
        // restart.
        Run("wait 2");
        Assert.NotNull(Find("GameOverCanvas"));
        Assert.Null(Find("Canvas"));
        Assert.NotNull(Find("Restart"));
    }

    [Fact]
    public void ShootingTheFlyingBonusBoxGivesTheShooterArrowsOrAShield()
    {
        Launch("Two_Player_On_A_One_Screen");
        // Polls in one-second steps, for at most 50 steps, until the bonus box exists.
        for (int i = 0; i < 50 && Find("Bonus") == null; i++) Run("wait 1");
        // The steep shot's blade crosses the box's height 1 s after the finger goes down, at x = -11.2.
        var box = Find("Bonus").transform;
        // Each pass keeps the previous x and waits 0.05 s. It then predicts the box's x one second
        // ahead as x_now + (x_now − x_prev) × 20. The loop stops when that prediction is within
        // 0.3 of -11.2. Example: the box is at -13 and moves 0.09 per step, so -13 + 1.8 = -11.2
        // and the loop stops. On the first pass the delta is 0, so the prediction is the current
        // position.
        for (float x = box.position.x; Mathf.Abs(box.position.x + (box.position.x - x) * 20f - -11.2f) > 0.3f; )
        {
            x = box.position.x;
            Run("wait 0.05");
        }
        Run("drag 400 540 309 344", "wait 1");
        Assert.Null(Find("Bonus"));
        var player = Find("Player_One");
        var shields = player.GetComponent<Shield_Translator_K>();
        var slot = Weapons_Slots_K_One_Player.Instance;
        // Arrows count as the gift when the slot shows with "10" arrows and a weapon other than id
        // 0 is selected. Any one of the three shields counts as the other gift. XOR demands
        // exactly one kind.
        bool arrows = slot.ArrowSLot.activeSelf && slot.countArrow.text == "10" && Current_Weapon_Player_One_K.instance.current_weapon_id > 0;
        bool shield = shields.Energy_Shield.GetComponent<Energy_Shield_K>().is_active || shields.FLying_Shield.activeSelf
            || shields.Bow_Shield.GetComponent<Bow_Shield_K>().is_active;
        Assert.True(arrows ^ shield);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EveryTenPointsTogetherBringANewObstacle()
    {
        Launch("Two_Player_On_A_One_Screen");
        Run("wait 1");
        // Each round both players kill each other, and 6 s covers the respawns. Five rounds give 5
        // + 5 = 10 points, which must have spawned an obstacle.
        for (int round = 0; round < 5; round++) Run(HeadShotOne, HeadShotTwo, "wait 6");
        Assert.Equal("5", Shown("Score_Player_One"));
        Assert.Equal("5", Shown("Score_Player_Two"));
        var obstacle = Find("Spawn_Obstacle").GetComponent<Spawn_Obstacle_K>().LastObstacle;
        Assert.NotNull(obstacle);
        Assert.StartsWith("Obstacle_", obstacle.name);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Every live arrow in the scene, used to count arrows by owner or by damage type.
    /// </summary>
    private static Arrrow_Controller_K[] Arrows() { return Object.FindObjectsOfType<Arrrow_Controller_K>(); }

    /// <summary>
    /// Leaves player one holding weapon id with count arrows one second into a duel.
    /// </summary>
    private void SpecialArrows(int id, int count)
    {
        Launch("Two_Player_On_A_One_Screen");
        Run("wait 1");
        Player_Aiming_K.Instance.countArrow = count;
        Current_Weapon_Player_One_K.instance.ChangeCurrentWeapon(id);
    }

    [Fact]
    public void AFrostArrowFreezesTheOpponentWhoCannotShootUntilItThaws()
    {
        SpecialArrows(2, 10);
        // The freezing arrow still does a body hit's damage. Player two's shot 1.5 s later
        // produces no arrow, and the same shot one second after that produces exactly one.
        Run(BodyShotOne, "wait 1.5", HeadShotTwo, "wait 0.1");
        Assert.Equal(2f, Bar("Slider_HP_Player_Two"));
        Assert.DoesNotContain(Arrows(), a => a.PlayerName() == "Two");
        Run("wait 1", HeadShotTwo, "wait 0.1");
        Assert.Single(Arrows(), a => a.PlayerName() == "Two");
    }

    [Fact]
    public void WhenTheSpecialArrowsRunOutThePlainArrowComesBack()
    {
        SpecialArrows(1, 2);
        Run(BodyShotOne, "wait 0.1");
        // Each special shot lowers the shown count by one.
        Assert.Equal("1", Shown("Count_One"));
        Run(BodyShotOne, "wait 0.1");
        // When the second of two arrows is used, the slot disappears and the weapon falls back to
        // id 0.
        Assert.Null(Find("Arrows_One"));
        Assert.Equal(0, Current_Weapon_Player_One_K.instance.current_weapon_id);
        Run(BodyShotOne, "wait 0.1");
        // All three arrows are still in the scene: two of type 1, then the plain one of type 0.
        Assert.Equal(new[] { 1, 1, 0 }, Arrows().Select(a => a.damage_type).OrderByDescending(t => t));
    }

    [Fact]
    public void AnExplosiveArrowKillsAtFullHealth()
    {
        SpecialArrows(4, 10);
        Run(BodyShotOne, "wait 2");
        Assert.Equal("1", Shown("Score_Player_One"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnEnergyShieldStopsOnlyTheOpponentsArrows()
    {
        Launch("Two_Player_On_A_One_Screen");
        Run("wait 1");
        // Player one's shield is up for 5 s. Player two's head shot leaves player one at 4 and
        // leaves no arrow behind. Player one's own shot still passes and scores.
        Find("Player_One").GetComponent<Shield_Translator_K>().Energy_Shield.GetComponent<Energy_Shield_K>().Activate(5);
        Run(HeadShotTwo, "wait 2");
        Assert.Equal(4f, Bar("Slider_HP_Player_One"));
        Assert.Empty(Arrows());
        Run(HeadShotOne, "wait 2");
        Assert.Equal("1", Shown("Score_Player_One"));
    }

    [Fact]
    public void AShieldGiftReachesThePlayerBeforeTheBoxHasEverFlown()
    {
        Launch("Two_Player_On_A_One_Screen");
        Run("wait 1");
        // Called straight after launch, before any box has flown, so the gift cannot depend on a
        // box having been shot.
        Bonus_K.Instance.DropShield("Two");
        var shields = Find("Player_Two").GetComponent<Shield_Translator_K>();
        Assert.True(shields.Energy_Shield.GetComponent<Energy_Shield_K>().is_active || shields.FLying_Shield.activeSelf
            || shields.Bow_Shield.GetComponent<Bow_Shield_K>().is_active);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void APlayerRespawnedAfterItsBodyIsGoneIsTheOneTheSpawnerHeals()
    {
        Launch("Two_Player_On_A_One_Screen");
        Run("wait 1");
        // With a 5 s respawn, 7 s after the kill the spawner's reference must be the clone's
        // health component, not the dead original's.
        Player_Spawner_K.Instance.timeSpawn = 5f;
        Run(HeadShotOne, "wait 7");
        Assert.Same(Find("Player_Two(Clone)").GetComponent<E_HP_K>(), Player_Spawner_K.Instance.TwoPlayer);
    }

    // After each player's shot his bowstring and drawing hand are back at rest, the hand shown.
    [Fact]
    public void TheBowstringAndTheDrawingArmComeBackAfterAShot()
    {
        Launch("Two_Player_On_A_One_Screen");
        // Both shots go in one run with no wait between them, and 0.1 s later both arms must be at
        // rest.
        Run("wait 1", BodyShotOne, "drag 1520 540 1729 484", "wait 0.1");
        var one = Player_Aiming_K.Instance;
        var two = Player_Two_Aiming_K.Instance;
        AtRest(one.bowstring, one.R_arm, one.R_arm_part, one.bow_point, one.R_arm_spr_rnd);
        AtRest(two.bowstring, two.R_arm, two.R_arm_part, two.bow_point, two.R_arm_spr_rnd);
    }

    private static void AtRest(LineRenderer bowstring, Transform arm, Transform hand, Transform bow_point, SpriteRenderer shown)
    {
        // The bowstring's middle point is back at x = -0.4, to three decimals.
        Assert.Equal(-0.4f, bowstring.GetPosition(1).x, 3);
        HandAtRest(arm, hand, bow_point, shown);
    }

    [Fact]
    public void AnEnergyShieldBrokenAndGivenAgainLastsItsFullTime()
    {
        Launch("Two_Player_On_A_One_Screen");
        Run("wait 1");
        var shield = Find("Player_One").GetComponent<Shield_Translator_K>().Energy_Shield.GetComponent<Energy_Shield_K>();
        // A shield bonus, broken by three quick arrows of the opponent, then a second shield bonus.
        shield.Activate(5);
        // Three of player two's shots, each followed by 0.3 s, break the shield.
        for (int i = 0; i < 3; i++) Run(HeadShotTwo + " 0.2", "wait 0.3");
        Run("wait 1.4");
        Assert.False(shield.is_active);
        shield.Activate(5);
        // The first shield's 5 s run out; the second's are not up.
        Run("wait 3");
        Assert.True(shield.is_active);
        // No arrow got through either shield, so health stays at 4.
        Assert.Equal(4f, Bar("Slider_HP_Player_One"));
    }
}
