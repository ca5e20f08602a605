// The single-player level ("level1"), the tutorial and the menu's background battle, played from the menu.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    // A pull back and down from anywhere on the screen: the arrow flies right and a little up, into the first archer.
    const string Shot = "drag 900 500 690 455";

    // From the menu's Play button, on a device where the tutorial was done (or not).
    void Play(bool tutorialDone = true, int seed = 5)
    {
        // Otherwise the key stays unset and Play leads into the tutorial.
        if (tutorialDone) PlayerPrefs.SetInt("tutorial_is_completed", 1);
        PlayerPrefs.Save();
        Launch();
        // Seeding after the launch fixes the spawns and enemy aim for the run. The tests where the
        // player must die pass seed 1.
        Random.InitState(seed);
        // 3.2 s gets through the loading scene; 1 s lets the level start.
        Run("wait 3.2", "tap Button_Play", "wait 1");
    }

    static E_hp[] Enemies { get { return Object.FindObjectsOfType<E_hp>(); } }
    static PlayerHPD Player { get { return Object.FindObjectOfType<PlayerHPD>(); } }

    [Fact]
    public void ShotsKillTheArcherScoreAPointAndTheNextArcherComes()
    {
        Play();
        Assert.Equal("level1", Scene);
        // The level starts with exactly one archer.
        var first = Enemies.Single();
        Run(Shot, "wait 1.5");
        // One body shot leaves the archer at hp 1 and scores nothing; the second kills and scores
        // 1.
        Assert.Equal(1f, first.hp);
        Assert.Equal("0", Text("Score"));
        Run(Shot, "wait 1.5");
        Assert.True(first.isDead);
        Assert.Equal("1", Text("Score"));
        Assert.Equal(1, Player_statistics.kills_count);
        // 4.5 s for the spawner to bring a new, living archer.
        Run("wait 4.5");
        Assert.Contains(Enemies, e => !e.isDead && e != first);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ALethalFrostArrowFreezesTheArcherWhoShattersAtTheThaw()
    {
        // Slot 1 holds weapon 2 with 5 arrows.
        PlayerPrefs.SetInt("weapon_slots_1", 2);
        PlayerPrefs.SetInt("weapon_count_2", 5);
        Play();
        var enemy = Enemies.Single();
        // A plain shot wounds the archer; then the slot 1 shot, from the same drag, brings the
        // lethal frost hit.
        Run(Shot, "wait 1.5", "tap slot 1", Shot, "wait 1.5");
        Assert.Equal(E_hp.states.frozen, enemy.current_state);
        // The archer is frozen but not yet dead, and the slot has gone from 5 to 4.
        Assert.False(enemy.isDead);
        Assert.Equal("4", Find("slot 1").GetComponentInChildren<Text>().text);
        Run("wait 2");
        // The archer dies 2 s later at the thaw, and the kill still scores.
        Assert.True(enemy.isDead);
        Assert.Equal("1", Text("Score"));
    }

    [Fact]
    public void EnemyArrowsHurtThenKillThePlayerAndGameOverShowsTheScoreAndSavesTheBest()
    {
        Play(seed: 1);
        Run(Shot, "wait 1.5", Shot, "wait 1.5");
        float hp = Player.hp;
        // Polls every 0.5 s, for up to 30 s, for the first hit on the player.
        for (int i = 0; i < 60 && Player.hp == hp; i++) Run("wait 0.5");
        Assert.True(Player.hp < hp);
        // Then up to 60 s more for the death.
        for (int i = 0; i < 120 && !Player.isDead; i++) Run("wait 0.5");
        Assert.True(Player.isDead);
        // The game-over screen is not shown at the moment of death, only after the 1 s wait.
        Assert.Null(Find("GameOverCanvas"));
        Run("wait 1");
        Assert.Equal("Score: 1", Text("GameOverScore"));
        Assert.Equal("Best: 1", Text("BestScore"));
        // The best score may be saved under either key, so the sum is checked.
        Assert.Equal(1, PlayerPrefs.GetInt("b_qar") + PlayerPrefs.GetInt("b_qar_k"));
        // The in-game score label is gone from the game-over screen.
        Assert.Null(Find("Score"));
    }

    [Fact]
    public void TheNewBestIsSharedFromTheGameOverScreen()
    {
        Play(seed: 1);
        Run(Shot, "wait 1.5", Shot, "wait 1.5");
        for (int i = 0; i < 120 && !Player.isDead; i++) Run("wait 0.5");
        // Logged turns on the game's logging only for these commands, so the share intent and the
        // analytics line can be read from what it prints.
        string printed = Logged("wait 2", "tap share_right", "wait 0.1");
        Assert.Contains("putExtra(EXTRA_STREAM", printed);
        Assert.Contains("My record in game #TheArchers2 is 1 ", printed);
        Assert.Contains("Click_Button_Share level1", printed);
    }

    [Fact]
    public void AHeadshotKillsWithOneArrowAndCountsInTheStatistics()
    {
        Play();
        // The drag ends 13 pixels lower than Shot, which aims higher and meets the archer's head.
        Run("drag 900 500 690 442", "wait 1.5");
        Assert.True(Enemies.Single().isDead);
        Assert.Equal(1, Player_statistics.headshots_count);
        Assert.Equal(1, Player_statistics.headshots_in_row);
    }

    // Ten points (through the spawner's own test hook), then the archers' arrows until the player dies.
    void DieWithTenPoints()
    {
        Play(seed: 1);
        Object.FindObjectOfType<EnemySpawner>().IncreaseSpawnedEnemyCountForTest(10);
        for (int i = 0; i < 120 && !Player.isDead; i++) Run("wait 0.5");
    }

    [Fact]
    public void FromTenPointsAWatchedVideoRevivesThePlayerAndKillsTheEnemies()
    {
        DieWithTenPoints();
        // 1.2 s after death the continue offer shows its timer at 5, and no NoThanks button or
        // game-over screen yet.
        Run("wait 1.2");
        Assert.Equal("5", Text("Timer"));
        Assert.Null(Find("NoThanks"));
        Assert.Null(Find("GameOverCanvas"));
        Run("tap Continue", "wait 1");
        Assert.False(Player.isDead);
        Assert.All(Enemies, e => Assert.True(e.isDead));
        Assert.Null(Find("ContinueCanvas"));
        // Time runs at full speed after continuing.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void NoThanksEndsTheGameWithTheScore()
    {
        DieWithTenPoints();
        // NoThanks only shows some seconds into the offer, so 3.5 s waits for it.
        Run("wait 3.5", "tap NoThanks");
        string score = ScoreController.instance.score_text_in_game.text;
        // The test hook's 10 points are in the score.
        Assert.True(int.Parse(score) >= 10);
        Assert.Equal("Score: " + score, Text("GameOverScore"));
        Assert.Null(Find("ContinueCanvas"));
        Run("wait 3");
        // The death is counted in the saved totals only after the game-over screen has been up for
        // a while.
        Assert.Equal(1, PlayerPrefs.GetInt("total_deaths"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeStartsIt()
    {
        Play();
        Run("tap Pause");
        // Pause sets timeScale to 0, so the 10 s wait moves neither Time.time nor the player's hp.
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("Pause_Panel"));
        float hp = Player.hp, t = Time.time;
        Run("wait 10");
        Assert.Equal(t, Time.time);
        Assert.Equal(hp, Player.hp);
        Run("tap Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("Pause_Panel"));
    }

    [Fact]
    public void TheMenuShowsTheSavedBackdropAndThePauseChangesTheLevelsColour()
    {
        PlayerPrefs.SetInt("tutorial_is_completed", 1);
        // Backdrop 2 is saved before launch, so the menu shows the "background_2" sprite.
        PlayerPrefs.SetInt("background_id", 2);
        PlayerPrefs.Save();
        Launch();
        Run("wait 3.2");
        Assert.Equal("background_2", Background.instance.GetComponent<SpriteRenderer>().sprite?.name);
        Run("tap Button_Play", "wait 1", "tap Pause");
        var colour = Camera.main.backgroundColor;
        // ChangeColor on the pause panel changes the camera's background colour.
        Run("tap ChangeColor");
        Assert.NotEqual(colour, Camera.main.backgroundColor);
    }

    [Fact]
    public void ReloadOrExitFromThePauseLeavesTheNextLevelRunning()
    {
        Play();
        // Reloading from the pause must not leave time stopped.
        Run("tap Pause", "tap Reload", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        // Nor must leaving for the menu and starting again.
        Run("tap Pause", "tap Exit", "wait 1", "tap Button_Play", "wait 1");
        Assert.Equal("level1", Scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheFirstGameIsTheTutorialWhichLeadsOnToLevel1()
    {
        // Without the saved flag, Play opens the tutorial.
        Play(false);
        Assert.Equal("Tutorial", Scene);
        // Two shots with 4 s waits finish the tutorial, which loads level1 and marks it completed.
        Run(Shot, "wait 4", Shot, "wait 4");
        Assert.Equal("level1", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial_is_completed"));
        // The tutorial pays no coins.
        Assert.Equal(0, PlayerInventory.money_count);
        Run("wait 1", Shot, "wait 1.5");
        // One shot leaves level1's first archer at hp 1, as from a fresh start.
        Assert.Equal(1f, Enemies.Single().hp);
    }

    [Fact]
    public void TheMenuArchersShootEachOtherAndTheDeadOneComesBack()
    {
        Launch();
        Random.InitState(5);
        Run("wait 3.2");
        var archers = Object.FindObjectsOfType<ME_HP>();
        Assert.Equal(2, archers.Length);
        // Polls every 0.5 s, for up to 30 s, until one menu archer is down.
        for (int i = 0; i < 60 && archers.All(a => a.hp > 0); i++) Run("wait 0.5");
        Assert.Contains(archers, a => a.hp <= 0);
        Run("wait 2.5");
        var now = Object.FindObjectsOfType<ME_HP>();
        // 2.5 s later two archers are alive again, one of them a new object.
        Assert.Equal(2, now.Count(a => a.hp > 0));
        Assert.Contains(now, a => !archers.Contains(a));
    }

    [Fact]
    public void AnArrowThatFallsShortIntoTheGroundIsAMissAndEndsTheHeadshotStreak()
    {
        Play();
        Run("drag 900 500 690 442", "wait 1.5");
        Assert.Equal(1, Player_statistics.headshots_in_row);
        // A short, flat pull of 50 pixels drops the arrow into the ground.
        Run("drag 900 500 850 500", "wait 1.5");
        // Stuck (isStack) with no parent means it stuck in the ground, not in an enemy.
        Assert.Contains(Object.FindObjectsOfType<ArrowControllerD>(), a => a.isStack && a.CompareTag("Arrow") && a.transform.parent == null);
        // The miss resets the headshot streak to 0.
        Assert.Equal(0, Player_statistics.headshots_in_row);
    }

    // After the shot the drawing hand is back on the bow and shown, not left pulled back.
    [Fact]
    public void TheDrawingArmComesBackToTheBowAfterAShot()
    {
        Play();
        var bow = Object.FindObjectOfType<PlayerAimingBow>();
        // 0.1 s after release is enough for the hand to be back at rest.
        Run(Shot, "wait 0.1");
        HandAtRest(bow.R_arm, bow.R_arm_part, bow.bow_point, bow.R_arm_spr_rnd);
    }
}
