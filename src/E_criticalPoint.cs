using UnityEngine;

/// <summary>
/// A hit zone on one enemy body part: scales the damage by the part (type 6 is always lethal) and
/// hands it, and the area effects of Explosion and poison shells, to the enemy's E_hp.
/// </summary>
public class E_criticalPoint : MonoBehaviour {

	public E_hp hp;
	public float damage_multiplier = 1f;

	public void TakeHit(Transform blade, float arrow_z, int damage_type, float damage)
	{
		hp.TakeDamage(transform, blade, arrow_z, damage_type == 6 ? hp.hp : damage * damage_multiplier, damage_type);
	}

	// An explosion kills and may tear the part off (TakeExplosionDamage2 always does).
	public void TakeExplosionDamage()
	{
		hp.TakeExplosionDamage();
		if (Random.value > 0.5f)
			Invoke("TearBodyPart", Random.Range(0.05f, 0.1f));
	}

	public void TakeExplosionDamage2()
	{
		hp.TakeExplosionDamage();
		Invoke("TearBodyPart", Random.Range(0.05f, 0.1f));
	}

	void TearBodyPart()
	{
		HingeJoint2D joint = GetComponent<HingeJoint2D>();
		if (joint != null)
		{
			joint.enabled = false;
			transform.parent = null;
		}
	}

	public void BurnEnemy()
	{
		if (hp.current_state != E_hp.states.on_fire)
			hp.InstantlyBurnEnemy();
	}

	public void FreezeEnemy()
	{
		if (hp.current_state != E_hp.states.frozen)
			hp.InstantlyFreezeEnemy();
	}

	public void PoisonEnemy()
	{
		if (hp.current_state != E_hp.states.poisoned)
			hp.PoisonEnemy();
	}
}
