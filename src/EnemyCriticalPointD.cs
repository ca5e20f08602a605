/*
 * Turns each hit on one body point into damage on the shared EnemyHPD, and adds blood, an impact
 * sound and an optional kill effect.
 */
using UnityEngine;

public class EnemyCriticalPointD : MonoBehaviour {
	
	public EnemyHPD hp;
	public float damage;
	
	public int sound_type;
	
	public GameObject[] blood_particles;
	
	public bool show_damage_effect;
	public ParticleSystem headshot;

	
	// Use this for initialization
	void Start () 
	{	
	}
		
	
	
	public void TakeHit(Transform blade, float arrow_z, int damage_type)
	{		
		// This is checked before TakeDamage lowers hp, so it holds only for the killing blow: hp 3
		// with damage 5 passes, and hp 0 fails.
		if(hp.hp <= damage && hp.hp > 0)
		{	
			ShowDamageEffect();
		}
		
		hp.TakeDamage(damage, damage_type);	
		hp.PlayImpactSound(sound_type);
		SpawnBlood(blade, arrow_z);
	}
	
	public void MakeExplosionDamage()
	{
		if(hp.isDead == false)
			hp.DeadFromExplosion();
		
		// if random < 0.5 point is off, else on
		if(Random.value > 0.5)	
			return;
			
		// About half the time the point's joint is disabled and the point is re-parented under the
		// enemy root, so it no longer hangs from its limb.
		if(this.GetComponent<HingeJoint2D>() != null)
		{	
			this.GetComponent<HingeJoint2D>().enabled = false;	
			this.transform.SetParent(hp.transform);
		}
		
	}
	
	private void SpawnBlood(Transform blade, float arrow_z)
	{
		GameObject particles = Instantiate(blood_particles[Random.Range(0, blood_particles.Length)], blade.position, this.transform.rotation);
		// The pitch comes from the arrow's z angle and replaces the rotation given at spawn;
		// parenting keeps the blood moving with this point.
		particles.transform.rotation = Quaternion.Euler(arrow_z, -90, 0);
		
		particles.transform.SetParent(this.transform);
		
	}
	
	private void ShowDamageEffect()
	{	
		if(show_damage_effect == false)
			return;
		
		Vector2 pos = new Vector2(this.transform.position.x - 3, this.transform.position.y + 1);
		Instantiate(headshot, pos, headshot.transform.rotation);
	}
	
	public void ToPoison()
	{
		hp.PoisonEnemy();
	}
	
}
