using UnityEngine;

/// <summary>
/// Health and status of one single-player enemy. Body-part colliders (E_criticalPoint) hand it their
/// hits; a death goes to E_dead in the variant that matches the state. Burn, frost and poison last as
/// long as the player's current weapon says (CurrentWeapon).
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
	public SpriteRenderer[] body_sprites;

	private E_dead e_dead;

	private float burning_time;
	private float freezing_time;
	private float poisoning_time;

	private GameObject poison;

	void Awake () {
		e_dead = GetComponent<E_dead>();
	}

	void Update () {
		if (isDead) return;

		if (current_state == states.on_fire)
		{
			if (burning_time > 0)
			{
				burning_time -= Time.deltaTime;
				TakeDamageFromFire(CurrentWeapon.instance.fire_damage_per_second);
			}
			else
				current_state = states.normal;
		}

		if (current_state == states.frozen)
		{
			if (freezing_time > 0)
				freezing_time -= Time.deltaTime;
			else
				UnFreezeEnemy();
		}

		if (current_state == states.poisoned)
		{
			if (poisoning_time > 0)
			{
				poisoning_time -= Time.deltaTime;
				TakeDamageFromPoison(CurrentWeapon.instance.poison_damage_per_second);
			}
			else
				UnPoisonEnemy();
		}
	}

	// damage_type: 0 normal, 1 fire, 2 frost, 3 poison
	public void TakeDamage(Transform body_part, Transform blade, float arrow_z, float damage, int damage_type)
	{
		SoundEffects.instance.PlayImpactSound(body_part.name);

		if (current_state != states.frozen && damage_type != 2)
		{
			Effects.instance.SpawnBlood(body_part, blade, arrow_z);
		}

		if (isDead)
			return;

		// A head hit that kills is a headshot: the effect, the streak and E_dead's headshot reward.
		bool headshot = body_part.name == "head" && hp <= damage && hp > 0;
		Player_statistics.ArrowHit(true, body_part.name == "head", headshot);
		if (headshot)
		{
			Effects.instance.ShowHeadShotEffect(new Vector2(body_part.position.x - 3, body_part.position.y + 1));
			e_dead.SetHeadshoted();
		}

		hp -= damage;

		if (hp <= 0)
		{
			// A lethal frost hit freezes first; the death comes at the thaw.
			if (damage_type == 2 && current_state != states.frozen)
				FreezeEnemy();
			else
				Dead();
		}
		else if (damage_type == 1)
			BurnEnemy();
		else if (damage_type == 2)
			FreezeEnemy();
		else if (damage_type == 3)
			PoisonEnemy();
	}

	private void Dead()
	{
		if (current_state == states.frozen)
			e_dead.FrozenDead();
		else
			e_dead.Dead();
	}

	public void TakeExplosionDamage()
	{
		if (isDead)
			return;
		e_dead.DeadFromExplosion();
	}

	private void BurnEnemy()
	{
		if (current_state == states.frozen)
			UnFreezeEnemy();
		current_state = states.on_fire;
		burning_time = CurrentWeapon.instance.fire_damage_duration;
	}

	public void InstantlyBurnEnemy()
	{
		if (isDead)
			return;
		BurnEnemy();
		Instantiate(Effects.instance.instantly_burn_fire, body_trs.position, body_trs.rotation, body_trs);
	}

	private void TakeDamageFromFire(float damage)
	{
		hp -= damage * Time.deltaTime;
		if (hp <= 0)
			e_dead.FireDead();
	}

	public void InstantlyFreezeEnemy()
	{
		if (isDead)
			return;
		FreezeEnemy();
	}

	private void FreezeEnemy()
	{
		current_state = states.frozen;
		freezing_time = CurrentWeapon.instance.freezing_duration;

		if (anim != null)
			anim.enabled = false;

		SetSprites(Effects.instance.ice_body_sprites);

		if (enemy_type == types_of_enemies.archer)
			GetComponent<EnemyAimingD>().Freeze();
		else if (enemy_type == types_of_enemies.swordsman)
			GetComponent<SwordsmanMove>().Freeze();
	}

	// body_sprites and Effects' sprite arrays line up by index.
	private void SetSprites(Sprite[] sprites)
	{
		for (int i = 0; i < body_sprites.Length; i++)
			body_sprites[i].sprite = sprites[i];
	}

	private void UnFreezeEnemy()
	{
		// A lethal frost hit dies at the thaw, still frozen: the shatter death.
		if (hp <= 0)
		{
			Dead();
			return;
		}

		current_state = states.normal;

		if (anim != null)
			anim.enabled = true;

		SetSprites(Effects.instance.body_sprites);

		if (enemy_type == types_of_enemies.archer)
			GetComponent<EnemyAimingD>().UnFreeze();
		else if (enemy_type == types_of_enemies.swordsman)
			GetComponent<SwordsmanMove>().UnFreeze();
	}

	public void PoisonEnemy()
	{
		if (isDead)
			return;

		if (current_state == states.frozen)
			UnFreezeEnemy();
		current_state = states.poisoned;
		poisoning_time = CurrentWeapon.instance.poison_damage_duration;

		if (poison == null)
			poison = Instantiate(Effects.instance.poison_effect, body_trs.position, body_trs.rotation, body_trs);
	}

	private void UnPoisonEnemy()
	{
		current_state = states.normal;
		Destroy(poison);
	}

	private void TakeDamageFromPoison(float damage)
	{
		hp -= damage * Time.deltaTime;
		if (hp <= 0)
		{
			UnPoisonEnemy();
			e_dead.PoisonDead();
		}
	}
}
