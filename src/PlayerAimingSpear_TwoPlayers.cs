/*
 * Handles drag aiming and throwing of a spear in a two-player match, with an optional charged
 * power spear. RotateAimingBlog turns the drag into a clamped angle, a head and body pose and a
 * launch direction. LaunchSpear fires the animator trigger and locks throwing, and
 * LaunchSimpleSpear spawns either the normal or the power projectile. PowerArrorTimer runs two
 * countdowns that arm the power spear, but only for spear ids 10 and 11, the same ids for which
 * LoadPowerArrowEffect loads its prefab, effect and sound. Init must run first to open throwing,
 * reset both countdowns and load those assets.
 */
using UnityEngine;

public class PlayerAimingSpear_TwoPlayers : MonoBehaviour
{
    public PlayerWeaponController_TwoPlayers player_weapon_controller;

    public Transform r_arm_part;
    public Transform head;
    public Transform body;
    public bool isAiming;
    // Aiming part
    //=========================================
    Vector2 directionVector;
    Vector2 fingerVector;
    Vector2 previous_fingerVector;

    /// <summary>
    /// Drag clamped to length 6; power is its length times 142, from 0 to 852.
    /// </summary>
    Vector2 vDistance;
    Vector2 force;
    //=========================================
    public GameObject arrow;

    public GameObject spear;
    float k;
    public GameObject spear_bullet;
    GameObject spearInstance;

    public bool is_Dead;
    public bool spear_is_active;

    public float angle;
    /// <summary>
    /// Below 71 (a drag under 0.5 units) aiming leaves the pose unchanged and LaunchSpear does
    /// nothing.
    /// </summary>
    float power;
    float distance;
    float offset;
    float D, deg;
    float required_angle;

    public Animator anim;

    public AnimationClip spear_throw_anim;

    /// <summary>
    /// False from LaunchSpear until ShowSpear runs, which blocks aiming and further throws.
    /// </summary>
    bool can_throw_spear;
    // Use this for initialization

    [Header("Power arrow")]
    public GameObject power_bullet;
    public float base_arrow_holding_time;
    public float second_base_arrow_holding_time;
    /// <summary>
    /// Countdowns copied from the base values in Init and after every throw; both must reach zero
    /// before the power spear is armed.
    /// </summary>
    float current_arrow_holding_time;
    float second_current_arrow_holding_time;
    /// <summary>
    /// When true, the next LaunchSimpleSpear spawns the power spear instead of the normal one.
    /// </summary>
    bool power_arrow_activated;

    ParticleSystem power_arrow_effect;
    ParticleSystem power_arrow_activate_effect;

    public AudioClip power_arrow_sound;

    /// <summary>
    /// For player 2, its rotation replaces the held spear's rotation when a projectile is spawned.
    /// </summary>
    public Transform spear_for_2d_player;

    public void Init() {
        can_throw_spear = true;
        current_arrow_holding_time = base_arrow_holding_time;
        second_current_arrow_holding_time = second_base_arrow_holding_time;
        LoadPowerArrowEffect();
    }

    public void RotateAimingBlog(Vector2 pos1, Vector2 pos2) {
        if (!can_throw_spear) {
            return;
        }

        if (player_weapon_controller.player_number == 1) {
            // Player 2's reversed vector is undone by Rotating2, so both players throw along pos1
            // - pos2.
            fingerVector = pos1 - pos2;
        } else {
            fingerVector = pos2 - pos1;
        }

        // Only an exactly repeated raw drag is skipped, because the comparison happens before
        // normalizing.
        if (previous_fingerVector == fingerVector)
            return;

        previous_fingerVector = fingerVector;

        fingerVector.Normalize();

        vDistance = Vector2.ClampMagnitude((pos1 - pos2), 6f);
        power = vDistance.magnitude * 142f;

        Moving(pos1, pos2);

        if (power < 71)
            return;

        if (player_weapon_controller.player_number == 1) {
            Rotating();
        } else {
            Rotating2();
        }
    }

    void Moving(Vector2 pos1, Vector2 pos2) {
        distance = Vector2.Distance(pos1, pos2);
        if (distance > 6f)
            distance = 6f;
    }

