/*
 * Handles an enemy's death. Awake caches the behaviour component that matches E_hp.enemy_type and
 * holds the ragdoll bodies kinematic. Dead releases those bodies to physics, plays effects and
 * sounds, and stops the type behaviour. It then pays the reward or notifies the tutorial, drops
 * the helmet and schedules the platform's removal. FireDead, FrozenDead and PoisonDead call Dead
 * first, then add their own effect. DestroyEnemy and DestroyAfterTime raise the static OnEnemyDead
 * event for every type except swordsman before destroying the object.
 */
using UnityEngine;

public class E_dead : MonoBehaviour {

    public Rigidbody2D[] rgd_bodies;

    public Rigidbody2D body_rgd;

    public HingeJoint2D[] hinge_joins;

    [Header("Platform under enemy")]
    public EnemyPlatform enemy_platform;

    private EnemyAimingD enemy_aiming;
    private SwordsmanMove swordsman_move;
    private E_mageAttack mage_attack;
    private EnemySpearmanAiming enemy_aiming_spearman;

    public Transform apple;

    public HelmetController helmet;

    private E_hp hp;

    public bool is_headshoted;
    public bool is_headshoted_by_ice_arrow;

    public int money_reward;

    public delegate void EnemyDeadAction();
    public static event EnemyDeadAction OnEnemyDead;

    private void OnEnable() {
        // Subscribing here and unsubscribing in OnDisable keeps the static event from calling a
        // disabled or destroyed enemy.
        ContinueButton.OnDestroyEnemies += DestroyEnemyAfterContinueGame;
    }

    private void OnDisable() {
        ContinueButton.OnDestroyEnemies -= DestroyEnemyAfterContinueGame;
    }

    void Awake()
    {

        hp = transform.GetComponent<E_hp>();

        // Only the component for this type is cached and the others stay null, so Dead must branch
        // on the same enemy_type values.
        if (hp.enemy_type == E_hp.types_of_enemies.archer) {

            enemy_aiming = transform.GetComponent<EnemyAimingD>();

        } else if (hp.enemy_type == E_hp.types_of_enemies.swordsman) {

            swordsman_move = transform.GetComponent<SwordsmanMove>();

        } else if (hp.enemy_type == E_hp.types_of_enemies.mage) {

            mage_attack = transform.GetComponent<E_mageAttack>();

        } else if (hp.enemy_type == E_hp.types_of_enemies.spearman) {

            enemy_aiming_spearman = transform.GetComponent<EnemySpearmanAiming>();

        }

        // Limbs stay kinematic until Dead; unlike Dead, this loop has no null check, so every
        // entry must be assigned.
        for (int i = 0; i < rgd_bodies.Length; i++) {

            rgd_bodies[i].isKinematic = true;

        }

    }

    public void Dead() {

        // Set first so that DestroyEnemyAfterContinueGame later skips this enemy.
        hp.isDead = true;

        body_rgd.isKinematic = false;

        for (int i = 0; i < rgd_bodies.Length; i++) {

            if (rgd_bodies[i] != null) {

                rgd_bodies[i].isKinematic = false;

            }
            
        }

        // The text spawns 1 unit right and 5 units above the origin, so an enemy at (2, 3) shows
        // it at (3, 8).
        Vector2 text_position = new Vector2(transform.position.x + 1, transform.position.y + 5);

        Effects.instance.SpawnPlusOne(text_position);

        if (hp.current_state == E_hp.states.frozen) {

            SoundEffects.instance.PlayIceDeadSounds();

        } else {

            SoundEffects.instance.PlayDeadSounds();

        }

        if (hp.enemy_type == E_hp.types_of_enemies.archer) {

            enemy_aiming.KillEnemy();

            if (enemy_aiming.with_apple && apple != null) {

                // Unparenting the apple keeps it out of the hierarchy that Destroy removes with
                // the enemy.
                apple.SetParent(null);

            }

        } else if (hp.enemy_type == E_hp.types_of_enemies.swordsman) {

            hp.anim.enabled = false;

            swordsman_move.KillEnemy();

        } else if (hp.enemy_type == E_hp.types_of_enemies.mage) {

            hp.anim.enabled = false;

            mage_attack.KillEnemy();

        } else if (hp.enemy_type == E_hp.types_of_enemies.spearman) {

            hp.anim.enabled = false;

            enemy_aiming_spearman.KillEnemy();

        }

        // Coins and points are given only after the tutorial; during it, only Tutorial is told.
        if (GlobalVariables.TutorialIsCompleted) {

            AddMoney();

            ScoreController.instance.AddPoint();

        } else {

            Tutorial.instance.EnemyDead();

        }

        KillHelmet();

        enemy_platform.DestroyAfterTime();

    }

    public void DeadFromExplosion() {

        Dead();
        
    }

    public void FireDead() {

        Dead();

        Effects.instance.BurnDeadEffect(hp.body_trs);

    }

    public void FrozenDead() {

        Dead();

        for (int i = 0; i < hinge_joins.Length; i++) {

            // Each hinge is disabled and moved to layer 13, so the frozen limbs come apart as
            // loose pieces.
            hinge_joins[i].enabled = false;

            hinge_joins[i].gameObject.layer = 13;

        }

        for (int i = 0; i < rgd_bodies.Length; i++) {

            // Reparenting the limbs under this object makes a later Destroy of the enemy remove
            // them too.
            rgd_bodies[i].transform.SetParent(transform);

        }

    }

    public void PoisonDead() {

        Dead();

        Effects.instance.PoisonDeadEffect(hp.body_trs);

        SoundEffects.instance.PlayPoisonSound();

    }

    public void DestroyEnemy() {

        // Swordsman deaths never raise OnEnemyDead here.
        if (hp.enemy_type != E_hp.types_of_enemies.swordsman) {

            if (OnEnemyDead != null) {
                OnEnemyDead();
            }

        }

        Destroy(gameObject);

    }

    public void DestroyAfterTime() {

        if (hp.enemy_type != E_hp.types_of_enemies.swordsman) {

            if (OnEnemyDead != null) {
                OnEnemyDead();
            }
            
        }

        // The event fires at once, but the object is removed only after 4 seconds.
        Destroy(gameObject, 4);

    }

    private void KillHelmet() {

        if (helmet != null) {
            helmet.ReleseHelmet();
        }
        
    }

    public void SetHeadshoted() {

        is_headshoted = true;

    }

    private void AddMoney() {

        Player_statistics.kills_count++;

        if (is_headshoted_by_ice_arrow) {

            // An ice-arrow headshot pays the streak multiplier even at a zero streak; with
            // money_reward 5, headshots_in_row 2 and bonus 1, this gives 3*10+1 = 31.
            GameInventoryPanel.instance.AddCoins((Player_statistics.headshots_in_row + 1) * (money_reward + money_reward) + SingleGameController_1.instance.gold_bonus_count);

        } else if (is_headshoted && Player_statistics.headshots_in_row > 0) {

            GameInventoryPanel.instance.AddCoins((Player_statistics.headshots_in_row + 1) * (money_reward + money_reward) + SingleGameController_1.instance.gold_bonus_count);

        } else {

            GameInventoryPanel.instance.AddCoins(money_reward + SingleGameController_1.instance.gold_bonus_count);

        }

    }

    private void DestroyEnemyAfterContinueGame() {

        // Only enemies still alive are killed, through the fire path, so they also pay out and
        // show the burn effect.
        if (hp.isDead) { return; }

        FireDead();

    }

}
