/*
 * Tracks shooting statistics at two levels: per-level counters kept only in memory, and lifetime
 * totals in SavedStatistics stored as JSON under the key stats. Init loads the totals, counts one
 * more game run and saves at once. The private handlers bump the level counters and raise
 * onUpdated. PreparelevelStatistics resets the counters and records the money at level start, and
 * SaveTotalStatistics adds the counters into the totals, updates the best score and saves. Deaths
 * and rate counts go straight into the totals.
 */
using System;
using UnityEngine;
using UniArmy;
using Managers;

public class StatisticsManager : Manager
{
	[Serializable]
	private class SavedStatistics
	{
		public int money;
		public int kills;
		public int headshots;
		public int deaths;
		public int shots;
		public int hits;
		public int bestscore;
		public int gameruns;
		public int ratesCount;

	}
	private static SavedStatistics statistics = new SavedStatistics();

    private static int _moneyAtStartlevel;

    /// <summary>
    /// Money earned this level is current money minus the amount recorded in
    /// PreparelevelStatistics; 1500 now after starting at 1200 gives 300.
    /// </summary>
    public static int levelMoney { get { return ItemsManager.money - _moneyAtStartlevel; } }

    public static int levelKills { get; private set; }
    public static int levelHeadshots { get; private set; }
	public static int levelShots { get; private set; }
	public static int levelHits { get; private set; }
	/// <summary>
	/// Hits as a percent of shots, and 0 while there are no hits: 3 hits from 12 shots gives 25.
	/// </summary>
	public static float levelAccuracy { get { return levelHits == 0 ? 0 : (float)levelHits / levelShots * 100; } }

	/// <summary>
	/// Comes from AnalyticsManager, not from the saved money field.
	/// </summary>
	public static int totalMoney { get { return AnalyticsManager.moneyEarnedTotal; } }

    public static int totalKills { get { return statistics.kills; } }
    public static int totalHeadshots { get { return statistics.headshots; } }
    public static int totalDeaths { get { return statistics.deaths; } }
	public static int TotalShots { get { return statistics.shots; } }
	public static int totalHits { get { return statistics.hits; } }
	public static float totalAccuracy { get { return totalHits == 0 ? 0 : (float)totalHits / TotalShots * 100; } }

	/// <summary>
	/// The setter only ever raises the stored value, so assigning a lower score is ignored.
	/// </summary>
	public static int bestScore { get { return statistics.bestscore; } set { if (value > statistics.bestscore) statistics.bestscore = value; } }
    public static int totalRuns { get { return statistics.gameruns; } }
    public static int userRates { get { return statistics.ratesCount; } }

    public override void Init()
	{
		base.Init();

		if (Storage.HasKey("stats"))
            statistics = JsonUtility.FromJson<SavedStatistics>(Storage.GetString("stats"));

        // Guards against a null result from FromJson, so the increments below have an object to
        // work on.
        if (statistics == null) statistics = new SavedStatistics();

        // Every Init counts as one game run and is written immediately.
        statistics.gameruns++;

        Save();

		OnInitComplete();
	}

    public static event Action onUpdated;


	private void PreparelevelStatistics()
	{
		Debug.Log("RESET LEVEL STATISTICS");
		_moneyAtStartlevel = ItemsManager.money;
		levelKills = 0;
        levelHeadshots = 0;
		levelShots = 0;
		levelHits = 0;
		if (onUpdated != null) onUpdated();
	}

	private void PlayerFireHandle()
	{
		levelShots++;
		if (onUpdated != null) onUpdated();
    }

	private void EnemyKilledHandle()
	{
		levelKills++;
        SceneLoader.AllowInterstitial();
        if (onUpdated != null) onUpdated();
	}

    private void PlayerKilledHandle()
    {
        // Added to the totals directly; it reaches storage only at the next Save.
        statistics.deaths++;
        if (onUpdated != null) onUpdated();
    }

    private void EnemyHeadshottedHandle()
    {
        levelHeadshots++;
        if (onUpdated != null) onUpdated();
    }

	private void EnemyHittedHandle()
    {
        levelHits++;
        if (onUpdated != null) onUpdated();
    }

    private void SaveTotalStatistics()
	{
		// Adds rather than sets, so this must run once per level, after play and before the next
		// reset.
		statistics.kills += levelKills;
		statistics.shots += levelShots;
		statistics.hits += levelHits;
        statistics.headshots += levelHeadshots;
		// The best score is measured in kills; the setter keeps the higher of the old best and
		// this level's kills.
		bestScore = levelKills;

		Save();

        if (onUpdated != null) onUpdated();
    }
	
    private void GameRatedHandle()
    {
        statistics.ratesCount++;
        Save();
    }

    private void Save()
	{
		Storage.SetString("stats", JsonUtility.ToJson(statistics));
	}
}
