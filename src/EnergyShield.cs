using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Shield that either destroys or reflects enemy arrows. Each hit while active costs one hp, and
/// the shield deactivates at zero hp or after life_time seconds.
/// </summary>
public class EnergyShield : MonoBehaviour 
{
	public float life_time; 	//время жизни
	public int hp; 				//количество жизней
	public int current_hp; 	//количество жизней
	public bool is_active; 		//активность энергокупола

	public ParticleSystem  EffectOnCollision;
	public ParticleSystem EffectOnCollision_2; //эффект при отражении от стрелы

	public ParticleSystem collition_effect; //эффект при попадании снаряда
	public ParticleSystem collition_effect_2; //эффект при попадании снаряда (когда энергокупол отражает)

	public AudioClip[] impact_sounds;			//Звуки попадания

	//щит игрока: при деактивации сообщает об этом умениям игрока
	public bool is_player_shield; 
	public PlayerSkills player_skills; //скелт игрока

	public Collider2D shield_coll;			//коллайдер щита
	public bool is_reflects_arrows = false;	//отражает ли стрелы
	public Sprite reflecting_sprite;		//спрайт отражающего щита

	private Rigidbody2D other_rgb;			//Твердое тело стрелы
	private Tween deactivation;			//отложенная деактивация

	private void Start () 
	{
		
	}

	//Сделать щит отражающим
	public void MakeReflecting () 
	{
		GetComponent<SpriteRenderer>().sprite = reflecting_sprite;
		is_reflects_arrows = true;

		// The extra 3 seconds apply only from the next Activate, because the deactivation delay is
		// read when it is scheduled.
		life_time += 3;
	}

	//Активировать энергокупол
	public void Activate () 
	{
		current_hp = hp;

		transform.DOScale (1, 0.3f).SetEase (Ease.OutBounce);

		is_active = true;
		shield_coll.enabled = true;

		// The delay is fixed here. Deactivate runs after life_time seconds unless hits already
		// shut the shield down (Deactivate kills this call).
		deactivation = DOVirtual.DelayedCall (life_time, () => {
			Deactivate ();
		});
	}

	//Деактивировать энергокупол
	public void Deactivate () 
	{
		deactivation.Kill ();
		is_active = false;

		// The collider stays on until the 0.3 s shrink ends, so arrows can still hit during it.
		// Those hits cost no hp.
		transform.DOScale (0, 0.3f).SetEase (Ease.InBack).OnComplete (()=>
			{
				shield_coll.enabled = false;
			});

		if (is_player_shield) 
		{
			player_skills.EnergyShieldDeactivated ();
		}
	}

	//Столкнулся с триггером
	private void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "e_arrow") //если столкнулся со стрелой
		{
			CollideWithArrow (other);

			// This runs after CollideWithArrow. Destroy only takes effect at the end of the frame,
			// so the arrow's position is still readable here.
			GetAngle (other.transform.position);
		}


	}

	//Столкнулся со стрелой
	private void CollideWithArrow (Collider2D other) 
	{
		if (GlobalVariables.Sound)
			AudioSource.PlayClipAtPoint (impact_sounds [Random.Range (0, impact_sounds.Length)], Vector3.zero);
		
		if(!is_reflects_arrows)		//если щит обычный (без отражения стрелы)
		{
			Instantiate(collition_effect,other.transform.position,other.transform.rotation);		//создание эффекта при соударении
			// An AOE arrow's collider sits on a child object, so its parent is destroyed to remove
			// the whole projectile.
			if(other.transform.parent == null)		//если у стрелы нет родителя (нет народителя у всех стрел, кроме AOE)
			{
				Destroy(other.transform.gameObject);		//удалить саму стрелу
			}else{
				Destroy(other.transform.parent.gameObject);		//удалить родителя (нужно для AOE)
			}

		}else{						//если щит имеет отражение стрелы
			Instantiate(collition_effect_2,other.transform.position,other.transform.rotation);		//создать эффект при соударении

			other_rgb = (other.transform.parent != null ? other.transform.parent : other.transform).GetComponent<Rigidbody2D>();
			// The arrow's velocity is reversed and its speed scaled by 0.9 to 1.1. For example,
			// speed 10 comes back at 9 to 11.
			other_rgb.velocity = -other_rgb.velocity * Random.Range(0.9f, 1.1f);		//отразить скорость стрелы
		}

		// Arrows are still blocked while the shield shrinks, but hp only counts down while active.
		if (!is_active)
			return;

		current_hp--;			//отобрать у щита одно хп

		if (current_hp <= 0)	//если HP
		{
			Deactivate ();
		}
	}

	//Получить угол 
	private void GetAngle(Vector3 a)
	{
		Vector3 transformed_a = transform.InverseTransformPoint(a);
		// Vector3.Angle gives 0 to 180. The sign flip below makes it -180 to 180 around local +x,
		// so a hit at local (0,1) gives -90.
		float angle = Vector3.Angle(transformed_a, new Vector3(1f,0,0));

		if (transformed_a.y > 0)
		{
			angle *= -1;
		}

		if (is_reflects_arrows) 
		{
			// startRotation is in radians and is set before instantiating so the clone uses it.
			// The effect is parented so it moves with the shield.
			EffectOnCollision_2.startRotation = angle * Mathf.Deg2Rad;

			Instantiate (EffectOnCollision_2, transform.position, EffectOnCollision_2.transform.rotation, transform);
		} else {
				EffectOnCollision.startRotation = angle * Mathf.Deg2Rad;

				Instantiate (EffectOnCollision, transform.position, EffectOnCollision.transform.rotation, transform);
		}
	}
}
