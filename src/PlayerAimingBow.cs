/*
 * Drives a bow-holding character's aiming pose from a drag between two points, then fires arrows.
 * RotateAimingBlog turns the drag into a pull length of at most 6 and a normalized direction.
 * Moving uses them to pull the right arm part and bowstring back, and Rotating turns the head,
 * both arms and the bow and shows the aim tip. LunchArrow reuses the power, vDistance and
 * directionVector left by the last aiming call to spawn and push projectiles, picking the plain or
 * power variant. Init must run first; PowerArrorTimer counts down by frame time on each call while
 * the arrow is held.
 */
using UnityEngine;

public class PlayerAimingBow : MonoBehaviour {
    public PlayerWeaponController player_weapon_controller;
    public Transform R_arm;
    public Transform L_arm;
    public Transform R_arm_part;
    public Transform L_arm_part;
    public Transform head;
    public Transform bow;
    public Transform bow_point;
    public bool isAiming = false;
    /// <summary>
    /// directionVector is written by Rotating and read by both launch methods, so a launch flies
    /// along the last aim that passed the power threshold.
    /// </summary>
    private Vector2 directionVector;
    private Vector2 fingerVector;
    private Vector2 previous_fingerVector = Vector2.zero;
    private Vector2 vDistance;
    private Vector2 force;
	public SpriteRenderer R_arm_spr_rnd;
    public LineRenderer bowstring;
    /// <summary>
    /// Ratio of the horizontal hand spacing to the left-arm-to-bow-point spacing, measured once in
    /// Init from the starting pose and used by Rotating as a scale on the sine of the aim angle.
    /// </summary>
    float k;
    public GameObject arrow;
    public GameObject[] bullets;
    private GameObject bulletInstance;
    public bool is_Dead = false;
    public bool arrow_is_active = false;
    public float angle;
    /// <summary>
    /// Clamped drag length times 142, so it ranges from 0 to 852; aiming and launching both require
    /// at least 71, which is a drag of 0.5 units.
    /// </summary>
    float power;
    float distance;
    float offset;
    float D;
    float deg;
    float required_angle;

    [Header("Power arrow")]

    public GameObject[] power_bullets;
    /// <summary>
    /// Two-stage hold countdown: the first time runs down, then the second, and only when both
    /// reach zero does the power arrow arm.
    /// </summary>
    public float base_arrow_holding_time;
    public float second_base_arrow_holding_time;

    float current_arrow_holding_time;
    float second_current_arrow_holding_time;

    bool power_arrow_activated;

    ParticleSystem power_arrow_effect;
    ParticleSystem power_arrow_activate_effect;

    public AudioClip power_arrow_sound;


