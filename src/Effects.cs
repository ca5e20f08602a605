/*
 * Holds one scene's effect prefabs and body sprites behind the static instance set in Awake, and
 * spawns effects on request. Most spawners place a prefab at a world position with the prefab's
 * own rotation. The burn and poison death effects are parented to the body, so they move with it.
 */
using UnityEngine;

/// <summary>
/// One per scene: the effect prefabs and the body sprites that hits, freezes and deaths swap in.
/// blood_particles[3] is the orange blood of sword hits; the others are drawn at random.
/// </summary>
public class Effects : MonoBehaviour {

	public static Effects instance;

	public Sprite[] body_sprites;
	public Sprite[] ice_body_sprites;
	public Sprite body_sprite_for_spearman;
	public Sprite ice_body_sprite_for_spearman;

	public GameObject poison_effect;
	public GameObject small_fire;
	public GameObject instantly_burn_fire;
	public GameObject[] blood_particles;

	public GameObject headshot_effect;
	public GameObject plus_one;
	public GameObject burn_dead_effect;
	public GameObject poison_dead_effect;
	public GameObject sparks;
	public GameObject big_wood_chips;
	public GameObject small_wood_chips;

	void Awake () {
		instance = this;
	}

	public void SpawnBlood(Transform body_part, Transform blade, float arrow_z)
	{
		// The int Random.Range excludes its maximum, so this picks index 0 to min(3, length) - 1
		// and never index 3. With two prefabs, it picks 0 or 1.
		GameObject blood = Instantiate(blood_particles[Random.Range(0, Mathf.Min(3, blood_particles.Length))], blade.position, body_part.rotation);
		// Replaces the rotation taken from body_part: arrow_z turns about x and -90 about y, so
		// the spray follows the arrow's angle.
		blood.transform.rotation = Quaternion.Euler(arrow_z, -90f, 0f);
		// Parenting keeps the world placement, and the blood then travels with the struck part.
		blood.transform.SetParent(body_part);
	}

	/// <summary>
	/// Spear hits make the same blood as arrow hits.
	/// </summary>
	public void SpawnBloodFromSpear(Transform body, Transform blade, float arrow_z)
	{
		SpawnBlood(body, blade, arrow_z);
	}

	public void ShowHeadShotEffect(Vector2 position)
	{
		Instantiate(headshot_effect, position, headshot_effect.transform.rotation);
	}

	public void SpawnPlusOne(Vector2 position)
	{
		Instantiate(plus_one, position, plus_one.transform.rotation);
	}

	public void BurnDeadEffect(Transform body)
	{
		Instantiate(burn_dead_effect, body.position, body.rotation, body);
	}

	public void PoisonDeadEffect(Transform body)
	{
		Instantiate(poison_dead_effect, body.position, body.rotation, body);
	}

	public void SpawnSparks(Vector2 position)
	{
		Instantiate(sparks, position, sparks.transform.rotation);
	}

	public void SpawnBigWoodChips(Vector2 position)
	{
		Instantiate(big_wood_chips, position, big_wood_chips.transform.rotation);
	}

	public void SpawnSmallWoodChips(Vector2 position)
	{
		Instantiate(small_wood_chips, position, small_wood_chips.transform.rotation);
	}
}
