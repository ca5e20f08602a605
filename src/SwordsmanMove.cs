/*
 * Drives a sword-carrying enemy. It walks or runs along x to a point just right of the player,
 * then attacks on a one-second loop until the player or the enemy dies. Movement is a DOTween
 * tween whose completion calls StartAttack, and the loop runs through Invoke and CancelInvoke on
 * RepeatAttack. BreakShield, Freeze, UnFreeze and KillEnemy stop or restart that tween and change
 * the shield flag and animator. KillEnemy also hands the sword and shield over to physics.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class SwordsmanMove : MonoBehaviour
{
    private E_hp hp;

    //tex: Attack sounds
    public AudioClip[] attack_sounds;
    //tex: Movement speed
    public float walk_speed;
    public float run_speed;

    //does it have the shield
    public bool with_shield;

    //tex: target position of the movement
    private float target_pos_x;

    public Rigidbody2D sword_rgb;
    public Rigidbody2D shield_rgb;

    public Rigidbody2D L_arm_part;
    public Rigidbody2D R_arm_part;

    public CapsuleCollider2D sword_capsule_coll_2d;

    public bool sword_in_right_hand;

    //tex: Starting the movement process
    private void Start()
    {
        // The stop point is 3 units right of the player's x at spawn time and is not updated if
        // the player moves.
        target_pos_x = SingleGameController_1.instance.player.transform.position.x + 3f;
        hp = transform.GetComponent<E_hp>();

        if (with_shield)
        {
            Walk();
        }
        else
            Run();
     }

    private void Walk()
    {
        hp.anim.SetTrigger("walk");

        // Duration is distance over speed, with the sign flipped for an approach from the right.
        // For example, x = 10, target = -5 and walk_speed = 2 give -(-15)/2 = 7.5 seconds. If the
        // enemy is already at the target, duration is 0 and StartAttack follows at once.
        float duration = -(target_pos_x - transform.position.x) / walk_speed;

        // Killing any running tween first keeps two moves from fighting over x.
        transform.DOKill();

        transform.DOMoveX(target_pos_x, duration).SetEase(Ease.Linear).OnComplete(StartAttack);
    }

    private void Run()
    {
        // Run is also reached from the delayed Invoke in BreakShield and from UnFreeze, so it
        // refuses to start a move on a dead or frozen enemy.
        if (hp.isDead || hp.current_state == E_hp.states.frozen)
        {
            return;
        }

        hp.anim.SetTrigger("run");

        float duration = -(target_pos_x - transform.position.x) / run_speed;

        transform.DOKill();

        transform.DOMoveX(target_pos_x, duration).SetEase(Ease.Linear).OnComplete(StartAttack);
    }

    //tex: Last movement completed - move completed
    void StartAttack()
    {
        if (SingleGameController_1.instance.isPlayerDead)
        {
            // With the player dead, the enemy moves to x = -29.5 over 2 seconds and plays one
            // attack animation, without starting the repeat loop.
            transform.DOMoveX(-29.5f, 2f).SetEase(Ease.Linear).OnComplete(Attack);

            return;
        }

        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(attack_sounds[UnityEngine.Random.Range(0, attack_sounds.Length)], Vector3.zero);
        }

        ActivateSwordCollider();

        if (with_shield)
        {
            Attack_with_shield();
        }
        else
        {
            Attack();
        }

        // Cancelling first means that reaching the target again, for example after UnFreeze, does
        // not run two overlapping attack loops.
        CancelInvoke("RepeatAttack");
        Invoke("RepeatAttack", 1f);
    }

    public void ActivateSwordCollider()
    {
        sword_capsule_coll_2d.enabled = true;
    }

    private void Attack()
    {
        if (UnityEngine.Random.value > 0.5f)
        {
            hp.anim.SetTrigger("attack_1");
        }
        else
        {
            hp.anim.SetTrigger("attack_2");
        }
    }

    private void Attack_with_shield()
    {
        if (UnityEngine.Random.value > 0.5f)
        {
            hp.anim.SetTrigger("attack_with_shield_1");
        }
        else
        {
            hp.anim.SetTrigger("attack_with_shield_2");
        }
    }

    private void RepeatAttack()
    {
        if (SingleGameController_1.instance.isPlayerDead || hp.isDead)
        {
            return;
        }

        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(attack_sounds[UnityEngine.Random.Range(0, attack_sounds.Length)], Vector3.zero);
        }

        if (with_shield)
        {
            Attack_with_shield();
        }
        else
        {
            Attack();
        }

        // Reschedules itself; only Freeze or one of the death checks above ends the loop.
        Invoke("RepeatAttack", 1f);
    }

    public void BreakShield()
    {
        if (!with_shield)
        {
            return;
        }

        with_shield = false;

        //stop moving!
        transform.DOKill();

        hp.anim.SetBool("with_shield", false);

        // A frozen enemy keeps its pose; UnFreeze later calls Run because with_shield is now
        // false.
        if (hp.current_state != E_hp.states.frozen)
        {
            hp.anim.SetTrigger("break_shield");

            Invoke("Run", 0.4f);
        }
    }

    public void StopMove()
    {
        //tex: Cause stop
        transform.DOKill();
    }

    public void Freeze()
    {
        StopMove();
        CancelInvoke("RepeatAttack");
    }

    public void UnFreeze()
    {
        if (with_shield)
        {
            Walk();
        }
        else
            Run();
    }

    public void KillEnemy()
    {
        StopMove();

        if (hp.current_state == E_hp.states.frozen)
        {
            ReleaseSword();
            ReleaseShield();
        }
        else
        {
            // Unfrozen deaths release each weapon after its own random delay of 0.1 to 0.3
            // seconds, while frozen ones release both at once.
            Invoke("ReleaseSword", UnityEngine.Random.Range(0.1f, 0.3f));

            if (with_shield)
            {
                Invoke("ReleaseShield", UnityEngine.Random.Range(0.1f, 0.3f));
            }
        }
    }

    private void ReleaseSword()
    {
        if (sword_rgb == null)
        {
            return;
        }

        sword_rgb.GetComponent<Transform>().SetParent(null);
        sword_rgb.isKinematic = false;

        sword_capsule_coll_2d.enabled = true;
        sword_capsule_coll_2d.isTrigger = false;
        // Once unparented and non-kinematic, the sword becomes a solid physics body on layer 17.
        sword_rgb.gameObject.layer = 17;

        if (sword_in_right_hand)
        {
            // The sword inherits the velocity of the arm that holds it.
            sword_rgb.velocity = R_arm_part.velocity;
        }
        else
        {
            sword_rgb.velocity = L_arm_part.velocity;
        }
    }

    public void ReleaseShield()
    {
        // After the shield breaks, with_shield is false, so a broken shield is never released
        // again.
        if (!with_shield)
        {
            return;
        }

        if (shield_rgb == null)
        {
            return;
        }

        shield_rgb.GetComponent<Transform>().SetParent(null);
        shield_rgb.isKinematic = false;

        // The shield always takes the left arm's velocity, whichever hand holds the sword.
        shield_rgb.velocity = L_arm_part.velocity;
    }
}
