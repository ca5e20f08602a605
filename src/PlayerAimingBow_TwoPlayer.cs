/*
 * Drives one player's bow in a two-player match. Drag positions passed to RotateAimingBlog bend
 * the arms, head and bow and pull the bowstring, and LunchArrow then spawns arrow prefabs pushed
 * by a force built from that same drag. Player 2 is mirrored: the finger vector, rotation axis and
 * launch direction are flipped. Init must run first, because it picks the weapon state, sets the
 * bowstring points, computes the arm ratio k and loads the power-arrow effect. Calls to
 * PowerArrorTimer while the draw is held run two countdowns that make the next shot a power arrow,
 * and KillPlayer hands the arm, bow and arrow over to physics.
 */
using UnityEngine;

public class PlayerAimingBow_TwoPlayer : MonoBehaviour
{

    public PlayerWeaponController_TwoPlayers player_weapon_controller;

    public CurrentWeapon_TwoPlayers current_weapon;

    public Transform R_arm;
    public Transform L_arm;
    public Transform R_arm_part;
    public Transform L_arm_part;

    public Transform head;

    public Transform bow;
    public Transform bow_point;

    [HideInInspector]
    public bool isAiming;

    /// <summary>
    /// Unit launch direction, written by Rotating or Rotating2 and read when an arrow is launched.
    /// </summary>
    Vector2 directionVector;
    /// <summary>
    /// previous_fingerVector keeps the unnormalized value from the last accepted call, so that
    /// repeated identical input can be skipped.
    /// </summary>
    Vector2 fingerVector, previous_fingerVector;
    /// <summary>
    /// Drag vector pos1 - pos2, clamped to length 6; its length feeds both the power and the launch
    /// force.
    /// </summary>
    Vector2 vDistance;
    Vector2 force;

    public SpriteRenderer R_arm_spr_rnd;

    public LineRenderer bowstring;
    /// <summary>
    /// Ratio of the horizontal right-arm-to-left-arm distance to the left-arm-to-bow-point
    /// distance, measured once in Init and used in the law-of-sines step of the rotation methods.
    /// </summary>
    float k;

    public GameObject arrow;

    public GameObject[] bullets;
    /// <summary>
    /// Hold the last spawned arrows so the delayed ChangeBulletTag calls can retag them; a later
    /// launch overwrites these fields.
    /// </summary>
    GameObject bulletInstance;
    GameObject bulletInstance1;
    GameObject bulletInstance2;
    GameObject bulletInstance3;
    GameObject bulletInstance4;

    [HideInInspector]
    public bool is_Dead;

    [HideInInspector]
    public bool arrow_is_active;

    [HideInInspector]
    public float angle;

    /// <summary>
    /// Drag length times 142, so it ranges from 0 to 852; shots need at least 71.
    /// </summary>
    float power;

    float distance;
    float offset;
    float D;
    float deg;
    float required_angle;

    [Header("Power arrow")]
    public GameObject[] power_bullets;
    public float base_arrow_holding_time;
    public float second_base_arrow_holding_time;
    /// <summary>
    /// Countdowns for the two stages of the power-arrow hold, refilled from the base values by Init
    /// and DeactivatePowerArrow.
    /// </summary>
    float current_arrow_holding_time;
    float second_current_arrow_holding_time;
    bool power_arrow_activated;
    ParticleSystem power_arrow_effect;
    ParticleSystem power_arrow_activate_effect;
    public AudioClip power_arrow_sound;

    /// <summary>
    /// For player 2, its rotation replaces the arrow's rotation on the main launched arrow.
    /// </summary>
    public Transform arrow_for_2d_player;

