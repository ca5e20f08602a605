/*
 * Holds one enemy's health and status effect, and runs its death. Hits arrive through TakeDamage,
 * which subtracts damage, picks a death routine by the current state once hp reaches zero, and
 * otherwise lets damage_type switch the state. Update then counts down the burn, freeze or poison
 * timer, draining about 1 hp per second while burning or poisoned and returning to normal when
 * time runs out. Each death routine sets isDead, loosens the body, notifies aiming and platform
 * and adds one point, and isDead then stops further damage and timers.
 */
using UnityEngine;


public class EnemyHPD : MonoBehaviour
{	
	public int enemy_type;
	
	public Rigidbody2D[] rgd_bodies;
	public Rigidbody2D body_rgd;
	public EnemyAimingD enemy_aiming;
	
	public Animator anim;	
	
	
	[Header("Health and health states")]
	
	public float hp;
	public enum states {normal, on_fire, frozen, poisoned};	
	public states current_state;
	[HideInInspector] 
	
	public bool isDead = false;
	
	public EnemyPlatform enemy_platform;
	
	[Header("AudioClips")]
	
	public AudioClip head_shot_sound;
	public AudioClip[] impact_sounds;
	public AudioClip[] dead_sounds;
	
	public ParticleSystem plus_1;
	
	[Header("Apple")]
	
	public Transform apple;
	
	[Header("Dead effects")]
	
	public GameObject fire;
	public GameObject[] ice_crystals;
	public GameObject poison, poison_dead, poison_bullets;
	
	private float burning_time = 0, freezing_time = 0, poisoning_time = 0;
	
	public HingeJoint2D[] hinge_joins;
	
	private float test = 0;
	
	void Awake()
	{
		// GetComponentsInChildren also returns body_rgd's own Rigidbody2D, and rotation stays
		// locked on every part until a death routine unlocks it.
		rgd_bodies = body_rgd.GetComponentsInChildren<Rigidbody2D>();
  		for(int i = 0; i < rgd_bodies.Length; i++)
       	{	
       		rgd_bodies[i].freezeRotation = true;
   		}
		
		// The joints are cached for FrozenDead, which disables them all.
		hinge_joins = body_rgd.GetComponentsInChildren<HingeJoint2D>();
	}
	
	
	// Update is called once per frame
    void Update () 
	{
		if(isDead) return;
		
		if(current_state == states.on_fire)
		{	
			if(burning_time > 0)
			{	
				burning_time -= Time.deltaTime;
				// The value 1 is scaled by deltaTime inside TakeDamageFromFire, so a 2 second burn
				// costs about 2 hp.
				TakeDamageFromFire(1);
			}
			else
				UnBurnEnemyOff();
		}
		
		if(current_state == states.frozen)
		{	
			if(freezing_time > 0)
			{
				// Freezing deals no damage; it only waits out its timer.
				freezing_time -= Time.deltaTime;
			}
			else
				UnFreezeEnemy();
		}

		
		if(current_state == states.poisoned)
		{	
			if(poisoning_time > 0)
			{	
				poisoning_time -= Time.deltaTime;
				TakeDamageFromPoison(1);
			}
			else
				UnPoisonEnemy();
		}
	}
	
	
	public void TakeDamage(float damage, int damage_type)
	{	
		if(isDead)
			return;
						
		// Damage is applied before the state changes, so a killing fire arrow on a normal enemy
		// dies through Dead, not FireDead.
		hp -= damage;
		
		// if enemy is dead already
		if(hp <= 0)
		{	
			if(current_state == states.normal)
				Dead();
			
			else if(current_state == states.on_fire)
			{	
				FireDead();
			}
			
			else if(current_state == states.frozen)
			{	
				FrozenDead();
			}
			
			else if(current_state == states.poisoned)
			{	
				PoisonDead();
			}
		}
		
		// Only a survivor changes state: with hp 10 and damage 4, a fire arrow leaves hp 6 and
		// starts burning.
		if(isDead == false)
			ChangeEnemyState(damage_type);
	}
	
	
	private void TakeDamageFromFire(float damage)
	{			
		if(isDead)
			return;
		
		hp -= damage * Time.deltaTime;
		test += damage * Time.deltaTime;
		
		if(hp <= 0)
		{	
			FireDead();
			Debug.Log("test= " + test);
		}
	}
	
	
	private void TakeDamageFromPoison(float damage)
	{			
		if(isDead)
			return;
		
		hp -= damage * Time.deltaTime;
		test += damage * Time.deltaTime;
		
		if(hp <= 0)
		{	
			PoisonDead();
			Debug.Log("test= " + test);
		}
	}

	
	private void ChangeEnemyState(int damage_type)
	{	
		// Values above 3 match no branch and leave the state as it is.
		if(damage_type == 0) // noraml damage
			return;
		
		if(damage_type == 1) // fire arrow
		{	
			BurnEnemy();
		}

		if(damage_type == 2) // frost arrow
		{
			FreezeEnemy();
		}
		
		if(damage_type == 3) // poison arrow
		{
			PoisonEnemy();
		}
	}
	
	
	private void BurnEnemy()
	{
		Debug.Log("BurnEnemy");
		// A freeze is cleared first so animation, crystals and aiming are restored before the
		// state is overwritten; burning again restarts the timer at 2 seconds.
		if(current_state == states.frozen)
			UnFreezeEnemy();
		current_state = states.on_fire;
		burning_time = 2f;
	}
	
