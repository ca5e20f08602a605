/*
 * Holds a player's health and at most one status (normal, on fire, frozen or poisoned), applies
 * incoming damage and picks which P_Dead death routine to call. Hitboxes call TakeDamage,
 * TakeDamageFromSword and TakeExplosionDamage, and ChangeEnemyState then starts a status. Update
 * counts the status timer down and applies fire or poison damage each frame until the matching Un
 * method restores normal. Freezing swaps the body sprites and pauses the weapon controller chosen
 * for single or two-player mode. Heals arrive through static events.
 */
using UnityEngine;

public class PlayerHPD : MonoBehaviour {

	public ParticleSystem heal_Particle;

	[Header("Health and health states")]
	public float hp;
	public float max_hp;
	public enum states {normal, on_fire, frozen, poisoned};
	public states current_state = states.normal;
	
	public Animator anim;

	private float burning_time;
	private float freezing_time;
	private float poisoning_time;

	private GameObject poison;

	public Transform body_trs;

	public SpriteRenderer[] body_sprites;

	public AudioClip head_shot_sound;
	public AudioClip[] impact_sounds;
	public AudioClip heal_sound;

	public bool isDead;
	public HelmetController helmet;

	private P_Dead p_dead;

	public PlayerWeaponController player_weapon_controller;

	public bool use_in_two_players_mode;
	public PlayerWeaponController_TwoPlayers player_weapon_controller_two_players;


	void OnEnable()
	{
		// Handlers are added while enabled and removed in OnDisable, so a disabled player gets no
		// heals. Each event binds whichever DoHeal overload fits its delegate type.
		BonusHP.OnHit += DoHeal;
		BonusHeart.OnHit += DoHeal;
		HelmetController.OnHit += DoHeal;
	}

	void OnDisable()
	{
		BonusHP.OnHit -= DoHeal;
		BonusHeart.OnHit -= DoHeal;
		HelmetController.OnHit -= DoHeal;
	}

	// Use this for initialization
	void Awake () {
		
		p_dead = transform.GetComponent<P_Dead>();
	}

	void Start () {
		
		//назначить компонент для режима с двумя игроками
		if(use_in_two_players_mode == false)
		{
			player_weapon_controller = GetComponent<PlayerWeaponController>();
		}
		else
		{
			player_weapon_controller_two_players = GetComponent<PlayerWeaponController_TwoPlayers>();
		}

		// The inspector hp becomes the maximum, so heals restore the starting health unless
		// AddHealth raised it.
		max_hp = hp;
	}
	
	//проверка состояния, таймеры горения, заморозки, отравления
	void Update () {

		if(isDead)
		{
			return;
		}

		if(current_state == states.on_fire)
		{
			if(burning_time > 0)
			{
				burning_time -= Time.deltaTime;
				// Fire costs 2 hp per second for 2 seconds, about 4 hp in total; poison below
				// costs 4 per second for 1 second, also about 4.
				TakeDamageFromFire(2f);
			}
			else
			{
				UnBurnEnemy();
			}
		}

		if(current_state == states.frozen)
		{
			if(freezing_time > 0)
			{
				freezing_time -= Time.deltaTime;
			}
			else
			{
				UnFreezeEnemy();
			}
		}

		if(current_state == states.poisoned)
		{
			if(poisoning_time > 0)
			{
				poisoning_time -= Time.deltaTime;
				TakeDamageFromPoison(4f);
			}
			else
			{
				UnPoisonEnemy();
			}
		}

	}


	public void TakeDamageFromSword(Transform body_part, Vector2 point, float arrow_z, float damage, int damage_type)
	{
		if(current_state != states.frozen)
		{
			GameObject orange_blood = Instantiate(Effects.instance.blood_particles[3],point,transform.rotation);
			orange_blood.transform.rotation = Quaternion.Euler(new Vector3(arrow_z,-90f,0f));
			orange_blood.transform.SetParent(body_part);
		}

		// The impact sound and blood still play after death; only the hp change stops once isDead
		// is set.
		SoundEffects.instance.PlayImpactSound(body_part.name);

		if(isDead)
		{
			return;
		}
		hp -= damage;
		if(hp <= 0f)
		{
			Dead();
		}
	}

