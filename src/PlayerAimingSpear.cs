/*
 * Turns a drag between two world points into a clamped aim angle and throw power, poses the head
 * and body to match, and throws either a normal spear or a charged power spear. The weapon
 * controller calls RotateAimingBlog and PowerArrorTimer on each drag frame and LaunchSpear on
 * release. LaunchSpear only fires the "throw_spear" trigger. LaunchSimpleSpear, called separately,
 * spawns the projectile using the direction stored by the most recent Rotating call.
 * can_throw_spear blocks both aiming and launching from that trigger until ShowSpear runs near the
 * end of the throw clip. Init must run first so the charge timers and power-spear assets are
 * ready.
 */
using UnityEngine;

public class PlayerAimingSpear : MonoBehaviour {

    public PlayerWeaponController player_weapon_controller;

    public Transform r_arm_part;
    public Transform head;
    public Transform body;

    public bool isAiming;

    private Vector2 directionVector;
    private Vector2 fingerVector;
    private Vector2 previous_fingerVector;
    private Vector2 vDistance;

    private Vector2 force;

    private float k;

    public GameObject arrow;
    public GameObject spear;
    public GameObject spear_bullet;

    private GameObject spearInstance;

    public bool is_Dead;

    public bool spear_is_active;

    public float angle;
    private float power;
    private float distance;
    private float offset;
    private float D;
    private float deg;
    private float required_angle;

    public Animator anim;
    public AnimationClip spear_throw_anim;
    private bool can_throw_spear;

    [Header("Power arrow")]
    public GameObject power_bullet;
    /// <summary>
    /// The charge has two stages: the first countdown starts from this value, then the second from
    /// second_base_arrow_holding_time. The power spear arms only when both reach zero, so the total
    /// hold is their sum, e.g. 1 s plus 0.5 s gives 1.5 s.
    /// </summary>
    public float base_arrow_holding_time;
    public float second_base_arrow_holding_time;
    private float current_arrow_holding_time;
    private float second_current_arrow_holding_time;
    private bool power_arrow_activated;
    private ParticleSystem power_arrow_effect;
    private ParticleSystem power_arrow_activate_effect;
    public AudioClip power_arrow_sound;

    /// <summary>
    /// Set when the throw cooldown ends while the player is frozen, so that ShowSpearAfterFreeze
    /// shows the spear model later instead.
    /// </summary>
    private bool spear_was_not_shown;

    public void Init() {
        can_throw_spear = true;
        current_arrow_holding_time = base_arrow_holding_time;
        second_current_arrow_holding_time = second_base_arrow_holding_time;
        LoadPowerArrowEffect();
    }

    /// <summary>
    /// pos1 is the drag start and pos2 the current point. The aim vector runs from pos2 back toward
    /// pos1, as in a pull-back. Power is the drag length, capped at 6, times 142, so it peaks at
    /// 852.
    /// </summary>
    public void RotateAimingBlog (Vector2 pos1, Vector2 pos2) {
        if (!can_throw_spear) { return; }
        fingerVector = pos1 - pos2;
        // An unchanged drag returns here and keeps the previous power and pose.
        if (previous_fingerVector == fingerVector) { return; }
        previous_fingerVector = fingerVector;
        fingerVector.Normalize ();
        // A drag 10 units long is clamped to 6 and gives a power of 6 * 142 = 852.
        vDistance = Vector2.ClampMagnitude (pos1 - pos2, 6);
        power = vDistance.magnitude * 142;
        Moving (pos1, pos2);
        // A power of 71 equals a drag of 0.5 units. Below that the pose is not updated, and
        // LaunchSpear refuses to throw.
        if (power < 71) { return; }
        Rotating (pos2);
    }

    private void Moving (Vector2 pos1, Vector2 pos2) {
        distance = Vector2.Distance (pos1, pos2);
        if (distance > 6) {
            distance = 6;
        }
    }

