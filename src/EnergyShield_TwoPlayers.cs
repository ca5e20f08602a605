using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Two-player shield with the same hit rules. It sends no notice on deactivation, can appear
/// instantly, and can measure hit angles from the left for player 2.
/// </summary>
public class EnergyShield_TwoPlayers : MonoBehaviour 
{
	public float life_time; 	//время жизни
	public int hp; 				//максимальное количество жизней
	public int current_hp; 			//текущее количество жизней
	public bool is_active; 	//активность энергокупола

	public ParticleSystem EffectOnCollision; //эффект при попадании стрелы

	public ParticleSystem EffectOnCollision_2;  //эффект при отражении от стрелы

	public ParticleSystem collition_effect; //эффект при попадании снаряда

	public ParticleSystem collition_effect_2; //эффект при попадании снаряда (когда энергокупол отражает)

	public AudioClip[] impact_sounds;			//Звуки попадания

	//признак щита игрока
	public bool is_player_shield;

	public Collider2D shield_coll;			//коллайдер щита
	public bool is_reflects_arrows = false;	//отражает ли стрелы
	public Sprite reflecting_sprite;		//спрайт отражающего щита

	private Rigidbody2D other_rgb;			//Твердое тело стрелы

	public bool use_for_player_2;
	float angle2;

	private void Start () 
	{
		
	}

	//Сделать щит отражающим
	public void MakeReflecting () 
	{
		GetComponent<SpriteRenderer>().sprite = reflecting_sprite;
		is_reflects_arrows = true;

		life_time += 3;
	}

	//Активировать энергокупол
	public void ActivateImmediately() 
	{
		// Turns the object on and sets full scale without a tween, for shields that start hidden.
		gameObject.SetActive(true);
		current_hp = hp;

		transform.localScale = Vector3.one;

		is_active = true;
		shield_coll.enabled = true;

		// Each activation schedules its own deactivation after life_time seconds.
		DOVirtual.DelayedCall (life_time, () => {
			Deactivate ();
		});
	}

	//Активировать энергокупол
	public void Activate () 
	{
		current_hp = hp;

		transform.DOScale (1, 0.3f).SetEase (Ease.OutBounce);

		is_active = true;
		shield_coll.enabled = true;

		DOVirtual.DelayedCall (life_time, () => {
			Deactivate ();
		});
	}

	//Деактивировать энергокупол
	public void Deactivate () 
	{
		is_active = false;

		transform.DOScale (0, 0.3f).SetEase (Ease.InBack).OnComplete (()=>
			{
				shield_coll.enabled = false;
			});

	}

	//Столкнулся с триггером
	private void OnTriggerEnter2D (Collider2D other)
	{
		// An Arrow-tagged collider counts only if its parent is tagged e_arrow. A collider tagged
		// e_arrow counts directly.
		if (other.CompareTag ("Arrow") && other.transform.parent != null) 
		{
			if (other.transform.parent.CompareTag ("e_arrow")) {
				CollideWithArrow (other);

				GetAngle (other.transform.position);
			}	
		} else if (other.CompareTag ("e_arrow")) {
			CollideWithArrow (other);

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
			if(other.transform.parent == null)		//если у стрелы нет родителя (нет народителя у всех стрел, кроме AOE)
			{
				Destroy(other.gameObject);		//удалить саму стрелу
			}else{
				// Destroying the parent removes the whole AOE projectile.
				Destroy(other.transform.parent.gameObject);		//удалить родителя (нужно для AOE)
			}

		}else{						//если щит имеет отражение стрелы
			Instantiate(collition_effect_2,other.transform.position,other.transform.rotation);		//создать эффект при соударении

			other_rgb = (other.transform.parent != null ? other.transform.parent : other.transform).GetComponent<Rigidbody2D>();
			// The arrow's velocity is reversed with its speed scaled by 0.9 to 1.1.
			other_rgb.velocity = -other_rgb.velocity * Random.Range(0.9f, 1.1f);		//отразить скорость стрелы
		}

		// Arrows are still blocked after deactivation, but hp only drops while active.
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

		// Player 2 faces the other way, so the angle is measured from local -x. A hit straight
		// ahead gives 0 for either player.
		if (use_for_player_2) angle2 = Vector3.Angle (transformed_a, new Vector3 (-1f, 0, 0));
		else angle2 = Vector3.Angle(transformed_a, new Vector3(1f,0,0));

		// Flipping the sign gives -180 to 180.
		if (transformed_a.y > 0)
		{
			angle2 *= -1;
		}

		if (is_reflects_arrows) 
		{
			// startRotation is in radians.
			EffectOnCollision_2.startRotation = angle2 * Mathf.Deg2Rad;

			Instantiate (EffectOnCollision_2, transform.position, EffectOnCollision_2.transform.rotation, transform);
		} else {
				EffectOnCollision.startRotation = angle2 * Mathf.Deg2Rad;

				Instantiate (EffectOnCollision, transform.position, EffectOnCollision.transform.rotation, transform);
		}
	}
}
