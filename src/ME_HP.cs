/*
 * Tracks an enemy's health and drives its death. Awake gathers every rigidbody under body_rgd and
 * freezes their rotation. TakeDamage subtracts damage, and at zero or below it calls Dead once.
 * Dead unfreezes the bodies, makes the main body non-kinematic, stops the aiming, requests a
 * replacement on the same side and destroys the enemy after four seconds.
 */
using UnityEngine;

public class ME_HP : MonoBehaviour
{
    public Rigidbody2D[] rgd_bodies;
    public ME_Aiming enemy_aiming;
    public float hp;
    public Rigidbody2D body_rgd;

    /// <summary>
    /// Blocks further damage after death, so Dead and the respawn request run only once.
    /// </summary>
    bool isDead;

    public AudioClip head_shot_sound;
    public AudioClip[] impact_sounds;
    public AudioClip[] dead_sounds;

    private void Awake()
    {
        rgd_bodies = body_rgd.GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].freezeRotation = true;
        }
    }

    void Start()
    {

    }

    public void TakeDamage(float damage)
    {
        if (isDead)
            return;

        hp -= damage;
        if (hp <= 0)
        {
            Dead();
        }
    }
    public void PlayImpactSound(int type)
    {
        // Type 1 plays the head-shot clip and type 2 plays a random impact clip; any other value
        // plays nothing.
        if (!GlobalVariables.Sound) return;

        if (type == 1)
        {
            AudioSource.PlayClipAtPoint(head_shot_sound, Vector3.zero);

        }
        else if (type == 2)
        {
            // Random.Range with int arguments excludes the maximum, so three clips give an index
            // of 0, 1 or 2.
            AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
        }
    }
    void Dead()
    {
        isDead = true;
        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].freezeRotation = false;
        }
        body_rgd.isKinematic = false;
        enemy_aiming.KillEnemy();
        ME_Spawner.instance.SpawnNewEnemy(enemy_aiming.is_left_enemy);
        Destroy(gameObject, 4);
    }
    void PlayDeadSounds()
    {
        if (!GlobalVariables.Sound) return;

        AudioSource.PlayClipAtPoint(dead_sounds[Random.Range(0, dead_sounds.Length)], Vector3.zero);
    }
}
