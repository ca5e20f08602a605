using UnityEngine;

/// <summary>
/// Health and status of one single-player enemy. Body-part colliders (E_criticalPoint) hand it their
/// hits; a death goes to E_dead in the variant that matches the state.
/// </summary>
public class E_hp : MonoBehaviour {

	public enum states { normal, on_fire, frozen, poisoned }
	public enum types_of_enemies { archer, swordsman, mage, spearman }

	public types_of_enemies enemy_type;

	[Header("Health and health states")]
	public float hp;
	public states current_state;
	public Animator anim;

	[HideInInspector]
	public bool isDead;

	public Transform body_trs;

	public void TakeDamage(Transform body_part, Transform blade, float arrow_z, float damage, int damage_type)
	{
	}

	public void TakeExplosionDamage()
	{
	}

	public void InstantlyBurnEnemy()
	{
	}

	public void InstantlyFreezeEnemy()
	{
	}

	public void PoisonEnemy()
	{
	}
}