    void Rotating() {
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;

        // Clamped to -60..65; for example a drag vector (4,-4) gives -45, so the head holds at -20
        // and the body turns -45.
        if (angle > 65)
            angle = 65;
        else if (angle < -60) {
            angle = -60;
        }

        // The head follows the clamped angle within -25..25 inclusive and holds at ±20 beyond
        // that.
        if (angle >= -25 && angle <= 25) {
            head.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        } else if (angle > 25) {
            head.localRotation = Quaternion.AngleAxis(20, Vector3.forward);
        } else {
            head.localRotation = Quaternion.AngleAxis(-20, Vector3.forward);
        }

        if (angle > 65) {
            body.rotation = Quaternion.AngleAxis(35, Vector3.forward);
        } else if (angle < -60) {
            body.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        } else {
            body.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }

        // Uses the clamped angle, so the throw never leaves the -60..65 range.
        directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
    }

    void Rotating2() {
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
        // Mirrored for player 2: the angle is negated and rotations use Vector3.back.
        angle = -angle;

        if (angle > 65)
            angle = 65;
        else if (angle < -60)
        {
            angle = -60;
        }

        if (angle >= -25 && angle <= 25)
        {
            head.localRotation = Quaternion.AngleAxis(angle, Vector3.back);
        }
        else if (angle > 25)
        {
            head.localRotation = Quaternion.AngleAxis(20, Vector3.back);
        }
        else
        {
            head.localRotation = Quaternion.AngleAxis(-20, Vector3.back);
        }

        if (angle > 65)
        {
            body.rotation = Quaternion.AngleAxis(35, Vector3.back);
        }
        else if (angle < -60)
        {
            body.rotation = Quaternion.AngleAxis(angle, Vector3.back);
        }
        else
        {
            body.rotation = Quaternion.AngleAxis(angle, Vector3.back);
        }

        // For the unclamped atan2 angle a this gives -(cos a, sin a), which is the normalized pos1
        // - pos2.
        directionVector = new Vector2(Mathf.Cos(-angle * Mathf.Deg2Rad), Mathf.Sin(-angle * Mathf.Deg2Rad));
        directionVector = -directionVector;
    }

    public void LaunchSpear() {
        if (power < 71 || !can_throw_spear) {
            return;
        }

        anim.SetTrigger("throw_spear");
        can_throw_spear = false;
        // Stops only the activation effect; power_arrow_activated stays set, so LaunchSimpleSpear
        // still takes the power path.
        DeactivatePowerEffects();
    }

