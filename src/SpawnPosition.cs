using UnityEngine;

/// <summary>
/// Where EnemySpawner puts the next enemy: on the right half of the screen, facing the player at the
/// left edge. GetSpawnPos also keeps the point in spawn_pos for the Instantiate calls that follow.
/// </summary>
public static class SpawnPosition {

	public static Vector3 spawn_pos;

	static Vector3 previous_pos;

	public static void Init()
	{
		spawn_pos = Vector3.zero;
		previous_pos = new Vector3(100f, 100f, 0f);
	}

	public static Vector3 GetFirstSpawnPos()
	{
		spawn_pos = new Vector3(14f, -9.75f, 0f);
		previous_pos = spawn_pos;
		return spawn_pos;
	}

	// The early single-archer phase keeps enemies low and near; mages stand higher up.
	public static Vector3 GetSpawnPos(bool first_phase, bool is_mage)
	{
		float min_x = first_phase ? 8f : 4f;
		float min_y = is_mage ? 0f : -10f;
		float max_y = first_phase ? -4f : (is_mage ? 8f : 4f);

		// Not on top of the enemy spawned before (two can stand at once).
		do
		{
			spawn_pos = new Vector3(Random.Range(min_x, 22f), Random.Range(min_y, max_y), 0f);
		}
		while (Vector2.Distance(spawn_pos, previous_pos) < 5f);

		previous_pos = spawn_pos;
		return spawn_pos;
	}
}
