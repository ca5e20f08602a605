/*
 * Drives a sword enemy with DOTween. With a shield it walks to target_pos_x; without one it runs.
 * It then plays a random attack animation through the E_hp animator. BreakShield switches a
 * shielded walker to running.
 */
using UnityEngine;
using DG.Tweening;

public class SwordsmanWithShield_test : MonoBehaviour {

	private E_hp hp;

	public AudioClip[] attack_sounds;

	public float walk_speed;
	public float run_speed;
	public bool with_shield;

	public float target_pos_x;

	// Use this for initialization
	void Start () {

		hp = transform.GetComponent<E_hp>();

		//с щитом идет шагом, без щита бежит
		if(with_shield)
		{
			Walk();
		}
		else
		{
			Run();
		}

	}


	void Walk()
	{
		Debug.Log("Walk");
		//анимация
		hp.anim.SetTrigger("walk");

		//время
		float time = -(target_pos_x - transform.position.x) / walk_speed; 

		Debug.Log("time = " + time);

		//движение
		transform.DOKill();
		// The duration is distance over speed for a leftward move, e.g. x 10, target -2 and
		// walk_speed 4 give 3 seconds. DOKill first cancels any running move so two tweens never
		// overlap.
		transform.DOMoveX(target_pos_x,time).SetEase(Ease.Linear).OnComplete(StartAttack);
	}

	//бежит без шитка и атакует
	void Run()
	{
		Debug.Log("run");
		//анимация
		hp.anim.SetTrigger("run");

		//время
		float time = -(target_pos_x-transform.position.x) / run_speed;
		Debug.Log("time = " + time);

		//движение
		transform.DOKill();
		transform.DOMoveX(target_pos_x,time).SetEase(Ease.Linear).OnComplete(StartAttack);

	}

	//начало атаки
	void StartAttack()
	{
		//если игрок мертв
		if(SingleGameController_1.instance.isPlayerDead)
		{
			// If the player is already dead, the enemy keeps moving to x -30 over 2 seconds and
			// then plays a plain attack.
			transform.DOMoveX(-30f,2f).SetEase(Ease.Linear).OnComplete(Attack);
			return;
		}

		//звук
		if(GlobalVariables.Sound)
		{
			AudioSource.PlayClipAtPoint(attack_sounds[Random.Range(0,attack_sounds.Length)], Vector3.zero);
		}


		//атака
		if(with_shield)
		{
			Attack_with_shield();
		}
		else
		{
			Attack();
		}
		
	}

	//атака без шитка
	void Attack()
	{
		//атака
		if(Random.value > 0.5f)
		{
			hp.anim.SetTrigger("attack_1");
		}
		else
		{
			hp.anim.SetTrigger("attack_2");
		}
	}

	//с шитком
	void Attack_with_shield()
	{
		if(Random.value > 0.5f)
		{
			hp.anim.SetTrigger("attack_with_shield_1");
		}
		else
		{
			hp.anim.SetTrigger("attack_with_shield_2");
		}
	}

	//уничтожился щит
	public void BreakShield()
	{
		transform.DOKill();
		hp.anim.SetTrigger("break_shield");
		// Clearing with_shield makes the next StartAttack use the shieldless attacks; Run restarts
		// from the current x after 0.5 seconds.
		with_shield = false;
		Invoke("Run",0.5f);
	}

	//остановится
	public void StopMove()
	{
		transform.DOKill();
	}

}