	//получить урон
	public void TakeDamage(Transform body_part, Transform blade, float arrow_z, float damage, int damage_type)
	{
		SoundEffects.instance.PlayImpactSound(body_part.name);

		// Freeze hits (type 2) and frozen bodies spawn no blood.
		if(current_state != states.frozen && damage_type != 2)
		{
			Effects.instance.SpawnBlood(body_part, blade, arrow_z);
		}

		if(isDead)
		{
			return;
		}

		//если попадание в голову в режиме с двумя игроками
		if(use_in_two_players_mode == true && body_part.name == "head")
		{
			Effects.instance.ShowHeadShotEffect(new Vector2(body_part.position.x - 3f, body_part.position.y + 1f));
		}


		hp -= damage;
		
		if(hp <= 0f)
		{
			// A lethal freeze hit on an unfrozen body freezes it instead. hp stays at or below
			// zero, so when freezing_time runs out, UnFreezeEnemy calls Dead and the frozen death
			// plays.
			if(damage_type == 2 && current_state != states.frozen)
			{
				FreezeEnemy();
			}
			else
			{
				Dead();
			}

		}
		else
		{
			ChangeEnemyState(damage_type);
		}
	}

	//смерть
	void Dead()
	{
		if(current_state == states.frozen)
		{
			p_dead.FrozenDead();
		}
		else
		{
			p_dead.Dead();
		}
		
	}

	public void TakeExplosionDamage()
	{
		if(isDead)
		{
			return;
		}
		Player_statistics.ArrowHit(true,false,false);

		if(current_state == states.frozen)
		{
			p_dead.FrozenDead();
		}
		else
		{
			p_dead.DeadFromExplosion();
		}
	}

	void ChangeEnemyState(int damage_type)
	{
		if(damage_type == 0)
		{
			return;
		}
		else if(damage_type == 1)
		{
			BurnEnemy();
		}
		else if(damage_type == 2)
		{
			FreezeEnemy();
		}
		else if(damage_type == 3)
		{
			PoisonEnemy();
		}
	}


	void BurnEnemy()
	{

		// A second burn only refreshes the timer; InstantlyBurnEnemy keeps the running timer and
		// returns.
		if(current_state == states.on_fire)
		{
			burning_time = 2f;
			return;
		}

		if(current_state == states.poisoned)
			UnPoisonEnemy();
		current_state = states.on_fire;
		burning_time = 2f;
	}

	public void InstantlyBurnEnemy()
	{
		if(current_state == states.on_fire)
		{
			return;
		}
		if(current_state == states.poisoned)
			UnPoisonEnemy();
		current_state = states.on_fire;
		burning_time = 2f;

		Instantiate(Effects.instance.instantly_burn_fire,body_trs.position,body_trs.rotation,body_trs);

	}

	void UnBurnEnemy()
	{
		current_state = states.normal;
	}

	void TakeDamageFromFire(float damage)
	{
		if(isDead)
		{
			return;
		}
		hp -= damage * Time.deltaTime;
		if(hp <= 0)
		{
			p_dead.FireDead();
		}
	}


	public void InstantlyFreezeEnemy()
	{
		if(current_state == states.frozen)
		{
			return;
		}

		// Dropping hp to 2 means any later hit of 2 or more reaches zero while frozen and takes
		// the frozen death.
		hp = 2f;
		FreezeEnemy();
	}


	void FreezeEnemy()
	{
		if(current_state == states.poisoned)
			UnPoisonEnemy();
		current_state = states.frozen;

		// A repeated freeze hit runs this again and refreshes the timer to 2 seconds.
		freezing_time = 2f;


		//меняем спрайты
		body_sprites[0].sprite = Effects.instance.ice_body_sprite_for_spearman;
		// Sprite 0 takes the spearman ice body. The others take the same index in
		// Effects.ice_body_sprites, so the arrays must line up; null entries are skipped.
		for(int i = 1; i < body_sprites.Length; i++)
		{
			if(body_sprites[i] != null)
			{
				body_sprites[i].sprite = Effects.instance.ice_body_sprites[i];
			}
		}


		//отправляем в контроллер игрока, чтобы не было стрельбы
		if(use_in_two_players_mode == false)
		{
			player_weapon_controller.Freeze();
		}
		else
		{
			player_weapon_controller_two_players.Freeze();
		}


		SoundEffects.instance.PlayFreezeSound();

	}

