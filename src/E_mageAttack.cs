using UnityEngine;

/// <summary>
/// A mage's attack (E_dead stops it with KillEnemy). Every few seconds it casts its fireball
/// (FireballController; the plain, ice or black-hole kind is the prefab's explosion) from each cast
/// point toward the player; a frozen mage casts nothing. A mage with a shield raises its
/// E_EnergyShield at the start.
/// </summary>
public class E_mageAttack : MonoBehaviour
{
    public GameObject fireball;
    public Transform[] cast_points;
    public float fireball_speed;
    public float minAttackDelay;
    public float maxAttackDelay;

    public E_EnergyShield energy_shield;
    public float energy_shield_life_time;

    private E_hp hp;
    private Transform target;
    private bool is_dead;

    void Start()
    {
        hp = GetComponent<E_hp>();
        target = SingleGameController_1.instance.player.transform;

        if (energy_shield != null)
        {
            energy_shield.SetLifeTime(energy_shield_life_time);
            energy_shield.Activate();
        }

        Invoke("Attack", Random.Range(minAttackDelay, maxAttackDelay));
    }

    void Attack()
    {
        if (is_dead || SingleGameController_1.instance.isPlayerDead)
        {
            return;
        }

        if (hp.current_state != E_hp.states.frozen)
        {
            foreach (Transform point in cast_points)
            {
                GameObject f = Instantiate(fireball, point.position, point.rotation);
                f.GetComponent<Rigidbody2D>().velocity = ((Vector2)(target.position - point.position)).normalized * fireball_speed;
            }
        }

        Invoke("Attack", Random.Range(minAttackDelay, maxAttackDelay));
    }

    public void KillEnemy()
    {
        is_dead = true;
        CancelInvoke("Attack");

        if (energy_shield != null)
        {
            energy_shield.Deactivate();
        }
    }
}
