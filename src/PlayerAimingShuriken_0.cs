/*
 * Handles aiming and throwing for both the shuriken and the axe. RotateAimingBlog reads the drag
 * like the bow does, but is ignored while a throw is in progress; it turns the head and body and
 * draws the trajectory from trajectory_start_pos. LaunchShuriken only fires the animator trigger
 * and blocks further throws. LaunchSimpleShuriken hides the held weapon, spawns axe_bullet or
 * shuriken_bullet according to current_weapon_type, and pushes it with a fixed force.
 * ShowShuriken, scheduled from there, shows the weapon again and allows the next throw. Init must
 * run first, because can_throw_shuriken starts out false.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerAimingShuriken_0 : MonoBehaviour
{
    public PlayerWeaponController_0 player_weapon_controller;

    Vector2 directionVector;

    Vector2 fingerVector;
    Vector2 previous_fingerVector;
    Vector2 vDistance;
    Vector2 force;

    public GameObject trajectory_start_pos;

    /// <summary>
    /// Both projectile prefabs are assigned from EquipOnPlayer when equipment is spawned.
    /// </summary>
    public GameObject shuriken_bullet;
    GameObject shurikenInstance;

    public GameObject axe_bullet;

    public bool shuriken_is_active;
    public float angle;
    float angle2;
    float power;
    float distance;
    /// <summary>
    /// Cleared by LaunchShuriken and set again by Init or ShowShuriken; while it is false, aiming
    /// and launching both do nothing.
    /// </summary>
    bool can_throw_shuriken;

    /// <summary>
    /// Its length sets how long the weapon stays hidden after a throw.
    /// </summary>
    public AnimationClip shuriken_throw_anim;


    public void Init ()
    {
        can_throw_shuriken = true;
    }

    public void RotateAimingBlog(Vector2 pos1, Vector2 pos2)
    {
        if (!can_throw_shuriken)
        {
            return;
        }

        fingerVector = pos1 - pos2;

        if (previous_fingerVector == fingerVector)
        {
            return;
        }

        previous_fingerVector = fingerVector;

        fingerVector.Normalize();

        vDistance = Vector2.ClampMagnitude((pos1 - pos2), 6);

        power = vDistance.magnitude * 142;

        // Moving runs before the power check, so distance updates even for drags too short to aim.
        Moving(pos1, pos2);

        if (power < 71)
        {
            return;
        }

        

        Rotating(pos2);

    }

    void Moving(Vector2 pos1, Vector2 pos2)
    {
        distance = Vector2.Distance(pos1, pos2);
        if (distance > 6)
        {
            distance = 6;
        }
    }

    void Rotating(Vector2 pos2)
    {
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
        // The body angle is held between -60 and 65 and the head angle between -25 and 25: a
        // 40-degree drag turns the head to 25 and the body to 40.
        angle = angle > 65 ? 65 : angle < -60 ? -60 : angle;
        angle2 = angle > 25 ? 25 : angle < -25 ? -25 : angle;

        player_weapon_controller.head.localRotation = Quaternion.AngleAxis(angle2, Vector3.forward);

        angle2 = angle > 65 ? 35 : angle < -60 ? angle : angle;

        player_weapon_controller.body.rotation = Quaternion.AngleAxis(angle, Vector3.forward);




        // direction of forc
        directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));

        // The tip is always drawn as a full 6-unit pull, because the throw force does not depend
        // on the pull.
        AimTips.instance.ShowAimingTip(pos2, 6, directionVector, trajectory_start_pos.transform.position);
    }

    public void LaunchShuriken ()
    {
        if (power < 71 || !can_throw_shuriken)
        {
            return;
        }

        // Only the animation is started here; the projectile is spawned in LaunchSimpleShuriken.
        player_weapon_controller.anim.SetTrigger("throw_shuriken");
        can_throw_shuriken = false;
    }
    




    void ReleaseShurikenAfterDeath()
    {
        // Drops whichever weapon the controller currently holds and gives it the right arm part's
        // velocity.
        GameObject held = player_weapon_controller.current_weapon_type == PlayerWeaponController_0.weapons_type.axe ? player_weapon_controller.axe : player_weapon_controller.shuriken;
        held.transform.SetParent(null);
        held.GetComponent<Rigidbody2D>().isKinematic = false;

        held.GetComponent<Rigidbody2D>().velocity = player_weapon_controller.r_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    public void LaunchSimpleShuriken()
    {
        if (player_weapon_controller.current_weapon_type == PlayerWeaponController_0.weapons_type.axe)
        {
            player_weapon_controller.axe.SetActive(false);
            // The axe is spawned at the shuriken holder's position and rotation, not at the axe's.
            shurikenInstance = Instantiate(axe_bullet, player_weapon_controller.shuriken.transform.position, player_weapon_controller.shuriken.transform.rotation);
        }
        else
        {
            player_weapon_controller.shuriken.SetActive(false);
            shurikenInstance = Instantiate(shuriken_bullet, player_weapon_controller.shuriken.transform.position, player_weapon_controller.shuriken.transform.rotation);
            // Only shurikens get CollideWithEnemyImmediately.
            shurikenInstance.GetComponent<ShurikenController>().CollideWithEnemyImmediately();
        }

        // The force is always 6 × 852 = 5112 along the aim, whatever the pull, unlike the bow.
        force = directionVector * 6 * 852;
        shurikenInstance.GetComponent<Rigidbody2D>().AddForce(force);

        shurikenInstance.GetComponent<Rigidbody2D>().AddTorque(-400);

        player_weapon_controller.PlayLaunchingArrowSound();

        // Each throw is counted in the shared arrows_count statistic.
        Player_statistics.arrows_count++;

        // Shows the weapon 0.1 s before the throw clip ends; with a 0.5 s clip that is 0.4 s
        // later.
        Invoke("ShowShuriken", shuriken_throw_anim.length - 0.1f);
    }

    void ShowShuriken ()
    {
        if(player_weapon_controller.current_weapon_type == PlayerWeaponController_0.weapons_type.axe)
        {
            player_weapon_controller.axe.SetActive(true);
        }
        else
        {
            player_weapon_controller.shuriken.SetActive(true);
        }

        can_throw_shuriken = true;
    }



    public void KillPlayer ()
    {
        CancelInvoke("FindAngleAndPower");
        CancelInvoke("LaunchingArrow");
        // Cancelling ShowShuriken keeps the weapon hidden and throwing blocked after death.
        CancelInvoke("ShowShuriken");



        // The held weapon drops after a random delay of 0.1 to 0.3 seconds.
        Invoke("ReleaseShurikenAfterDeath", Random.Range(0.1f, 0.3f));
    }
}