	private void UnBurnEnemyOff()
	{
		Debug.Log("UnBurnEnemyOff");
		current_state = states.normal;
		Debug.Log("fire test= " + test);
	}
	
	public void PlayImpactSound(int type)
	{		
		if(GlobalVariables.Sound == false)
			return;
		
		// Types other than 1 and 2 play nothing, and both clips play at the world origin, not at
		// the enemy.
		if(type == 1) // critical point
		{
			AudioSource.PlayClipAtPoint(head_shot_sound, Vector3.zero);	
			
		}
		else if(type == 2)
		{
			AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
		}
		
	}
	
	
	
	//STATES.normal
	private void Dead()
	{
		isDead = true;
		// Making the root dynamic and unlocking every part's rotation lets the body fall loose.
		body_rgd.isKinematic = false;
		
        for(int i = 0; i < rgd_bodies.Length; i++)
       	{	
       		rgd_bodies[i].freezeRotation = false;
   		}
		
		enemy_aiming.KillEnemy();
		
		enemy_platform.DestroyAfterTime();
		
		ScoreController.instance.AddPoint();
		
		// The +1 effect spawns 6 units above the enemy's pivot.
		Vector2 pos_1 = new Vector2(this.transform.position.x, this.transform.position.y + 6);
		Instantiate(plus_1, pos_1, plus_1.transform.rotation); 
		
		PlayDeadSounds();
		
		// An apple is unparented so it no longer moves with the falling body.
		if(enemy_aiming.with_apple)
		{
			if(apple != null)
				apple.SetParent(null);
		}
	}
	
	
	//STATES.FireDead
	private void FireDead()
	{
		// The guard is needed because both the fire tick in Update and TakeDamage can reach this
		// routine.
		if(isDead) return;
		
		fire.SetActive(true);
		
		isDead = true;
		body_rgd.isKinematic = false;
		
        for(int i = 0; i < rgd_bodies.Length; i++)
       	{	
       		rgd_bodies[i].freezeRotation = false;
   		}
		
		enemy_aiming.KillEnemy();
		
		enemy_platform.DestroyAfterTime();
		
		ScoreController.instance.AddPoint();
		
		Vector2 pos_1 = new Vector2(this.transform.position.x, this.transform.position.y + 6);
		Instantiate(plus_1, pos_1, plus_1.transform.rotation); 
		
		PlayDeadSounds();
		
		
		if(enemy_aiming.with_apple)
		{
			if(apple != null)
				apple.SetParent(null);
		}
	}
	
	
	//STATES.FreezeEnemy
	private void FreezeEnemy()
	{
		Debug.Log("FreezeEnemy");
		current_state = states.frozen;
		// This lasts 40 seconds, far longer than the 2 second burn or 4 second poison; a fire or
		// poison effect ends it early.
		freezing_time = 40;
		
		if(anim != null) 
			anim.enabled = false;
		
		for(int i = 0; i < ice_crystals.Length; i++)
			ice_crystals[i].SetActive(true);
		
		enemy_aiming.Freeze();
	}
	
	
	