    public void Init()
    {
        // Three bowstring points, top tip, nock and bottom tip, in local coordinates; only index 1
        // moves when drawing.
        bowstring.positionCount = 3;
        bowstring.sortingOrder = 3;
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));


        float hand_distance = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);
        float bow_point_distance = Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);
        k = hand_distance / bow_point_distance;


        current_arrow_holding_time = base_arrow_holding_time;
        second_current_arrow_holding_time = second_base_arrow_holding_time;

        // The effect and sound are chosen by PlayerInventory.current_bow_id as it stands when Init
        // runs.
        LoadPowerArrowEffect();
        
        
    }

    public void RotateAimingBlog(Vector2 pos1, Vector2 pos2)
    {
        // The raw drag is compared with the previous raw drag before normalizing, so an unmoved
        // pointer skips all pose work and the comparison is like for like.
        fingerVector = pos1 - pos2;

        if (previous_fingerVector == fingerVector)
        {
            return;
        }
        previous_fingerVector = fingerVector;

        fingerVector.Normalize();

        // A drag of (9, 12), length 15, is clamped to (3.6, 4.8), length 6, which gives the
        // maximum power of 852.
        vDistance = Vector2.ClampMagnitude(pos1 - pos2, 6f);
        power = vDistance.magnitude * 142f;
        // Below the threshold the pose and arrow are left as they were, though
        // previous_fingerVector has already been updated.
        if (power < 71)
        {
            return;
        }

        // The held arrow reappears on the first long enough drag after a launch, because
        // LunchArrow hides it.
        if (!arrow_is_active)
        {
            arrow_is_active = true;
            arrow.SetActive(true);
        }

        Moving(pos1, pos2);
        Rotating(pos2);

    }

    void Moving(Vector2 pos1, Vector2 pos2)
    {
        distance = Vector2.Distance(pos1, pos2);
        if (distance > 6f)
        {
            distance = 6f;
        }

        // The arm part sits at the bow point's height along the arm's local y plus a constant, and
        // the pull adds a quarter of the drag: at full drag of 6 that is 1.5 units.
        offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2(0, offset + distance / 4f);
		// The right arm sprite is hidden once the arm part has been pulled above 0.029 local y and
		// shown again otherwise.
		if (R_arm_part.localPosition.y > 0.029f)
			R_arm_spr_rnd.enabled = false;
		else
			R_arm_spr_rnd.enabled = true;
        // The nock moves back by the same quarter of the drag as the arm part, from x -0.4 to as
        // far as -1.9 at full draw.
        bowstring.SetPosition(1, new Vector3(-0.4f - distance / 4f, -0.1f, 0));

    }

    void Rotating(Vector2 pos2)
    {
        // The angle is clamped to the range -60 to 65 degrees; the head follows it inside ±25 and
        // is held at 25 or -25 beyond that.
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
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
            head.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else if (angle > 25f)
        {
            head.rotation = Quaternion.AngleAxis(25f, Vector3.forward);
        }
        else
        {
            head.rotation = Quaternion.AngleAxis(-25f, Vector3.forward);
        }
        R_arm.rotation = Quaternion.AngleAxis(angle + 90f, Vector3.forward);


        // With k = 0.5 and angle 30: D = 0.25, deg ≈ 14.5, required_angle = 180 - 14.5 - 30 + 90 =
        // 225.5, so the left arm gets -225.5 and the bow gets -104.5 locally.
        D = k * Mathf.Sin(angle * Mathf.Deg2Rad);
        deg = Mathf.Asin(D) * Mathf.Rad2Deg;

        required_angle = 180f - deg - angle;
        required_angle += 90f;
        L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.forward);
        bow.localRotation = Quaternion.Euler(new Vector3(0, 0, -(90f + deg)));

        // Built from the clamped angle, so the launch direction stays within the aim limits even
        // when the drag points further.
        directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));

        AimTips.instance.ShowAimingTip(pos2, distance, directionVector, arrow.transform.position);
    }

    /// <summary>
    /// Acts on the state left by the last aiming call; a release whose last drag was shorter than
    /// 0.5 does nothing and leaves the pose drawn.
    /// </summary>
    public void LunchArrow()
    {
        if (power < 71f)
            return;

        // Restores the nock and arm to rest before the projectile spawns.
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
        Reset_R_arm_part();

        arrow.SetActive(false);
        arrow_is_active = false;


        
        // power_arrow_activated is set only once both hold timers have run out in PowerArrorTimer.
        if (!power_arrow_activated)
        {
            LaunchSimpleArrow();
        }
        else
        {
            LaunchPowerArrow();
        }

        
        

    }



    public void ResetBowString()
    {
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));
    }

    /// <summary>
    /// The same offset as Moving with zero pull, and the arm sprite is shown again.
    /// </summary>
    void Reset_R_arm_part()
    {
        float arm_offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2(0, arm_offset);
		R_arm_spr_rnd.enabled = true;
    }

    /// <summary>
    /// Makes the right arm part physics-driven by switching off kinematic and enabling its hinge,
    /// resets the string and arm, then drops the bow and the arrow after separate random delays of
    /// 0.1 to 0.3 s.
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
        
        Invoke("ReleaseBowAfterDeath", Random.Range(0.1f, 0.3f));
        Invoke("ReleaseArrowAfterDeath", Random.Range(0.1f, 0.3f));
        


    }

    /// <summary>
    /// Detaches the bow and gives it the left arm part's velocity so it flies off with the falling
    /// body.
    /// </summary>
    void ReleaseBowAfterDeath()
    {
		bow.transform.SetParent (null);
        bow.GetComponent<Rigidbody2D>().isKinematic = false;
        bow.GetComponent<Rigidbody2D>().velocity = L_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    void ReleaseArrowAfterDeath()
    {
        arrow.transform.SetParent(null);
        arrow.GetComponent<Rigidbody2D>().isKinematic = false;
        arrow.GetComponent<Rigidbody2D>().velocity = R_arm_part.GetComponent<Rigidbody2D>().velocity;
    }


    void LaunchSimpleArrow()
    {
        // The prefab is picked by indexing bullets with the current weapon id.
        bulletInstance = Instantiate(bullets[CurrentWeapon.instance.current_weapon_id], arrow.transform.position, arrow.transform.rotation);

        // Because power is itself 142 times the drag length, force grows with the square of the
        // drag: length 6 gives 6 × 852 = 5112, and length 3 gives 3 × 426 = 1278.
        force = directionVector * vDistance.magnitude * power;
        bulletInstance.GetComponent<Rigidbody2D>().AddForce(force);
        player_weapon_controller.PlayLaunchingArrowSound();
		// Weapon 5 adds two more copies pushed with the same force plus or minus 400 on y, and is
		// counted as three arrows below.
		if (CurrentWeapon.instance.current_weapon_id == 5)
        {
            GameObject d = Instantiate(bullets[CurrentWeapon.instance.current_weapon_id], arrow.transform.position, arrow.transform.rotation);
            GameObject e = Instantiate(bullets[CurrentWeapon.instance.current_weapon_id], arrow.transform.position, arrow.transform.rotation);
            d.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 400));
            e.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 400));

            
        }

        if (CurrentWeapon.instance.current_weapon_id == 5)
        {
            Player_statistics.arrows_count += 3;
        }
        else
        {
            Player_statistics.arrows_count += 1;
        }
        // One arrow is spent in the inventory per shot, and the hold timers are reset so power
        // charging restarts after every plain shot.
        GameInventoryPanel.instance.SpendArrow(CurrentWeapon.instance.current_weapon_id);
        DeactivatePowerArrow();

        
    }

    void LaunchPowerArrow()
    {
        // power_bullets is indexed by bow id minus one, so bow 1 uses element 0.
        bulletInstance = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);

        force = directionVector * vDistance.magnitude * power;

        bulletInstance.GetComponent<Rigidbody2D>().AddForce(force);

        // The sound plays at the world origin, and only when GlobalVariables.Sound is on.
        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(power_arrow_sound, Vector3.zero);
        }

        // Extra projectiles depend on the bow: bow 1 adds two at ±400 on y, bow 5 adds four at
        // ±250 and ±450, bow 9 adds one at 450 with a random sign, and bows 2 and 3 add one at 400
        // with a random sign.
        if (PlayerInventory.current_bow_id == 1)
        {
            GameObject second_bulletInstance01 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            GameObject second_bulletInstance02 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);

            second_bulletInstance01.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 400));
            second_bulletInstance02.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 400));
        }

        if (PlayerInventory.current_bow_id == 5)
        {
            GameObject second_bulletInstance01 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            GameObject second_bulletInstance02 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            GameObject second_bulletInstance03 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            GameObject second_bulletInstance04 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);

            second_bulletInstance01.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 250));
            second_bulletInstance02.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 250));

            second_bulletInstance03.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 450));
            second_bulletInstance04.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 450));
        }

        if (PlayerInventory.current_bow_id == 9)
        {
            GameObject second_bulletInstance01 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);

            second_bulletInstance01.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 450 * (Random.value < 0.5f ? -1 : 1)));
        }



        if (PlayerInventory.current_bow_id == 2 || PlayerInventory.current_bow_id == 3)
        {
            GameObject second_bulletInstance01 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);

            if (Random.value > 0.5f)
            {
                second_bulletInstance01.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 400));
            }
            else
            {
                second_bulletInstance01.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 400));
            }
        }

        // Counts one arrow whatever the spread, and no inventory arrow is spent on this path.
        Player_statistics.arrows_count += 1;


        DeactivatePowerArrow();
        DeactivatePowerEffects();
    }





    /// <summary>
    /// Runs only while not yet armed, with bow id not 0, 7 or above 10, and weapon id 0. With base
    /// times of 1.0 and 0.5, about 1.5 s of calls arm the power arrow.
    /// </summary>
    public void PowerArrorTimer()
    {
        if (power_arrow_activated)
        {
            return;
        }

        if (PlayerInventory.current_bow_id == 0 || PlayerInventory.current_bow_id == 7 || PlayerInventory.current_bow_id > 10)
        {
            return;
        }

        if (CurrentWeapon.instance.current_weapon_id != 0)
        {
            return;
        }

        // Once the first time reaches zero or below it stays there, and every later call goes on
        // to the second stage.
        if (current_arrow_holding_time > 0)
        {
            current_arrow_holding_time -= Time.deltaTime;
        }
        else
        {
            StartPowerArrow();
        }
    }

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
    /// Setting the flag stops PowerArrorTimer from doing any more work until a launch clears it.
    /// </summary>
    void SetPowerArrow()
    {
        power_arrow_activated = true;

        if (!power_arrow_activate_effect.isPlaying)
        {
            power_arrow_activate_effect.Play();
        }
    }

    void DeactivatePowerArrow()
    {
        power_arrow_activated = false;

        current_arrow_holding_time = base_arrow_holding_time;
        second_current_arrow_holding_time = second_base_arrow_holding_time;
    }

    /// <summary>
    /// Called only after a power launch, so the activation effect keeps playing until one is fired.
    /// </summary>
    void DeactivatePowerEffects()
    {
        power_arrow_activate_effect.Stop();
    }

    /// <summary>
    /// Nothing is loaded for bow id 0 or above 10; otherwise the effect is spawned as a child of
    /// bow_point at its origin, turned 90 degrees about X.
    /// </summary>
    void LoadPowerArrowEffect()
    {
        if (PlayerInventory.current_bow_id == 0 || PlayerInventory.current_bow_id > 10)
        {
            return;
        }


        power_arrow_activate_effect = Instantiate(Resources.Load<ParticleSystem>("Prefabs/PowerArrowEffects/BowEffects/PAAE_" + PlayerInventory.current_bow_id), bow_point);
        power_arrow_activate_effect.transform.localPosition = Vector2.zero;
        power_arrow_activate_effect.transform.localRotation = Quaternion.Euler(90, 0, 0);

        // Replaces any power sound set in the inspector with the one loaded for the current bow.
        power_arrow_sound = Resources.Load<AudioClip>("Prefabs/PowerArrowEffects/Sounds/PAS_" + PlayerInventory.current_bow_id);
    }
}