    void ReleaseSpearAfterDeath() {
        // Unparents the held spear and hands it to physics with the arm's current velocity.
        spear.transform.SetParent(null);
        spear.GetComponent<Rigidbody2D>().isKinematic = false;
        spear.GetComponent<Rigidbody2D>().velocity = r_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    public void LaunchSimpleSpear()
    {
        // An armed power spear replaces the normal throw entirely.
        if (power_arrow_activated) {
            LaunchPowerArrow();
            return;
        }
        spear.SetActive(false);

        // Player 2 spawns with spear_for_2d_player's rotation instead of the held spear's.
        if (player_weapon_controller.player_number == 1) {
            spearInstance = Instantiate(spear_bullet, spear.transform.position, spear.transform.rotation);
        } else {
            spearInstance = Instantiate(spear_bullet, spear.transform.position, spear_for_2d_player.rotation);
        }
        

        spearInstance.GetComponent<ArrowControllerD>().CollideWithEnemyImmediately();

        // Fixed force of 6 × 852 = 5112 along the aim, whatever the drag length.
        force = directionVector * 6f * 852f;
        spearInstance.GetComponent<Rigidbody2D>().AddForce(force);

        player_weapon_controller.PlayLaunchingArrowSound();

        Invoke("ShowSpear", (spear_throw_anim.length - 0.1f));

        // Resets both countdowns even when not armed, so a partial charge restarts after every
        // normal throw.
        DeactivatePowerArrow2();

        // Retags whatever spearInstance holds 0.16 s later.
        Invoke("ChangeBulletTag", 0.16f);

        player_weapon_controller.DeactivateEnergyShield();
    }

    void ChangeBulletTag()
    {
        spearInstance.tag = "e_arrow";
    }

    void ShowSpear() {
        if (is_Dead) {
            return;
        }

        // Throwing reopens even while frozen; only showing the spear waits for
        // ShowSpearAfterFreeze.
        can_throw_spear = true;

        if (player_weapon_controller.is_frozen)
        {
            spear_was_not_shown = true;
            return;
        }    

        spear.SetActive(true);
    }

    bool spear_was_not_shown;

    public void ShowSpearAfterFreeze() {
        // Acts only after ShowSpear held the spear back during a freeze, and clears the flag so it
        // runs once.
        if (spear_was_not_shown) {
            spear_was_not_shown = false;
            spear.SetActive(true);
        }
    }

    public void KillPlayer() {
        // Set first so a pending ShowSpear no longer restores the spear.
        is_Dead = true;

        CancelInvoke("FindAngleAndPower");
        CancelInvoke("LaunchingArrow");
        // The held spear is dropped after a random delay of 0.1 to 0.3 s.
        Invoke("ReleaseSpearAfterDeath", Random.Range(0.1f, 0.3f));
        player_weapon_controller.DeactivateEnergyShield();
    }

    void LaunchPowerArrow() {
        spear.SetActive(false);

        spearInstance = Instantiate(power_bullet, spear.transform.position, player_weapon_controller.player_number == 1 ? spear.transform.rotation : spear_for_2d_player.rotation);

        // Same fixed 5112 force as the normal spear.
        force = directionVector * 6f * 852f;

        spearInstance.GetComponent<Rigidbody2D>().AddForce(force);

        if (GlobalVariables.Sound) {
            // The power sound plays at the world origin, and only when GlobalVariables.Sound is
            // on; PlayLaunchingArrowSound is not called here.
            AudioSource.PlayClipAtPoint(power_arrow_sound, Vector3.zero);
        }

        // Resets both countdowns so the next charge starts from the base times.
        DeactivatePowerArrow();

        Invoke("ShowSpear", (spear_throw_anim.length - 0.1f));

        Invoke("ChangeBulletTag", 0.16f);

        player_weapon_controller.DeactivateEnergyShield();
    }

    /// <summary>
    /// Counts down by Time.deltaTime, so it measures seconds only when called once per frame; for
    /// example base times of 1 and 0.5 arm the power spear after about 1.5 s of calls.
    /// </summary>
    public void PowerArrorTimer() {
        if (power_arrow_activated) {
            return;
        }

        // Only spear ids 10 and 11 can charge, matching the ids that LoadPowerArrowEffect loads
        // assets for.
        if (PlayerInventory.current_spear_id < 10 || PlayerInventory.current_spear_id > 11) {
            return;
        }

        if (current_arrow_holding_time > 0f) {
            current_arrow_holding_time -= Time.deltaTime;
        } else {
            // Once the first countdown is spent, each call advances the second one instead.
            StartPowerArrow();
        }
    }

    void StartPowerArrow() {
        if (second_current_arrow_holding_time > 0f) {
            second_current_arrow_holding_time -= Time.deltaTime;
        } else {
            SetPowerArrow();
        }
    }

    void SetPowerArrow() {
        power_arrow_activated = true;

        // Starts the activation effect without restarting it if it is already playing.
        if (!power_arrow_activate_effect.isPlaying) {
            power_arrow_activate_effect.Play();
        }
    }

    void DeactivatePowerArrow() {
        // Does nothing unless armed, unlike DeactivatePowerArrow2, which always resets.
        if (!power_arrow_activated) {
            return;
        }

        power_arrow_activated = false;

        current_arrow_holding_time = base_arrow_holding_time;
        second_current_arrow_holding_time = second_base_arrow_holding_time;
    }

    void DeactivatePowerArrow2() {
        power_arrow_activated = false;

        current_arrow_holding_time = base_arrow_holding_time;
        second_current_arrow_holding_time = second_base_arrow_holding_time;
    }

    void DeactivatePowerEffects() {
        // The effect is stopped only while armed.
        if (!power_arrow_activated) {
            return;
        }

        power_arrow_activate_effect.Stop();
    }

    void LoadPowerArrowEffect() {
        if (PlayerInventory.current_spear_id < 10 || PlayerInventory.current_spear_id > 11)
            return;

        // Replaces the inspector's power_bullet with a prefab named by the id; for example id 10
        // loads p_spear_10.
        power_bullet = Resources.Load<GameObject>("Prefabs/Spears/PowerSpears/p_spear_" + PlayerInventory.current_spear_id);

        // The effect is parented to the arrow object at its local origin, so it follows that
        // object.
        power_arrow_activate_effect = Instantiate(Resources.Load<ParticleSystem>("Prefabs/Spears/Effects/PAAE_" + PlayerInventory.current_spear_id), arrow.transform);
        power_arrow_activate_effect.transform.localPosition = Vector2.zero;

        // The sound path uses index 1 for every spear id.
        power_arrow_sound = Resources.Load<AudioClip>("Prefabs/PowerArrowEffects/Sounds/PAS_" + 1);
    }
}
