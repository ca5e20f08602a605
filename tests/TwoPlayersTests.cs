// "TwoPlayers": both archers drag on their own half of the screen (player 1 on the left pulls leftwards, player 2 on
// the right pulls rightwards); a full pull 10 degrees down hits the other archer's body.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TwoPlayersTests : GameTest
{
    /// <summary>
    /// Each drag moves 295 pixels sideways and 52 down from its start, about 300 long at
    /// atan(52/295) ≈ 10 degrees, and the two are mirrored about x = 960.
    /// </summary>
    const string P1Shot = "drag 600 500 305 448", P2Shot = "drag 1320 500 1615 448";

    // The round as the menu's button opens it, with a saved inventory: arrow id 2 (5 left) in slot 1, the tutorial done.
    void StartRound(int second_weapon = 0, int spear = 0)
    {
        Launch();
        PlayerPrefs.SetInt("tutorial_is_completed", 1);
        PlayerPrefs.SetInt("weapon_slots_1", 2);
        PlayerPrefs.SetInt("weapon_count_2", 5);
        PlayerPrefs.SetInt("player_second_weapon", second_weapon);
        PlayerPrefs.SetInt("current_spear_id", spear);
        // The prefs are written after Launch but before the button is tapped, so the round reads
        // them; 3.1 seconds lets loading reach the menu.
        Run("wait 3.1", "tap Button_TwoPlayers", "wait 0.5");
        Assert.Equal("TwoPlayers", Scene);
    }

    static float Hp(int n) { return Find("Player_" + n).GetComponent<PlayerHPD>().hp; }

    [Fact]
    public void BothArchersGetTheirSlotsAndSecondWeapon()
    {
        StartRound(1);
        foreach (var p in new[] { "P1", "P2" })
        {
            Assert.NotNull(Find(p + "_Slot0"));
            // Slot 1 shows 5 from weapon_count_2 because weapon_slots_1 holds arrow id 2; slot 2
            // was never set, so no object is expected.
            Assert.Equal("5", Text(p + "_Count1"));
            Assert.Null(Find(p + "_Slot2"));
            Assert.NotNull(Find(p + "_SecondWeapon"));
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EachDragShootsAtTheOtherAndAHitLowersHisHearts()
    {
        StartRound();
        Run(P2Shot, "wait 2", P1Shot, "wait 2");
        // Hearts start at 7 and a hit takes 2, so only player 1's shot lands here, dropping player
        // 2 to 5 while player 1 keeps 7.
        Assert.Equal(7f, Hp(1));
        Assert.Equal(5f, Hp(2));
        Assert.Equal("7", Text("P1_Hearts"));
        Assert.Equal("5", Text("P2_Hearts"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheSecondWeaponIsThrownAndASlotShootsItsArrows()
    {
        StartRound(1);
        Run("tap P1_SecondWeapon", "wait 1", P2Shot, "wait 2", P1Shot, "wait 2");
        Assert.NotNull(Find("spear(Clone)"));
        Assert.Equal(5f, Hp(2));
        // Tapping slot 1 switches to arrow id 2; only player 1's count falls, 5 to 4, and the hit
        // takes player 2 from 5 to 3.
        Run("tap P1_Slot1", "wait 1", P1Shot, "wait 2");
        Assert.Equal("4", Text("P1_Count1"));
        Assert.Equal("5", Text("P2_Count1"));
        Assert.Equal(3f, Hp(2));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AThrownAxeHitsTheOtherArcher()
    {
        StartRound(3);
        Run(P2Shot, "wait 2", "tap P1_SecondWeapon", "wait 1", P1Shot, "wait 2");
        Assert.Equal(5f, Hp(2));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AHeldPullThrowsThePowerSpear()
    {
        StartRound(1, 10);
        // The trailing 1.5 makes this a held pull; with spear id 10 the throw takes 4 hearts, 7 to
        // 3, twice a normal hit.
        Run(P2Shot, "wait 2", "tap P1_SecondWeapon", "wait 1", P1Shot + " 1.5", "wait 2");
        Assert.Equal(3f, Hp(2));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheStartShieldStopsShotsUntilItRunsOut()
    {
        StartRound();
        Run(P1Shot, "wait 2");
        Assert.Equal(7f, Hp(2));
        // Ten more seconds outlast the shield, so the same shot now takes player 2 from 7 to 5.
        Run("wait 10", P1Shot, "wait 2");
        Assert.Equal(5f, Hp(2));
    }

    [Fact]
    public void ADeathEndsTheRoundWithItsWinner()
    {
        StartRound();
        Run(P2Shot, "wait 2");
        // Four hits from 7 give 5, 3, 1 and -1, so the fourth one kills player 2.
        for (int i = 0; i < 4; i++) Run(P1Shot, "wait 2");
        Assert.True(Find("Player_2").GetComponent<PlayerHPD>().isDead);
        Assert.Equal("PLAYER 1 WINS!", Text("Result"));
        Run("tap Exit", "wait 0.5");
        Assert.Equal("[3]MainScene", Scene);
    }

    [Fact]
    public void AHeartComesOnlyWhenSomeoneIsHurtAndAHitOnItBringsTheNext()
    {
        StartRound();
        // With nobody below full hearts, 21 seconds pass without a heart bonus; after player 1's
        // hit, another 21 seconds bring one.
        Run("wait 21");
        Assert.Null(Find("heart_bonus(Clone)"));
        Run(P2Shot, "wait 2", P1Shot, "wait 21");
        var heart = Find("heart_bonus(Clone)");
        Assert.NotNull(heart);
        // Player 2 pulls for a full shot (26.2 units/s from 14.2,-6.55) that falls onto the heart.
        Vector2 d = heart.transform.position - new Vector3(14.2f, -6.55f);
        float v2 = 26.2f * 26.2f, g = 9.81f, x = -d.x;
        // Lower root of tan a = (v² − √(v⁴ − g(g x² + 2 y v²))) / (g x), the flatter angle
        // reaching horizontal distance x and height d.y; x is negated because player 2 shoots
        // leftwards.
        float a = Mathf.Atan((v2 - Mathf.Sqrt(v2 * v2 - g * (g * x * x + 2 * d.y * v2))) / (g * x));
        // The pull runs right and down at angle a, 300 pixels long like P2Shot; Invariant
        // formatting keeps a dot as the decimal separator in the drag string.
        Run(System.FormattableString.Invariant($"drag 1320 500 {1320 + 300 * Mathf.Cos(a)} {500 - 300 * Mathf.Sin(a)}"), "wait 1");
        Assert.Null(Find("heart_bonus(Clone)"));
        // The heart heals the player whose arrow hit it (player 2's flew left); player 1 stays hurt.
        Assert.Equal("7", Text("P2_Hearts"));
        Assert.NotEqual("7", Text("P1_Hearts"));
        Run("wait 21");
        Assert.NotNull(Find("heart_bonus(Clone)"));
    }

    [Fact]
    public void PauseThenExitGoesBackToTheMenu()
    {
        StartRound();
        Run("tap PauseButton");
        // Pausing sets timeScale to 0, so Exit has to restore 1 on the way back to the menu.
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("PausePanel"));
        Run("tap Exit", "wait 0.5");
        Assert.Equal("[3]MainScene", Scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheNextRoundsExitAlsoResumesTime()
    {
        StartRound();
        Run("tap PauseButton", "tap Exit", "wait 0.5", "tap Button_TwoPlayers", "wait 0.5");
        Assert.Equal("TwoPlayers", Scene);
        Run("tap PauseButton", "tap Exit", "wait 0.5");
        Assert.Equal("[3]MainScene", Scene);
        Assert.Equal(1f, Time.timeScale);
    }

    // After each archer's shot his drawing hand is back on the bow and shown.
    [Fact]
    public void TheDrawingArmComesBackToTheBowAfterAShot()
    {
        StartRound();
        // Both archers release before the single 0.1 second wait, so each arm has had only that
        // long to return.
        Run(P1Shot, P2Shot, "wait 0.1");
        foreach (var n in new[] { 1, 2 })
        {
            var bow = Find("Player_" + n).GetComponent<PlayerAimingBow_TwoPlayer>();
            HandAtRest(bow.R_arm, bow.R_arm_part, bow.bow_point, bow.R_arm_spr_rnd);
        }
    }
}