    private void Rotating (Vector2 pos2) {
        // The angle comes from the normalized vector and is clamped to the range -60 to 65. A drag
        // vector of (1,1) gives 45, while (0,1) gives 90, which is clamped to 65.
        angle = Mathf.Atan2 (fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
        if (angle > 65) {
            angle = 65;
        } else if (angle <-60) {
            angle = -60;
        }
        // The head follows the angle only within ±25. Beyond that it is held at ±20.
        if (angle >= -25 && angle <= 25)
        {
            head.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else if (angle > 25)
        {
            head.localRotation = Quaternion.AngleAxis(20, Vector3.forward);
        }
        else
        {
            head.localRotation = Quaternion.AngleAxis(-20, Vector3.forward);
        }

        if (angle > 65)
        {
            body.rotation = Quaternion.AngleAxis(35, Vector3.forward);
        }
        else if (angle < -60)
        {
            body.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else
        {
            body.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }

        // The direction is rebuilt from the clamped angle, so the throw respects the clamp rather
        // than the raw drag. Both launch methods scale this unit vector into a force.
        directionVector = new Vector2 (Mathf.Cos (angle * Mathf.Deg2Rad), Mathf.Sin (angle * Mathf.Deg2Rad));
        AimTips.instance.ShowAimingTip (pos2, 6, directionVector, arrow.transform.position);
    }

    /// <summary>
    /// Needs power of at least 71 from the latest drag. can_throw_spear is cleared here, so drags
    /// are ignored until ShowSpear runs. Only the particle effect is stopped: power_arrow_activated
    /// stays set, so LaunchSimpleSpear still picks the power spear.
    /// </summary>
    public void LaunchSpear () {
        if (power < 71 || !can_throw_spear){ return; }
        anim.SetTrigger ("throw_spear");
        can_throw_spear = false;
        DeactivatePowerEffects ();
    }

    /// <summary>
    /// Runs after a short delay set by KillPlayer. It detaches the held spear, makes its body
    /// dynamic and gives it the arm's velocity, so the spear falls away with the body.
    /// </summary>
    private void ReleaseSpearAfterDeath () {
        if (spear == null) { return; }

        spear.transform.SetParent (null);
        spear.GetComponent<Rigidbody2D> ().isKinematic = false;
        spear.GetComponent<Rigidbody2D> ().velocity = r_arm_part.GetComponent <Rigidbody2D> ().velocity;
    }

    /// <summary>
    /// Delegates entirely to LaunchPowerArrow when the charge is armed. Otherwise it hides the held
    /// spear and spawns a projectile at the same position and rotation.
    /// </summary>
    public void LaunchSimpleSpear () {
        if (power_arrow_activated) { LaunchPowerArrow (); return; }
        spear.SetActive (false);
        spearInstance = Instantiate (spear_bullet, spear.transform.position, spear.transform.rotation);
        spearInstance.GetComponent<ArrowControllerD> ().CollideWithEnemyImmediately ();
        // The force has a fixed size of 6 * 852 = 5112, whatever the drag power. A direction of
        // (1,0) gives (5112,0).
        force = directionVector * 6f * 852f;
        spearInstance.GetComponent<Rigidbody2D> ().AddForce (force);
        player_weapon_controller.PlayLaunchingArrowSound ();
        Player_statistics.arrows_count++;
        // With a 0.5 s throw clip, the spear returns 0.4 s after launch.
        Invoke ("ShowSpear", spear_throw_anim.length - 0.1f);
        // Resets both charge timers even when the charge was only partway done, so the next charge
        // starts from the beginning.
        DeactivatePowerArrow2 ();
    }

    /// <summary>
    /// When the player is dead, this neither restores throwing nor shows the spear. When frozen,
    /// throwing is restored but showing the model is deferred.
    /// </summary>
    private void ShowSpear () {
        if (is_Dead) { return; }
        can_throw_spear = true;
        if (player_weapon_controller.is_frozen) {
            spear_was_not_shown = true;
            return;
        }
        spear.SetActive (true);
    }

    public void ShowSpearAfterFreeze () {
        if (spear_was_not_shown) {
            spear_was_not_shown = false;
            spear.SetActive (true);
        }
    }

    /// <summary>
    /// is_Dead stops a pending ShowSpear from bringing the spear back. The spear drops after a
    /// random delay of 0.1 to 0.3 s.
    /// </summary>
    public void KillPlayer () {
        is_Dead = true;
        CancelInvoke ("FindAngleAndPower");
        CancelInvoke ("LaunchingArrow");
        Invoke("ReleaseSpearAfterDeath", Random.Range (0.1f, 0.3f));
    }

    /// <summary>
    /// Uses the same fixed force as the simple spear, but with the power_bullet prefab and its own
    /// sound.
    /// </summary>
    private void LaunchPowerArrow () {
        spear.SetActive (false);
        spearInstance = Instantiate (power_bullet, spear.transform.position, spear.transform.rotation);
        force = directionVector * 6f * 852f;
        spearInstance.GetComponent<Rigidbody2D> ().AddForce (force);
        if (GlobalVariables.Sound) { AudioSource.PlayClipAtPoint (power_arrow_sound, Vector3.zero); }
        Player_statistics.arrows_count++;
        DeactivatePowerArrow ();
        Invoke ("ShowSpear", spear_throw_anim.length - 0.1f);
    }

    /// <summary>
    /// Runs only for spear ids 10 and 11, the same range in which LoadPowerArrowEffect creates the
    /// effect. Each call removes one frame's deltaTime from the first stage, and then from the
    /// second stage.
    /// </summary>
    public void PowerArrorTimer () {
        if (power_arrow_activated) { return; }
        if (PlayerInventory.current_spear_id < 10 || PlayerInventory.current_spear_id > 11) { return; }
        if (current_arrow_holding_time > 0) {
            current_arrow_holding_time -= Time.deltaTime;
        } else {
            StartPowerArrow ();
        }
    }

    private void StartPowerArrow () {
        if (second_current_arrow_holding_time > 0) {
            second_current_arrow_holding_time -= Time.deltaTime;
        } else {
            SetPowerArrow ();
        }

    }

    private void SetPowerArrow () {
        power_arrow_activated = true;
        // The isPlaying check keeps the effect from restarting on every frame after the charge
        // arms.
        if (!power_arrow_activate_effect.isPlaying) { power_arrow_activate_effect.Play (); }
    }

    /// <summary>
    /// Resets the timers only if the charge was armed.
    /// </summary>
    private void DeactivatePowerArrow () {
        if (!power_arrow_activated) { return; }
        power_arrow_activated = false;
        current_arrow_holding_time = base_arrow_holding_time;
        second_current_arrow_holding_time = second_base_arrow_holding_time;
    }

    private void DeactivatePowerArrow2 () {
        power_arrow_activated = false;
        current_arrow_holding_time = base_arrow_holding_time;
        second_current_arrow_holding_time = second_base_arrow_holding_time;
    }

    private void DeactivatePowerEffects () {
        if (!power_arrow_activated) { return; }
        power_arrow_activate_effect.Stop ();
    }

    /// <summary>
    /// Assets are loaded by path from the current spear id. The activation effect is parented to
    /// the arrow at local zero so it follows it. The sound path uses a fixed suffix, so both ids
    /// share one clip.
    /// </summary>
    private void LoadPowerArrowEffect () {
        if (PlayerInventory.current_spear_id < 10 || PlayerInventory.current_spear_id > 11) { return; }
        power_bullet = Resources.Load<GameObject> ("Prefabs/Spears/PowerSpears/p_spear_" + PlayerInventory.current_spear_id);
        power_arrow_activate_effect = Instantiate (Resources.Load<ParticleSystem> ("Prefabs/Spears/Effects/PAAE_" + PlayerInventory.current_spear_id), arrow.transform);
        power_arrow_activate_effect.transform.localPosition = Vector2.zero;
        power_arrow_sound = Resources.Load <AudioClip> ("Prefabs/PowerArrowEffects/Sounds/PAS_" + 1);
    }
}
