/*
 * Moves an enemy to x = -15.5 over a fixed duration and plays one random attack animation, with no
 * repeat loop or shield handling.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class SwordsmanMove_old : MonoBehaviour
{
    private E_hp hp;

    public AudioClip[] attack_sounds;

    public float walk_speed;
    public float run_speed;

    void Start()
    {
        hp = transform.GetComponent<E_hp>();

        StartMove();
    }

    void StartMove()
    {
        // Duration is 45.5 / run_speed whatever the start x, so run_speed matches the actual speed
        // only when the enemy starts 45.5 units away, at x = 30.
        float duration = 45.5f / run_speed;

        transform.DOMoveX(-15.5f, duration).SetEase(Ease.Linear).OnComplete(Attack);
    }

    void Attack()
    {
        if(SingleGameController_1.instance.isPlayerDead)
        {
            // Calling Attack again on completion re-checks the player every 2 seconds once the
            // enemy has reached x = -30.
            transform.DOMoveX(-30f, 2f).SetEase(Ease.Linear).OnComplete(Attack);

            return;
        }

        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(attack_sounds[UnityEngine.Random.Range(0, attack_sounds.Length)], Vector3.zero);
        }

        if (UnityEngine.Random.value > 0.5f)
        {
            hp.anim.SetTrigger("attack_1");
        }
        else
        {
            hp.anim.SetTrigger("attack_2");
        }
    }

    public void StopMove()
    {
        transform.DOKill();
    }
}
