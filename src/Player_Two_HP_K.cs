/*
 * Tracks the second player's health and handles healing, damage and death. BonusHP.OnHit is
 * subscribed while the object is enabled and drives DoHeal. TakeDamage lowers hp and animates the
 * slider toward it. When hp reaches zero, or on any explosion, Dead runs once: it lets the child
 * ragdoll bodies rotate, calls Player_Two_Aiming_K.KillPlayer, calls
 * SingleGameController_1.PlayerDead and releases the helmet. The isDead flag then makes every
 * later heal, damage or explosion call return at once.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Player_Two_HP_K : MonoBehaviour
{
	public ParticleSystem heal_Particle;
    public Rigidbody2D[] rgd_bodies;
    public Player_Two_Aiming_K player_aiming;
    public float hp;
    public Rigidbody2D body_rgd;

    public AudioClip head_shot_sound;
    public AudioClip[] impact_sounds;

    public AudioClip heal_sound;

    bool isDead = false;

    public HelmetController helmet;

    public Slider scb_two_player;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable pairs the handlers, so a disabled player
    /// gets no heals.
    /// </summary>
    void OnEnable(){
        BonusHP.OnHit +=DoHeal;
    }

    void OnDisable(){
        BonusHP.OnHit -=DoHeal;
    }

    void Awake () {
        //Дополнительные ронглоиды игрока
        rgd_bodies = GetComponentsInChildren<Rigidbody2D>();

        //Заморозка бездействующих ронглоидов
        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            // Child bodies stay rotation-locked while alive; Dead unlocks them so the ragdoll can
            // fall.
            rgd_bodies[i].freezeRotation = true;
        }
    }

    void Start () {
    }

    void DoHeal(){
        if (isDead) {
            return;
        }

        // Heal only below 4 and set hp straight to 4 rather than adding, e.g. hp 1.5 becomes 4,
        // while hp 4 or more is left as is.
        if (hp < 4){
            Instantiate(heal_Particle, transform.position, heal_Particle.transform.rotation);
            hp = 4;
            scb_two_player.DOValue(hp, 0.5f);

            if (GlobalVariables.Sound)
            {
                AudioSource.PlayClipAtPoint(heal_sound, Vector3.zero);
            }

            // Children tagged "e_arrow" are destroyed, so anything carrying that tag under the
            // player goes away with the heal.
            Transform[] trs = GetComponentsInChildren<Transform>();
            foreach (Transform tr in trs)
            {
                if (tr.tag == "e_arrow")
                {
                    Destroy(tr.gameObject);
                }
            }
        }
    }

    //take another hp
    public void TakeDamage(float damage)
    {
        //take health
        if (isDead)
        {
            return;
        }

        // hp is not clamped, so a large hit can leave it negative, and the slider is animated to
        // that value.
        hp -= damage;
        Debug.Log("kjkjkh");
        scb_two_player.DOValue(hp ,0.5f);
        if (hp <= 0f)
        {
            Dead();
        }

    }

    public void PlayImpactSound(int type)
    {
        if (GlobalVariables.Sound)
        {
            if (type == 1)
            {
                AudioSource.PlayClipAtPoint(head_shot_sound, Vector3.zero);
            }
            else if (type == 2)
            {
                // Random.Range with int arguments excludes the upper bound, so any clip in
                // impact_sounds can be picked.
                AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
            }
        }
    }
    //player dead function
    void Dead()
    {
        //disable ronglods
        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].freezeRotation = false;
        }
        body_rgd.isKinematic = false;

        //kill player and lock ik
        player_aiming.KillPlayer();



        SingleGameController_1.instance.PlayerDead();

        isDead = true;

        KillHelmet();
    }

    void KillHelmet()
    {
        if (helmet != null)
        {
            //kill helmet
            helmet.ReleseHelmet();

            // The helmet object is destroyed 6 seconds after release rather than at once.
            Destroy(helmet.gameObject, 6f);
        }
    }

    /// <summary>
    /// An explosion kills at any hp, skipping the damage calculation.
    /// </summary>
    public void TakeExplosionDamage()
    {
        if (isDead)
        {
            return;
        }

        Dead();
    }
}