    /// <summary>
    /// Player number 1 takes the first shared weapon state and any other number takes the second.
    /// </summary>
    public void Init()
    {
        if(player_weapon_controller.player_number == 1)
        {
            current_weapon = LinkingScriptForWeapons.instance.CurrentWeapon_TwoPlayers_1;
        } else
        {
            current_weapon = LinkingScriptForWeapons.instance.CurrentWeapon_TwoPlayers_2;
        }
        //bowstring game object setting
        bowstring.positionCount = 3;
        bowstring.sortingOrder = 3;

        // Rest shape of the string. The middle point is the one Moving pulls back, and LunchArrow
        // and ResetBowString put it back at x = -0.40.
        bowstring.SetPosition(0, new Vector3(-0.40f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.40f, -0.10f, 0));
        bowstring.SetPosition(2, new Vector3(-0.40f, -1.38f, 0));

        // The ratio is taken from world x positions at Init time, so it reflects the pose the rig
        // has then.
        float R_arm_to_L_arm = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);
        float L_arm_to_bow = Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);
        k = R_arm_to_L_arm / L_arm_to_bow;

        current_arrow_holding_time = base_arrow_holding_time;
        second_current_arrow_holding_time = second_base_arrow_holding_time;

        LoadPowerArrowEffect();
    }

    /// <summary>
    /// Called with the two drag positions. Unchanged or weak drags are ignored; otherwise the arrow
    /// is shown, the string and arm are pulled, and the rig is rotated for the matching player.
    /// </summary>
    public void RotateAimingBlog(Vector2 pos1, Vector2 pos2)
    {
        if (player_weapon_controller.player_number == 1) {
            fingerVector = pos1 - pos2;
        }
        else
        {
            fingerVector = pos2 - pos1;
        }

        // This compares the raw vector before normalizing, so only an exact repeat is skipped, and
        // power keeps its previous value.
        if(previous_fingerVector == fingerVector)
        {
            return;
        }
        previous_fingerVector = fingerVector;

        fingerVector.Normalize();

        // Example: a drag of length 3 gives power 426, and any drag longer than 6 is held at 852.
        vDistance = Vector3.ClampMagnitude((pos1 - pos2), 6f);
        power = vDistance.magnitude * 142f;

        // 71 is 142 times 0.5, so drags shorter than half a unit neither aim nor arm a launch.
        if (power < 71)
        {
            return;
        }

        if (!arrow_is_active) {
            arrow_is_active = true;
            arrow.SetActive(true);
        }
        
        Moving(pos1, pos2);

        if (player_weapon_controller.player_number == 1)
        {
            Rotating();
        }
        else
        {
            Rotating2();
        }
        
    }

    /// <summary>
    /// Pulls the draw hand and the bowstring back in proportion to the drag length, capped at 6.
    /// </summary>
    void Moving(Vector2 pos1, Vector2 pos2)
    {
        distance = Vector2.Distance(pos1, pos2);
        if (distance > 6f)
        {
            distance = 6f;
        }
        // Bow point height in the right arm's local space plus 1.607 is the rest height of the arm
        // part, as Reset_R_arm_part also uses.
        offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;

        R_arm_part.localPosition = new Vector2(0, offset + (distance / 4f));
        // The sprite is hidden once the pulled arm part rises above local y 0.029.
        if (R_arm_part.localPosition.y > 0.029f)
        {
            R_arm_spr_rnd.enabled = false;
        }
        else
        {
            R_arm_spr_rnd.enabled = true;
        }
        // Example: a full drag of 6 moves the string's middle point from x -0.4 to -1.9.
        bowstring.SetPosition(1, new Vector3(-0.4f - distance / 4f, -0.1f, 0));
    }

    /// <summary>
    /// Aims player 1. The angle of the finger vector, clamped to the range -60 to 65 degrees, sets
    /// the head, the right arm and the launch direction, and the left arm and bow are solved so the
    /// bow stays on the arm line.
    /// </summary>
    void Rotating()
    {
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;

        if(angle > 65f)
        {
            angle = 65f;
        } else if(angle < -60f)
        {
            angle = -60f;
        }

            // The head follows the aim only within plus or minus 25 degrees and is held at those
            // limits beyond them.
            if (angle < 25f && angle > -25f)
        {
            head.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else if(angle > 25f)
        {
            head.rotation = Quaternion.AngleAxis(25f, Vector3.forward);
        }
        else
        {
            head.rotation = Quaternion.AngleAxis(-25f, Vector3.forward);
        }

        R_arm.rotation = Quaternion.AngleAxis(angle + 90f, Vector3.forward);

        // Law-of-sines step: sin(deg) = k sin(angle). Example: k = 0.5 and angle 30 give D = 0.25
        // and deg ≈ 14.48, so required_angle = 180 - 14.48 - 30 + 90 ≈ 225.52.
        D = k * Mathf.Sin(angle * Mathf.Deg2Rad);
        deg = Mathf.Asin(D) * Mathf.Rad2Deg;
        required_angle = 180f - deg - angle;

        required_angle = required_angle + 90f;
        L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.forward);
        bow.localRotation = Quaternion.Euler(new Vector3(0, 0, -(90f + deg)));

        directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
    }

    /// <summary>
    /// Mirror of Rotating for player 2. The angle is negated and rotations use Vector3.back, so the
    /// same clamp and head limits apply on the other facing.
    /// </summary>
    void Rotating2()
    {
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
        angle = -angle;

        if (angle > 65f)
        {
            angle = 65f;
        }
        else if (angle < -60f)
        {
            angle = -60f;
        }

        if (angle < 25f && angle > -25f)
        {
            head.rotation = Quaternion.AngleAxis(angle, Vector3.back);
        }
        else if (angle > 25f)
        {
            head.rotation = Quaternion.AngleAxis(25f, Vector3.back);
        }
        else
        {
            head.rotation = Quaternion.AngleAxis(-25f, Vector3.back);
        }

        R_arm.rotation = Quaternion.AngleAxis(angle + 90f, Vector3.back);

        D = k * Mathf.Sin(angle * Mathf.Deg2Rad);
        deg = Mathf.Asin(D) * Mathf.Rad2Deg;
        required_angle = 180f - deg - angle;

        required_angle = required_angle + 90f;
        L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.back);
        bow.localRotation = Quaternion.Euler(new Vector3(0, 0, -(90f + deg)));

        // Example: a finger vector at 30 degrees gives angle -30 and direction (-0.866, -0.5).
        // Within the clamp, this is the direction of pos1 - pos2, the same one player 1 launches
        // along.
        directionVector = new Vector2(Mathf.Cos(-angle * Mathf.Deg2Rad), Mathf.Sin(-angle * Mathf.Deg2Rad));
        directionVector = -directionVector;
    }

    /// <summary>
    /// Fires with the power and direction left by the last accepted aim. It restores the string and
    /// the arm, hides the held arrow, and picks a power or simple launch from the hold state.
    /// </summary>
    public void LunchArrow()
    {

        if(power < 71)
        {
            return;
        }

        bowstring.SetPosition(1, new Vector3(-0.40f, -0.10f, 0));
        Reset_R_arm_part();

        arrow.SetActive(false);
        arrow_is_active = false;

        if (!power_arrow_activated)
        {
            LaunchSimpleArrow();
        } else
        {
            LaunchPowerArrow();
        }
    }

    /// <summary>
    /// Puts all three string points back to the rest shape set in Init.
    /// </summary>
    public void ResetBowString()
    {
        bowstring.SetPosition(0, new Vector3(-0.40f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.40f, -0.10f, 0));
        bowstring.SetPosition(2, new Vector3(-0.40f, -1.38f, 0));

    }

    /// <summary>
    /// Recomputes the rest height from the current pose instead of caching it, and shows the arm
    /// sprite again.
    /// </summary>
    void Reset_R_arm_part()
    {
        float offset2 = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;

        R_arm_part.localPosition = new Vector2(0, offset2);
        R_arm_spr_rnd.enabled = true;
    }

    /// <summary>
    /// Stops any pending Invoke calls with those two method names, and turns the draw arm into a
    /// free body on its hinge.
    /// </summary>
    public void KillPlayer()
    {
        is_Dead = true;
        CancelInvoke("FindAngleAndPower");
        CancelInvoke("LaunchingArrow");


        R_arm_part.GetComponent<Rigidbody2D>().isKinematic = false;
        R_arm_part.GetComponent<HingeJoint2D>().enabled = true;

        ResetBowString();
        R_arm_part.localPosition = new Vector2(0, -0.76f);
        R_arm_spr_rnd.enabled = true;


        // Bow and arrow drop independently, each after its own random delay of 0.1 to 0.3 seconds.
        Invoke("ReleaseBowAfterDeath", Random.Range(0.1f, 0.3f));
        Invoke("ReleaseArrowAfterDeath", Random.Range(0.1f, 0.3f));

        player_weapon_controller.DeactivateEnergyShield();
    }

    /// <summary>
    /// The null check returns early once the bow reference is gone. Otherwise the bow is
    /// unparented, made dynamic, and given the left arm part's velocity so it keeps the arm's
    /// motion.
    /// </summary>
    void ReleaseBowAfterDeath()
    {
        if (bow == null) { return; }
        bow.transform.SetParent(null);
        bow.GetComponent<Rigidbody2D>().isKinematic = false;
        bow.GetComponent<Rigidbody2D>().velocity = L_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    void ReleaseArrowAfterDeath()
    {
        if (arrow == null) { return; }
        arrow.transform.SetParent(null);
        arrow.GetComponent<Rigidbody2D>().isKinematic = false;
        arrow.GetComponent<Rigidbody2D>().velocity = R_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    /// <summary>
    /// Spawns the current weapon's arrow prefab, pushes it, and spends an arrow. It also resets the
    /// power-arrow countdowns and schedules the retag.
    /// </summary>
    void LaunchSimpleArrow()
    {
        if (player_weapon_controller.player_number == 1)
        {
            bulletInstance = Instantiate(bullets[current_weapon.current_weapon_id], arrow.transform.position, arrow.transform.rotation);
        }
        else
        {
            bulletInstance = Instantiate(bullets[current_weapon.current_weapon_id], arrow.transform.position, arrow_for_2d_player.rotation);
        }
        
        // Power already holds 142 times the drag length, so the force grows with the square of the
        // drag. Example: a drag of 3 gives magnitude 142 × 9 = 1278, and the maximum of 6 gives
        // 5112.
        force = directionVector * vDistance.magnitude * power;
        bulletInstance.GetComponent<Rigidbody2D>().AddForce(force);
        player_weapon_controller.PlayLaunchingArrowSound();

        // Weapon id 5 adds two arrows pushed 400 units up and down from the main force, spawned
        // with the held arrow's rotation for either player.
        if (current_weapon.current_weapon_id == 5)
        {
            bulletInstance1 = Instantiate(bullets[current_weapon.current_weapon_id], arrow.transform.position, arrow.transform.rotation);
            bulletInstance2 = Instantiate(bullets[current_weapon.current_weapon_id], arrow.transform.position, arrow.transform.rotation);
            //Applying force
            bulletInstance1.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 400f)); //applying force in y-direction
            bulletInstance2.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 400f)); //applying force in -y-direction
            Invoke("ChangeBulletTag1", 0.16f);
        }

        current_weapon.SpendArrow();

        DeactivatePowerArrow();

        Invoke("ChangeBulletTag", 0.16f);
        player_weapon_controller.DeactivateEnergyShield();
    }

    /// <summary>
    /// Runs 0.16 seconds after a launch and tags whichever instance the field holds at that moment.
    /// </summary>
    void ChangeBulletTag()
    {
        bulletInstance.tag = "e_arrow";
    }
    void ChangeBulletTag1()
    {
        bulletInstance1.tag = "e_arrow";
        bulletInstance2.tag = "e_arrow";
    }
    void ChangeBulletTag2()
    {
        Debug.Log("ChangeBulletTag2");
        bulletInstance1.tag = "e_arrow";
        bulletInstance2.tag = "e_arrow";
        bulletInstance3.tag = "e_arrow";
        bulletInstance4.tag = "e_arrow";
    }
    void ChangeBulletTag3()
    {
        bulletInstance1.tag = "e_arrow";
    }

    /// <summary>
    /// Spawns the bow-specific power arrow, indexing power_bullets by current_bow_id - 1, then adds
    /// extra arrows for some bows. Afterwards it resets the countdowns and stops the charge effect.
    /// </summary>
    void LaunchPowerArrow()
    {
        //l1
        bulletInstance = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, player_weapon_controller.player_number == 1 ? arrow.transform.rotation : arrow_for_2d_player.rotation);
        force = directionVector * vDistance.magnitude * power;
        bulletInstance.GetComponent<Rigidbody2D>().AddForce(force);
        if (GlobalVariables.Sound)
        {
            // The clip plays at the world origin and only when GlobalVariables.Sound is set.
            AudioSource.PlayClipAtPoint(power_arrow_sound, Vector3.zero);
        }

        // Bow 1 adds two extra arrows pushed 400 units up and down. Bows 4 and 6 fire only the
        // main arrow.
        if (PlayerInventory.current_bow_id == 1)
        {
            bulletInstance1 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            bulletInstance2 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            //Applying force
            bulletInstance1.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 400f)); //applying force in y-direction
            bulletInstance2.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 400f)); //applying force in -y-direction
            Invoke("ChangeBulletTag1", 0.16f);
        }
        // Bow 5 fans out four extra arrows with vertical offsets of ±250 and ±450.
        if (PlayerInventory.current_bow_id == 5)
        {
            //l1
            bulletInstance1 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            bulletInstance2 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            //r1
            bulletInstance3 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            bulletInstance4 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            //Applying force
            bulletInstance1.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 250f)); //applying force in y-direction
            bulletInstance2.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 250f)); //applying force in -y-direction
            bulletInstance3.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 450f)); //applying force in y-direction
            bulletInstance4.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 450f)); //applying force in -y-direction
            Invoke("ChangeBulletTag2", 0.16f);
        }
        // Bows 2 and 3 add one extra arrow, and a coin flip sends it up or down by 400.
        if (PlayerInventory.current_bow_id == 2 || PlayerInventory.current_bow_id == 3)
        {
            //l1
            bulletInstance1 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            if (Random.value > 0.5f)
            {
                //Applying force
                bulletInstance1.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 400f)); //applying force in y-direction
            }
            else
            {
                //Applying force
                bulletInstance1.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 400f)); //applying force in -y-direction
            }
            Invoke("ChangeBulletTag3", 0.16f);
        }
        Invoke("ChangeBulletTag", 0.16f);

        DeactivatePowerArrow();
        DeactivatePowerEffects();

        player_weapon_controller.DeactivateEnergyShield();
    }


    /// <summary>
    /// Each call subtracts Time.deltaTime. The first countdown runs down, later calls run the
    /// second, and when both are spent the power arrow is armed. Example: base 1 and second 0.5
    /// need about 1.5 seconds of calls.
    /// </summary>
    public void PowerArrorTimer()
    {
        if (power_arrow_activated) { return; }
        // The same bow range as LoadPowerArrowEffect, so the effect exists whenever SetPowerArrow
        // can be reached. Only weapon id 0 charges.
        if(PlayerInventory.current_bow_id == 0 || PlayerInventory.current_bow_id>= 7) { return; }
        if(current_weapon.current_weapon_id != 0) { return; }

        if (current_arrow_holding_time > 0) {
            current_arrow_holding_time -= Time.deltaTime;
        }
        else
        {
            StartPowerArrow();
        }
    }

    /// <summary>
    /// Second stage, reached only once the first countdown is at or below zero.
    /// </summary>
    void StartPowerArrow()
    {
        if (second_current_arrow_holding_time > 0)
        {
            second_current_arrow_holding_time -= Time.deltaTime;
        }
        else
        {
            SetPowerArrow();
        }
    }

    /// <summary>
    /// The isPlaying check keeps repeated calls from restarting the effect.
    /// </summary>
    void SetPowerArrow()
    {
        power_arrow_activated = true;
        if (!power_arrow_activate_effect.isPlaying)
        {
            power_arrow_activate_effect.Play();
        }
    }

    /// <summary>
    /// Refills both countdowns but leaves the effect alone; LaunchPowerArrow stops it separately
    /// through DeactivatePowerEffects.
    /// </summary>
    void DeactivatePowerArrow()
    {
        power_arrow_activated = false;
        current_arrow_holding_time = base_arrow_holding_time;
        second_current_arrow_holding_time = second_base_arrow_holding_time;
    }

    void DeactivatePowerEffects()
    {
        power_arrow_activate_effect.Stop();
    }

    /// <summary>
    /// The bow id is read once, at Init, so the effect and sound match the bow held then.
    /// </summary>
    void LoadPowerArrowEffect()
    {
        if (PlayerInventory.current_bow_id == 0 || PlayerInventory.current_bow_id >= 7)
        {
            return;
        }
        // The effect prefab and sound clip are found by name from the bow id and parented to the
        // bow point, with the effect turned 90 degrees about x.
        power_arrow_activate_effect = Instantiate(Resources.Load<ParticleSystem>("Prefabs/PowerArrowEffects/BowEffects/PAAE_" + PlayerInventory.current_bow_id), bow_point);
        power_arrow_activate_effect.transform.localPosition = Vector2.zero;
        power_arrow_activate_effect.transform.localRotation = Quaternion.Euler(90f, 0, 0);

        power_arrow_sound = Resources.Load<AudioClip>("Prefabs/PowerArrowEffects/Sounds/PAS_" + PlayerInventory.current_bow_id);
        
    }

}
