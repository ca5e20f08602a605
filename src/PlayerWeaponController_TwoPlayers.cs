/*
 * Per-player weapon controller for a two-player touch game. It tracks one finger that starts on
 * the player's half of the screen, turns that finger's drag into aiming calls and its release into
 * a launch. Each call goes to the bow, spear or shuriken aiming component, chosen by
 * current_weapon_type. A weapon change runs SwitchWeapon, which fires an animator trigger, tweens
 * head and body, and locks both input and further changes for the length of the spear_to_bow clip.
 * A bow change asked for during that lock is stored and replayed when the lock lifts. Awake reads
 * LinkingScriptForWeapons.instance, so that object must already exist.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using Sounds;

public class PlayerWeaponController_TwoPlayers : MonoBehaviour
{
    /// <summary>
    /// A value of 1 picks player 1's linking slots and the left half of the screen; any other value
    /// is treated as player 2 and the right half.
    /// </summary>
    public int player_number;
    private PlayerWeapons_TwoPlayers player_weapons;

    public AudioClip[] launching_arrow_sound;

    public enum weapons_type { bow = 0, spear = 1, shuriken = 2, axe = 3 }
    public static class Weapon_Type { public const weapons_type Bow = weapons_type.bow; }

    public weapons_type current_weapon_type;
    /// <summary>
    /// Holds the weapon in hand when SaveFirstWeaponType first ran, so that ChangeWeaponType can
    /// switch back to it later.
    /// </summary>
    public weapons_type first_weapons_type;

    public Animator anim;
    public AnimationClip spear_to_bow_anim;

    public bool is_Dead;

    private bool isAiming;
    /// <summary>
    /// False while a switch animation runs; TouchStart, TouchMove and TouchEnd all return early
    /// while it is false.
    /// </summary>
    private bool can_change_weapon_type = true;
    private Vector2 pos1;
    private Vector2 pos2;

    private PlayerAimingBow_TwoPlayer player_aiming_bow;
    private PlayerAimingSpear_TwoPlayers player_aiming_spear;
    private PlayerAimingShuriken_TwoPLayers player_aiming_shuriken;

    private bool first_weapon_was_saved;
    /// <summary>
    /// Set when ChangeWeaponTypeToBow arrives during the lock, so CanChangeWeaponType plays the bow
    /// switch once the lock ends.
    /// </summary>
    private bool bow_switch_pending;

    public Transform body;
    public Transform head;
    public GameObject bow;
    public GameObject arrow;
    public GameObject spear;
    public GameObject shuriken;
    public GameObject axe;

    public SpriteRenderer R_arm_spr_rnd;

    /// <summary>
    /// -1 means no finger is claimed; otherwise it is the fingerId whose moves and release belong
    /// to this player.
    /// </summary>
    private int f_id = -1;


    /// <summary>
    /// Used as the duration of the head and body tweens and of the change lock.
    /// </summary>
    private float change_anim_length;

    
    private bool energy_shield_is_deactivated;


    private Vector3 screen;

    [Header("Arrow effects")]
    public GameObject[] arrow_effects;

    [Header("Skills")]
    public EnergyShield_TwoPlayers energy_shield;

    public bool is_frozen;


    private void Awake()
    {
        player_aiming_bow = GetComponent<PlayerAimingBow_TwoPlayer>();
        player_aiming_spear = GetComponent<PlayerAimingSpear_TwoPlayers>();
        player_aiming_shuriken = GetComponent<PlayerAimingShuriken_TwoPLayers>();

        // spear_to_bow_anim must be assigned, or Awake fails here before any linking is done.
        change_anim_length = spear_to_bow_anim.length;

        if (player_number == 1)
        {
            player_weapons = LinkingScriptForWeapons.instance.CurrentWeapon_TwoPlayers_1.player_weapons;
            LinkingScriptForWeapons.instance.Linking_With_CurrentWeapon_1(this);
            LinkingScriptForWeapons.instance.CurrentWeapon_TwoPlayers_1.arrow_effects = arrow_effects;
            LinkingScriptForWeapons.instance.CurrentWeapon_TwoPlayers_1.SetArrowEffect();
            LinkingScriptForWeapons.instance.player_1_energy_shield = energy_shield;
            LinkingScriptForWeapons.instance.player_1_energy_shield_obj = energy_shield.gameObject;
        }
        else
        {
            player_weapons = LinkingScriptForWeapons.instance.CurrentWeapon_TwoPlayers_2.player_weapons;
            LinkingScriptForWeapons.instance.Linking_With_CurrentWeapon_2(this);
            LinkingScriptForWeapons.instance.CurrentWeapon_TwoPlayers_2.arrow_effects = arrow_effects;
            LinkingScriptForWeapons.instance.CurrentWeapon_TwoPlayers_2.SetArrowEffect();
            LinkingScriptForWeapons.instance.player_2_energy_shield = energy_shield;
            LinkingScriptForWeapons.instance.player_2_energy_shield_obj = energy_shield.gameObject;
        }

        // The aiming components are initialised only after player_weapons and the linking slots
        // are set above.
        player_aiming_bow.Init();
        player_aiming_spear.Init();
        player_aiming_shuriken.Init();
    }

    // Each player aims with the finger that began on his half of the screen (player 1 on the left).
    private void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                // A new touch is skipped if a finger is already claimed, if it lies on the other
                // player's half, or if it is over a UI element. Example: width 1080, x = 300 gives
                // 300 < 540 = true, which matches player 1 and so is accepted; for player 2 the
                // sides differ and it is skipped.
                if (f_id != -1 || (touch.position.x < Screen.width / 2f) != (player_number == 1) || EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                    continue;
                f_id = touch.fingerId;
                screen = Camera.main.ScreenToWorldPoint(touch.position);
                // pos1 stays fixed as the drag origin for the whole gesture, while pos2 follows
                // the finger.
                pos1 = screen;
                TouchStart();
            }
            else if (touch.fingerId == f_id)
            {
                screen = Camera.main.ScreenToWorldPoint(touch.position);
                pos2 = screen;
                // Any other phase (Ended or Canceled) counts as a release.
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    TouchMove(pos1, pos2);
                }
                else
                {
                    // The finger is freed before TouchEnd, so the next touch can be claimed even
                    // if TouchEnd returns early.
                    f_id = -1;
                    TouchEnd();
                }
            }
        }
    }


    public void TouchStart()
    {
        // Pause is checked only here; if a touch begins while locked, paused, dead or frozen,
        // isAiming stays false and the release launches nothing.
        if ((PauseGame.instance.isPaused) || is_Dead || !can_change_weapon_type || is_frozen)
            return;

        if (!isAiming)
        {
            isAiming = true;
        }
    }

    public void TouchMove(Vector2 pos1, Vector2 pos2)
    {
        if (is_Dead || !can_change_weapon_type || is_frozen)
            return;

        // Axe has no branch of its own and goes through the shuriken component; only bow and spear
        // run the power timer.
        if (current_weapon_type == weapons_type.bow)
        {
            player_aiming_bow.RotateAimingBlog(pos1, pos2);
            player_aiming_bow.PowerArrorTimer();
        }
        else if (current_weapon_type == weapons_type.spear)
        {
            player_aiming_spear.RotateAimingBlog(pos1, pos2);
            player_aiming_spear.PowerArrorTimer();
        }
        else
        {
            player_aiming_shuriken.RotateAimingBlog(pos1, pos2);
        }
    }

    public void TouchEnd()
    {
        if (is_Dead || !can_change_weapon_type || is_frozen)
            return;

        // Only a gesture whose start was accepted by TouchStart can launch.
        if (!isAiming)
            return;
        
        isAiming = false;

        if (current_weapon_type == weapons_type.bow)
        {
            player_aiming_bow.LunchArrow();
        }
        else if (current_weapon_type == weapons_type.spear)
        {
            player_aiming_spear.LaunchSpear();
        }
        else
        {
            player_aiming_shuriken.LaunchShuriken();
        }
    }

    public void SaveFirstWeaponType()
    {
        // Only the first call after a restore records the weapon; later calls keep the first
        // value.
        if (first_weapon_was_saved)
            return;

        first_weapon_was_saved = true;
        first_weapons_type = current_weapon_type;
    }

    public void ChangeWeaponTypeToBow()
    {
        // During the lock the type changes at once, but the animation waits for
        // CanChangeWeaponType.
        if (!can_change_weapon_type)
        {
            bow_switch_pending = true;
            current_weapon_type = weapons_type.bow;
            return;
        }

        current_weapon_type = weapons_type.bow;
        SwitchWeapon();
    }

    public void ChangeWeaponType()
    {
        if (!can_change_weapon_type)
            return;

        // A saved weapon takes priority: it is restored and cleared, and any pending bow switch is
        // dropped.
        if (first_weapon_was_saved)
        {
            bow_switch_pending = false;

            first_weapon_was_saved = false;
            // If the player already holds the saved weapon, no animation plays and no lock starts.
            if (current_weapon_type != first_weapons_type)
            {
                current_weapon_type = first_weapons_type;

                SwitchWeapon();
            }
            return;
        }
        else if (current_weapon_type == weapons_type.bow)
        {
            // From the bow, the next weapon is the first one owned, in the order spear, shuriken,
            // axe. If none is owned, the type stays bow and the bow branch of SwitchWeapon still
            // runs.
            if (player_weapons.player_have_spear)
            {
                current_weapon_type = weapons_type.spear;
            }
            else if (player_weapons.player_have_shuriken)
            {
                current_weapon_type = weapons_type.shuriken;
            }
            else if (player_weapons.player_have_axe)
            {
                current_weapon_type = weapons_type.axe;
            }
        }
        else
        {
            current_weapon_type = weapons_type.bow;
        }

        SwitchWeapon();
    }

    private void SwitchWeapon()
    {
        // Running head and body tweens are stopped first so the new rotations do not fight them.
        head.DOKill(false);
        body.DOKill(false);

        // All four triggers are cleared so a trigger set by an earlier, unfinished switch cannot
        // start a second transition.
        anim.ResetTrigger("shuriken_to_bow");
        anim.ResetTrigger("spear_to_bow");
        anim.ResetTrigger("bow_to_spear");
        anim.ResetTrigger("bow_to_shuriken");

        // Cancels an earlier unlock timer so it cannot end this new lock early.
        CancelInvoke("CanChangeWeaponType");
        can_change_weapon_type = false;

        // angle is 0 in every branch, so each clamp below yields 0 and head and body tween back to
        // upright.
        float angle = 0;

        if (current_weapon_type == weapons_type.bow)
        {
            if (player_weapons.player_have_spear)
            {
                anim.SetTrigger("spear_to_bow");

                angle = 0;
            }
            else if (player_weapons.player_have_shuriken || player_weapons.player_have_axe) 
            {
                anim.SetTrigger("shuriken_to_bow");

                angle = 0;
            }

            head.DORotate(new Vector3(0f, 0f, ((angle > 25f ? 25f : angle < -25f ? -25f : angle))), change_anim_length);
            body.DORotate(Vector3.zero, change_anim_length);
        }
        else
        {
            // The animator is turned back on because AnyWeaponToBowEnd turns it off after a change
            // to the bow.
            anim.enabled = true;
            player_aiming_bow.ResetBowString();

            // The trigger depends on what is owned, not on current_weapon_type: owning a spear
            // always picks the spear animation.
            if (player_weapons.player_have_spear)
            {
                anim.SetTrigger("bow_to_spear");

                angle = 0;

                float rotation_z = angle > 65f ? 35f : angle < -60f ? -60f : angle;
                body.DORotate(new Vector3(0f, 0f, rotation_z), change_anim_length);

                rotation_z = angle > 25f ? 25f : angle < -25f ? -25f : angle;
                head.DORotate(new Vector3(0f, 0f, rotation_z), change_anim_length);
            }
            else if (player_weapons.player_have_shuriken || player_weapons.player_have_axe)
            {
                anim.SetTrigger("bow_to_shuriken");

                angle = 0;

                float rotation_z = angle > 65f ? 35f : angle < -60f ? -60f : angle;
                body.DORotate(new Vector3(0f, 0f, rotation_z), change_anim_length);

                rotation_z = angle > 25f ? 25f : angle < -25f ? -25f : angle;
                head.DORotate(new Vector3(0f, 0f, rotation_z), change_anim_length);
            }
        }

        // The lock ends after one clip length, whichever transition was triggered.
        Invoke("CanChangeWeaponType", change_anim_length);
    }

    private void CanChangeWeaponType()
    {
        can_change_weapon_type = true;

        // current_weapon_type is already bow here, so SwitchWeapon takes its bow branch.
        if (bow_switch_pending)
        {
            bow_switch_pending = false;
            SwitchWeapon();
        }
    }

    public void SpearToBow()
    {
        spear.SetActive(false);

        player_aiming_bow.ResetBowString();
        bow.SetActive(true);
        // Sets the bow's local rotation to -90 degrees on the z axis as it becomes visible.
        bow.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
        arrow.SetActive(true);
    }

    public void ShurikenToBow()
    {
        // Either branch hides both the shuriken and the axe.
        if (player_weapons.player_have_shuriken)
        {
            shuriken.SetActive(false);
            axe.SetActive(false);
        }
        else if (player_weapons.player_have_axe)
        {
            shuriken.SetActive(false);
            axe.SetActive(false);
        }

        player_aiming_bow.ResetBowString();
        bow.SetActive(true);
        bow.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
        arrow.SetActive(true);
    }

    public void AnyWeaponToBowEnd()
    {
        // Does nothing if another weapon was chosen in the meantime; otherwise the animator is
        // stopped.
        if (current_weapon_type == weapons_type.bow)
        {
            anim.enabled = false;
        }
        else
        {
            return;
        }

        // The head is left alone while aiming, so an aim in progress keeps its angle.
        if (!isAiming)
        {
            head.DORotate(Vector3.zero, 0.1f);
        }

        body.DORotate(Vector3.zero, 0.1f);
    }

    public void BowToSpear()
    {
        spear.SetActive(true);

        bow.SetActive(false);
        arrow.SetActive(false);

        R_arm_spr_rnd.enabled = true;
    }

    public void BowToShuriken()
    {
        Debug.Log("BowToShuriken");

        // Shuriken wins over axe when both are owned, and only one of the two is ever shown.
        if (player_weapons.player_have_shuriken)
        {
            shuriken.SetActive(true);
            axe.SetActive(false);
        }
        else if (player_weapons.player_have_axe)
        {
            shuriken.SetActive(false);
            axe.SetActive(true);
        }

        bow.SetActive(false);
        arrow.SetActive(false);

        R_arm_spr_rnd.enabled = true;
    }

    public void BowToSpearEnd()
    {

    }

    public void KillPlayer()
    {
        is_Dead = true;

        anim.enabled = false;

        // An axe holder is also handled by the shuriken component.
        if (current_weapon_type == weapons_type.bow)
        {
            player_aiming_bow.KillPlayer();
        }
        else if (current_weapon_type == weapons_type.spear)
        {
            player_aiming_spear.KillPlayer();
        }
        else if (current_weapon_type == weapons_type.shuriken)
        {
            player_aiming_shuriken.KillPlayer();
        }
        else if (current_weapon_type == weapons_type.axe)
        {
            player_aiming_shuriken.KillPlayer();
        }
    }

    public void PlayLaunchingArrowSound()
    {
        if (GlobalVariables.Sound)
        {
            // Random.Range with int bounds excludes the upper bound, so each clip index from 0 to
            // Length - 1 can be picked.
            AudioSource.PlayClipAtPoint(launching_arrow_sound[Random.Range(0, launching_arrow_sound.Length)], Vector3.zero);
        }
    }

    public void Freeze()
    {
        is_frozen = true;
        // Speed is set to 0 only on an active animator; a disabled one is left as is.
        if (anim.isActiveAndEnabled)
        {
            anim.speed = 0;
        }

        Debug.Log("anim.isActiveAndEnabled = " + anim.isActiveAndEnabled);
    }

    public void UnFreeze()
    {
        is_frozen = false;
        // Restores normal speed only if the animator is active; otherwise it stays disabled.
        if (anim.isActiveAndEnabled)
        {
            anim.speed = 1;
        }
        else
        {
            anim.enabled = false;
        }

        // The spear, shuriken or axe is shown again for those weapons; the bow needs no step here.
        if (current_weapon_type == weapons_type.spear)
        {
            player_aiming_spear.ShowSpearAfterFreeze();
        }
        else if (current_weapon_type == weapons_type.shuriken || current_weapon_type == weapons_type.axe)
        {
            player_aiming_shuriken.ShowShurikenAfterFreeze();
        }
    }

    private bool isFrozen()
    {
        return is_frozen;
    }

    public void DeactivateEnergyShield()
    {
        // The flag makes this a one-time call, so later calls do not call Deactivate again.
        if (!energy_shield_is_deactivated)
        {
            energy_shield_is_deactivated = true;
            energy_shield.Deactivate();
        }
    }
}
