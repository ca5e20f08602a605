/*
 * Acts as one hittable body part that forwards hits, explosions and status effects to a shared
 * PlayerHPD, scaling ordinary damage by its own multiplier and optionally detaching itself.
 */
using UnityEngine;

public class PlayerCriticalPointD : MonoBehaviour {

	public PlayerHPD hp;
	public float damage_multiplier;
	
	// Use this for initialization
	void Start () {
		
	}
	
	
	public void TakeHitFromSword(Vector2 point, float arrow_z) {
		
		// Sword hits deal a fixed 20 damage of type 0 and ignore damage_multiplier.
		hp.TakeDamageFromSword(transform, point, arrow_z, 20f, 0);
	}

	public void TakeHit(Transform blade, float arrow_z, int damage_type, float damage){

		//если попадание босса
		if(damage_type == 6)
		{
			//наносим макисмальный урон (смертельный)
			damage = hp.hp;
		}
		else
		{
			// For example, 10 damage on a part with multiplier 2.5 deals 25. Type 6 instead deals
			// the full current hp, bringing it to zero.
			damage *= damage_multiplier;
		}

		hp.TakeDamage(transform, blade, arrow_z, damage, damage_type);
	}

	public void TakeExplosionDamage()
	{
		// The tear waits 0.05 to 0.1 seconds. In TearBodyPart it happens with 50% chance and only
		// when a HingeJoint2D exists; disabling the joint and unparenting lets the part fall free.
		Invoke("TearBodyPart",Random.Range(0.05f,0.1f));
		if(!hp.isDead)
		{
			hp.TakeExplosionDamage();
		}
	}

	void TearBodyPart()
	{
		if(Random.value > 0.5f && GetComponent<HingeJoint2D>() != null)
		{
			GetComponent<HingeJoint2D>().enabled = false;
			transform.parent = null;
		}
	}

	public void TakeExplosionDamage2()
	{
		Invoke("TearBodyPart2",Random.Range(0.05f,0.1f));
		if(!hp.isDead)
		{
			hp.TakeExplosionDamage();
		}
	}

	void TearBodyPart2()
	{
		if(GetComponent<HingeJoint2D>() != null)
		{
			GetComponent<HingeJoint2D>().enabled = false;
			transform.parent = null;
		}
	}

	//оторвать руки когда он замерзнет
	public void TakeExplosionDamageToArms()
	{
		Invoke("TearBodyPart",Random.Range(0.05f,0.1f));
	}

	public void BurnEnemy(){
		if(hp.current_state == PlayerHPD.states.on_fire)
		{
			return;
		}

		hp.InstantlyBurnEnemy();
	}

	public void FreezeEnemy(){
		if(hp.current_state == PlayerHPD.states.frozen)
		{
			return;
		}

		hp.InstantlyFreezeEnemy();
	}

	public void PoisonEnemy(){
		if(hp.current_state == PlayerHPD.states.poisoned)
		{
			return;
		}
		hp.PoisonEnemy();
	}



}