	private void UnFreezeEnemy()
	{	
		Debug.Log("UnFreezeEnemy");
		current_state = states.normal; 
		
		if(anim != null) 
			anim.enabled = true;
		
		for(int i = 0; i < ice_crystals.Length; i++)
			ice_crystals[i].SetActive(false);
		
		enemy_aiming.UnFreeze();
	}
	
	
	
	
	//STATES.Frozen Dead
	private void FrozenDead()
	{	
		if(isDead)
			return;
		
		isDead = true;
		
		body_rgd.isKinematic = false;
		
		// Joints are disabled and moved to layer 12, and every part is re-parented to this object,
		// so the frozen body separates into pieces; unlike the other deaths, this one plays no
		// death sound.
		for(int i = 0; i < hinge_joins.Length; i++)
		{
			hinge_joins[i].enabled = false;
			hinge_joins[i].gameObject.layer = 12;
		}
		
        for(int i = 0; i < rgd_bodies.Length; i++)
       	{	
       		rgd_bodies[i].transform.SetParent(this.transform);
			rgd_bodies[i].freezeRotation = false;
   		}
		
		enemy_aiming.KillEnemy();
		
		enemy_platform.DestroyAfterTime();
		
		ScoreController.instance.AddPoint();
		
		Vector2 pos_1 = new Vector2(this.transform.position.x, this.transform.position.y + 6);
		Instantiate(plus_1, pos_1, plus_1.transform.rotation); 
		
		if(enemy_aiming.with_apple)
		{
			if(apple != null)
				apple.SetParent(null);
		}
	}
	
	//STATES.poisoned
	public void PoisonEnemy()
	{	
		Debug.Log("PoisonEnemy");
		if(current_state == states.frozen)
			UnFreezeEnemy();
		current_state = states.poisoned;
		// This is public so a critical point can poison directly, and a repeat call restarts the 4
		// second timer.
		poisoning_time = 4;
		
		poison.SetActive(true);
	}
	
//UnPoisonEnemy
	private void UnPoisonEnemy()
	{	
		Debug.Log("UnPoisonEnemy");
		current_state = states.normal;
		
		poison.SetActive(false);
		Debug.Log("poison test= " + test);
	}
	
	
//Poison Dead
	private void PoisonDead()
	{	
		// There is no isDead check here; TakeDamage and TakeDamageFromPoison both return early
		// once the enemy is dead.
		poison.SetActive(false);
		poison_dead.SetActive(true);
		
		isDead = true;
		body_rgd.isKinematic = false;
		
        for(int i = 0; i < rgd_bodies.Length; i++)
       	{	
       		rgd_bodies[i].freezeRotation = false;
   		}
		
		enemy_aiming.KillEnemy();
		
		enemy_platform.DestroyAfterTime();
		
		ScoreController.instance.AddPoint();
		
		Vector2 pos_1 = new Vector2(this.transform.position.x, this.transform.position.y + 6);
		Instantiate(plus_1, pos_1, plus_1.transform.rotation); 
		
		PlayDeadSounds();
		
		if(enemy_aiming.with_apple)
		{
			if(apple != null)
				apple.SetParent(null);
		}
		
		// Only this death spawns poison_bullets, at the enemy's position.
		Instantiate(poison_bullets, this.transform.position, this.transform.rotation);
	}
	
	
	
	public void DeadFromExplosion()
	{
		// There is no isDead check here; MakeExplosionDamage checks before it calls.
		isDead = true;
		body_rgd.isKinematic = false;
		
        for(int i = 0; i < rgd_bodies.Length; i++)
       	{	
       		rgd_bodies[i].freezeRotation = false;
   		}
		
		enemy_aiming.KillEnemy();
		
		enemy_platform.DestroyAfterTime();
		
		ScoreController.instance.AddPoint();
		
		Vector2 pos_1 = new Vector2(this.transform.position.x, this.transform.position.y + 6);
		Instantiate(plus_1, pos_1, plus_1.transform.rotation); 
		
		if(enemy_aiming.with_apple)
		{
			if(apple != null)
				apple.SetParent(null);
		}
	}
	

	
	
	private void PlayDeadSounds()
	{		
		if(GlobalVariables.Sound == false)
			return;
	
		// Random.Range with int bounds excludes the upper bound, so every index is in range.
		AudioSource.PlayClipAtPoint(dead_sounds[Random.Range(0, dead_sounds.Length)], Vector3.zero);
		
	}
	
}
