/*
 * Holds player one's hit points and reacts to damage, healing and death. TakeDamage lowers hp and
 * animates the slider. At zero or below, Dead lets the body's rigidbodies rotate, makes body_rgd
 * dynamic, calls KillPlayer on the aiming script, notifies the game controller and drops the
 * helmet. While the component is enabled, BonusHP.OnHit heals, and isDead blocks every later heal
 * or hit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Player_HP_K : MonoBehaviour
{
    public static Player_HP_K Instance { get; set; }

    public ParticleSystem heal_Particle;
    public Rigidbody2D[] rgd_bodies;
    public Player_Aiming_K player_aiming;
    public float hp;
    public Rigidbody2D body_rgd;

    public AudioClip head_shot_sound;
    public AudioClip[] impact_sounds;
    public AudioClip heal_sound;

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps the static event from
        // calling a disabled or destroyed player.
        BonusHP.OnHit += DoHeal;
    }
    void OnDisable()
    {
        BonusHP.OnHit -= DoHeal;
    }


    void Awake()
    {
        // Every Rigidbody2D on this object and its children starts with rotation frozen, so the
        // body holds its pose until Dead releases it.
        rgd_bodies = GetComponentsInChildren<Rigidbody2D>();

        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].freezeRotation = true;
        }
    }
    void Start()
    {
        Instance = this;
    }

    bool isDead;
    void DoHeal()
    {
        if (isDead) return;
        // Healing works only below 4 and sets hp to 4 instead of adding to it. At 4 or more,
        // nothing happens, including no particle and no sound.
        if (hp < 4)
        {
            Instantiate(heal_Particle, transform.position, heal_Particle.transform.rotation);
            hp = 4;
            scb_one_player.DOValue(hp, 0.5f);

            if (GlobalVariables.Sound)
                AudioSource.PlayClipAtPoint(heal_sound, Vector3.zero);

            // Child objects tagged e_arrow are destroyed on heal; GetComponentsInChildren also
            // returns this object's own transform.
            Transform[] myObjects = GetComponentsInChildren<Transform>();
            foreach (Transform child in myObjects)
            {
                if (child.tag == "e_arrow")
                {
                    Destroy(child.gameObject);
                }
            }
        }
    }

    public HelmetController helmet;

    public Slider scb_one_player;
    public void TakeDamage(float damage)
    {
        if (isDead) return;
        hp -= damage;
        
        Debug.Log("kjkjkh");

        scb_one_player.DOValue(hp, 0.5f);

        // A dead player takes no more hits, so Dead runs once.
        if (hp <= 0)
        {
            Dead();
        }
    }

    public void PlayImpactSound(int type)
    {
        if (GlobalVariables.Sound)
        {
            if (type == 1)
                AudioSource.PlayClipAtPoint(head_shot_sound, Vector3.zero);
            else if (type == 2)
                AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
        }
    }

    void Dead()
    {
        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].freezeRotation = false;
        }

        body_rgd.isKinematic = false;

        player_aiming.KillPlayer();
        SingleGameController_1.instance.PlayerDead();
        isDead = true;

        KillHelmet();
    }

    void KillHelmet()
    {
        if (helmet != null) 
        {
            helmet.ReleseHelmet();
            Destroy(helmet.gameObject, 6);
        }
    }

    /// <summary>
    /// This kills at once whatever hp is, without changing hp or the slider.
    /// </summary>
    public void TakeExplosionDamage()
    {
        if (isDead) return;
        Dead();
    }
}
