using UnityEngine;

/// <summary>
/// A hit zone on one enemy body part (the enemy's PlayerCriticalPointD): scales the damage by the part
/// and hands it to the enemy's E_hp.
/// </summary>
public class E_criticalPoint : MonoBehaviour {

	public E_hp hp;
	public float damage_multiplier = 1f;

	public void TakeHit(Transform blade, float arrow_z, int damage_type, float damage)
	{
	}

	public void TakeExplosionDamage()
	{
	}

	public void TakeExplosionDamage2()
	{
	}

	public void BurnEnemy()
	{
	}

	public void FreezeEnemy()
	{
	}

	public void PoisonEnemy()
	{
	}
}
