/*
 * Tracks a body's health and its single status state (normal, burning, frozen or poisoned),
 * applying hits from its E_criticalPoint_K parts and handing deaths to E_Dead_K. TakeDamage
 * subtracts the hit and mirrors hp on a UI slider, then kills the body, freezes it or switches its
 * state by damage type. Update drains burning and poison damage each frame and counts down each
 * status timer until the matching Un method restores normal. Rates and durations come from
 * Current_Weapon_Player_One_K for a body with Player_Aiming_K, and from
 * Current_Weapon_Player_Two_K for a body with Player_Two_Aiming_K.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class E_HP_K : MonoBehaviour {

    public types_of_enemies enemy_type;

    [Header ("Health and health states")]

    public float hp;
    public states current_state;
    public Animator anim;

    [HideInInspector]
    public bool isDead;

    private Player_Aiming_K enemy_aiming;
    private Player_Two_Aiming_K enemy_aiming_two;
    private SwordsmanMove swordsman_move;
    private E_Dead_K e_dead;

    private float burning_time;
    private float freezing_time;
    private float poisoning_time;

    private GameObject poison;


    public Transform body_trs;
    public SpriteRenderer[] body_sprites;

    public Slider slider_life;

    public static E_HP_K Instance
    {
		get;set;
    }

    public enum states
    {
        normal,
        on_fire,
        frozen,
        poisoned
    }

    public enum types_of_enemies
    {
        archer,
        swordsman,
        mage
    }

    void Start()
    {
        e_dead = transform.GetComponent<E_Dead_K>();

        if (enemy_type == types_of_enemies.archer)
        {
            if (transform.GetComponent<Player_Aiming_K>())
            {
                enemy_aiming = transform.GetComponent<Player_Aiming_K>();
                // The slider is found by its scene object name, so an object with exactly that
                // name must exist.
                slider_life = GameObject.Find("Slider_HP_Player_One").GetComponent<Slider>();
				// The 0.1 s delay gives the spawner time to finish its setup.
				DOVirtual.DelayedCall(.1f, () =>{
							Player_Spawner_K.Instance.OnePLayer = this;
				   });
            }


            if (transform.GetComponent<Player_Two_Aiming_K>())
            {
                enemy_aiming_two = transform.GetComponent<Player_Two_Aiming_K>();
                slider_life = GameObject.Find("Slider_HP_Player_Two").GetComponent<Slider>();
				DOVirtual.DelayedCall(.1f, () =>{
					Player_Spawner_K.Instance.TwoPlayer = this;
				});
            }

        }
          

    }


    void Update()
    {
        // Once E_Dead_K has set isDead, no status timer runs and no more damage is drained.
        if (isDead) return;

        // Fire Attempt
        if (current_state == states.on_fire)
        {
            if (burning_time > 0)
            {
                // The timer is checked before this frame's decrement, so one last damage tick
                // still lands on the frame it crosses zero; the next frame calls UnBurnEnemy.
                burning_time -= Time.deltaTime;

                if (transform.GetComponent<Player_Aiming_K>())
                {
                    // TakeDamageFromFire scales the rate by Time.deltaTime: 10 per second at 0.02
                    // s per frame removes 0.2 hp this frame.
                    TakeDamageFromFire(Current_Weapon_Player_One_K.instance.fire_damage_per_second);
                }
                else
                if (transform.GetComponent<Player_Two_Aiming_K>())
                {
                    TakeDamageFromFire(Current_Weapon_Player_Two_K.instance.fire_damage_per_second);
                }
            }
            else
                UnBurnEnemy();
        }

        // Frost Attempt
        if (current_state == states.frozen)
        {
            if (freezing_time > 0)
                freezing_time -= Time.deltaTime;
            else
                UnFreezeEnemy();
        }

        //Poison Attempt
        if (current_state == states.poisoned)
        {
            if (poisoning_time > 0)
            {
                poisoning_time -= Time.deltaTime;


                if (transform.GetComponent<Player_Aiming_K>())
                {
                    TakeDamageFromPoison(Current_Weapon_Player_One_K.instance.poison_damage_per_second);
                }
                else
                if (transform.GetComponent<Player_Two_Aiming_K>())
                {
                    TakeDamageFromPoison(Current_Weapon_Player_Two_K.instance.poison_damage_per_second);
                }
            }
            else
                UnPoisonEnemy();
        }
    }

    // 0 - ordinary damage
    // 1 - fire damage
    // 2 - frost damage

    public void TakeDamage(Transform body_part, Transform blade, float arrow_z, float damage, int damage_type)
    {

        SoundEffects.instance.PlayImpactSound(body_part.name);

        // Frozen bodies and frost hits spill no blood, but the impact sound above plays even for a
        // dead body.
        if (current_state != states.frozen && damage_type != 2)
        {
            Effects.instance.SpawnBlood(body_part, blade, arrow_z);
        }

        if (isDead)
            return;

        // The head-shot effect fires only on the killing hit to a part named "head": hp 30 with
        // damage 40 qualifies, while hp 50 with damage 40 does not, and neither does a body
        // already at 0 or below.
        if (hp <= damage && hp > 0 && body_part.name == "head")
        {
            // Lets spawn HeadShoot Effect Here
            Vector2 position = new Vector2(body_part.position.x - 3, body_part.position.y + 1);
            Effects.instance.ShowHeadShotEffect(position);
        }

        hp = hp - damage;

        // The slider eases to the new hp over half a second, while the damage-over-time methods
        // set it with zero duration each frame.
        slider_life.DOValue(hp, 0.5f);

        if (hp <= 0)
        {
            // A lethal frost hit on a body that isn't frozen freezes it instead of killing it.
            // When freezing_time runs out, UnFreezeEnemy finds hp at or below 0 and calls Dead,
            // which then takes the FrozenDead path.
            if (damage_type == 2 && current_state != states.frozen)
                FreezeEnemy();
            else
                Dead();
        }
        else
        {
            // Only non-lethal hits reach the state change, so a killing fire or poison hit starts
            // no burn or poison.
            ChangeEnemyState(damage_type);
        }


    }

    private void Dead()
    {

        // The state is checked at death time, so a body killed while frozen breaks apart through
        // FrozenDead rather than the plain ragdoll Dead.
        if (current_state == states.frozen)
        {
            e_dead.FrozenDead();
        }
        else
        {
            e_dead.Dead();
        }
    }

    public void TakeExplosionDamage()
    {
        if (isDead)
            return;
        // Explosions kill whatever hp remains and always take the plain Dead path, even for a
        // frozen body.
        e_dead.DeadFromExplosion();

    }

    private void ChangeEnemyState(int damage_type)
    {
        if (damage_type == 0)
        {
            return;
        }

        if (damage_type == 1)
        {
            BurnEnemy();
        }

        if (damage_type == 2)
        {
            FreezeEnemy();
        }

        // A new status replaces the old one; the state methods clear a poison effect that is still
        // showing.
        if (damage_type == 3)
        {
            PoisonEnemy();
        }

    }

    // Enemy is on Fire
    private void BurnEnemy()
    {

        Debug.Log("BurnEnemy");

        if (current_state == states.poisoned)
            UnPoisonEnemy();
        current_state = states.on_fire;

        if (transform.GetComponent<Player_Aiming_K>())
        {
            // Each fire hit sets burning_time back to the full duration rather than adding to what
            // is left.
            burning_time = Current_Weapon_Player_One_K.instance.fire_damage_duration;
        }
        else
        if (transform.GetComponent<Player_Two_Aiming_K>())
        {
            burning_time = Current_Weapon_Player_Two_K.instance.fire_damage_duration;
        }
    }

    private void UnBurnEnemy()
    {
		 Debug.Log("UnBurnEnemy");
        current_state = states.normal;
    }

    private void TakeDamageFromFire(float damage)
    {
        Debug.Log("TakeDamageFromFire");

        if (isDead)
            return;

        // hp can go below 0 here; FireDead runs on the first frame it does, and the isDead flag it
        // sets stops further ticks.
        hp = hp - damage * Time.deltaTime;

        slider_life.DOValue(hp, 0);

        if (hp <= 0)
        {
            e_dead.FireDead();
        }
    }

    //Enemy is Frosen
    private void FreezeEnemy()
    {
		 Debug.Log("FreezeEnemy");

        if (current_state == states.poisoned)
            UnPoisonEnemy();
        current_state = states.frozen;

        if (transform.GetComponent<Player_Aiming_K>())
        {
            freezing_time = Current_Weapon_Player_One_K.instance.freezing_duration;
        }
        else
        if (transform.GetComponent<Player_Two_Aiming_K>())
        {
            freezing_time = Current_Weapon_Player_Two_K.instance.freezing_duration;
        }

        Debug.Log("freezing_time = " + freezing_time);
        // Disabling the Animator holds the body in its current pose while frozen; UnFreezeEnemy
        // re-enables it.
        if (anim != null)
            anim.enabled = false;

        // Frozen Texture
        for (int i = 0; i < body_sprites.Length; i++)
        {
            // Sprites are swapped by index, so body_sprites must line up with
            // Effects.instance.ice_body_sprites here, and with Effects.instance.body_sprites for
            // the swap back.
            body_sprites[i].sprite = Effects.instance.ice_body_sprites[i];
        }

        if (enemy_type == types_of_enemies.archer)
        {
            if (transform.GetComponent<Player_Aiming_K>())
            {
                enemy_aiming.Freeze();
            }
            if (transform.GetComponent<Player_Two_Aiming_K>())
            {
                enemy_aiming_two.Freeze();
            }
        }
    }

    private void UnFreezeEnemy()
    {

		 Debug.Log("UnFreezeEnemy");

        // A body whose hp reached 0 from a lethal frost hit dies here when the freeze ends,
        // instead of thawing.
        if (hp <= 0)
        {
            Dead();
            return;
        }

        current_state = states.normal;

        if (anim != null)
            anim.enabled = true;

        for (int i = 0; i < body_sprites.Length; i++)
        {

            body_sprites[i].sprite = Effects.instance.body_sprites[i];
        }

        if (enemy_type == types_of_enemies.archer)
        {
            if (transform.GetComponent<Player_Aiming_K>())
            {
                enemy_aiming.UnFreeze();
            }
            if (transform.GetComponent<Player_Two_Aiming_K>())
            {
                enemy_aiming_two.UnFreeze();
            }
        }

    }

    public void PoisonEnemy()
    {
        if (isDead)
            return;


        // Re-poisoning first clears the previous poison object, then the full duration starts
        // again.
        if (current_state == states.poisoned)
            UnPoisonEnemy();
        current_state = states.poisoned;

        if (transform.GetComponent<Player_Aiming_K>())
        {
            poisoning_time = Current_Weapon_Player_One_K.instance.poison_damage_duration;
        }
        else
        if (transform.GetComponent<Player_Two_Aiming_K>())
        {
            poisoning_time = Current_Weapon_Player_Two_K.instance.poison_damage_duration;
        }

        //Poison Effect
        poison = Instantiate(Effects.instance.poison_effect, body_trs.position, body_trs.rotation, body_trs);

    }

    private void UnPoisonEnemy()
    {
        current_state = states.normal;
        Destroy(poison);
    }

    private void TakeDamageFromPoison(float damage)
    {
        if (isDead)
            return;

        hp = hp - damage * Time.deltaTime;
       
        slider_life.DOValue(hp, 0);

        if (hp <= 0)
        {
            // The poison effect object is removed before PoisonDead adds its own death visual.
            UnPoisonEnemy();
            e_dead.PoisonDead();
        }
    }


}