	void UnFreezeEnemy()
	{
		// A body that reached zero hp while frozen dies here instead of thawing.
		if(hp <= 0f)
		{
			Dead();
			return;
		}

		current_state = states.normal;

		//меняем спрайты
		body_sprites[0].sprite = Effects.instance.body_sprite_for_spearman;
		for(int i = 1; i < body_sprites.Length; i++)
		{
			if(body_sprites[i] != null)
			{
				body_sprites[i].sprite = Effects.instance.body_sprites[i];
			}
		}


		//отправляем в контроллер игрока, чтобы стрелять снова
		if(use_in_two_players_mode == false)
		{
			player_weapon_controller.UnFreeze();
		}
		else
		{
			player_weapon_controller_two_players.UnFreeze();
		}
	}


	public void PoisonEnemy(){

		if(isDead)
		{
			return;
		}
		if(current_state == states.poisoned)
		{
			return;
		}

		current_state = states.poisoned;
		// Unlike burning, a second poison hit does not refresh this 1 second timer.
		poisoning_time = 1f;

		poison = Instantiate(Effects.instance.poison_effect,body_trs.position,body_trs.rotation,body_trs);

	}

	void UnPoisonEnemy()
	{
		current_state = states.normal;
		Destroy(poison);
	}

	void TakeDamageFromPoison(float damage)
	{
		if(isDead)
		{
			return;
		}
		hp -= damage * Time.deltaTime;
		if(hp <= 0)
		{
			// The poison effect is removed before PoisonDead runs.
			UnPoisonEnemy();
			p_dead.PoisonDead();
		}
	}




	

	void DoHeal()
	{
		if(isDead)
		{
			return;
		}

		//если режим для двух игроков
		if(use_in_two_players_mode == true)
		{
			// In two-player mode this overload does nothing; only DoHeal(float) can heal.
			return;
		}

		// A heal restores max_hp and destroys child objects tagged e_arrow; at full health the
		// pickup gives 5 coins instead.
		if(hp < max_hp)
		{
			Instantiate(heal_Particle, transform.position, heal_Particle.transform.rotation);

			hp = max_hp;
			if(GlobalVariables.Sound)
			{
				AudioSource.PlayClipAtPoint(heal_sound, Vector3.zero);
			}
				
			//уничтожить все отравленные стрелы и стрелы замерзания
			Transform[] all_arrows = GetComponentsInChildren<Transform>();
			foreach(Transform arrow in all_arrows)
			{
				if(arrow.tag == "e_arrow")
				{
					Destroy(arrow.gameObject);
				}
			}
		}
		else
		{
			// Монетка
			GameInventoryPanel.instance.AddCoins(5);
		}
	}


	//восстановление здоровья в режиме с двумя игроками (если попали с правильной стороны)
	void DoHeal(float bullet_velocity_x)
	{
		if(isDead)
		{
			return;
		}

		//если игрок в режиме для одного игрока
		if(use_in_two_players_mode == false)
		{
			DoHeal();
			return;
		}

		//попали с нужной стороны (если стрела игрока 1 полетела вправо или стрела игрока 2 полетела влево)
		if((player_weapon_controller_two_players.player_number == 1 && bullet_velocity_x > 0f) || (player_weapon_controller_two_players.player_number == 2 && bullet_velocity_x < 0f))
		{

			if(hp < max_hp)
			{
				Instantiate(heal_Particle, transform.position, heal_Particle.transform.rotation);

				hp = max_hp;
				if(GlobalVariables.Sound)
				{
					AudioSource.PlayClipAtPoint(heal_sound, Vector3.zero);
				}
					
				//уничтожить все отравленные стрелы и стрелы замерзания
				Transform[] all_arrows = GetComponentsInChildren<Transform>();
				foreach(Transform arrow in all_arrows)
				{
					if(arrow.tag == "e_arrow")
					{
						Destroy(arrow.gameObject);
					}
				}
			}

		}
	}


	public void AddHealth(int value)
	{
		if(use_in_two_players_mode == false)
		{
			// For example, 60 of 100 plus 20 gives 80 of 120; in two-player mode the call is
			// ignored.
			hp += value;
			max_hp += value;
		}
	}


}
