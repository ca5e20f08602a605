/*
 * Reads touch drags, and mouse drags in MouseControl, converts screen points to world points and
 * routes them to the aiming component of the current weapon. While dragging, the drag start pos1
 * and the current point pos2 go to RotateAimingBlog and PowerArrorTimer; on release, that
 * component's launch method is called. SwitchWeapon runs weapon changes: it picks an animator
 * trigger, tweens the head and body to rest and locks input through can_change_weapon_type for the
 * length of the switch clip. CanChangeWeaponType then unlocks input and replays any switch queued
 * in the meantime. Public methods such as SpearToBow and BowToShuriken toggle which weapon objects
 * are visible, and Freeze and UnFreeze pause the animator and input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class PlayerWeaponController : MonoBehaviour {

    /// <summary>
    /// One clip is picked at random on each launch, so at least one clip is needed when sound is
    /// on.
    /// </summary>
    public AudioClip[] launching_arrow_sound;

    public PlayerWeapons player_weapons;
    public weapons_type current_weapon_type;
    /// <summary>
    /// Written by SaveFirstWeaponType and restored by the next ChangeWeaponType.
    /// </summary>
    public weapons_type first_weapons_type;

    public Animator anim;
    public AnimationClip spear_to_bow_anim;

    private bool isAiming;

    private Vector2 pos1;
    private Vector2 pos2;

    private PlayerAimingBow player_aiming_bow;
    private PlayerAimingSpear player_aiming_spear;
    private PlayerAimingShuriken player_aiming_shuriken;

    /// <summary>
    /// False while a switch animation plays. Update also checks it, so aiming input is ignored
    /// during a switch.
    /// </summary>
    private bool can_change_weapon_type = true;
    private bool first_weapon_was_saved;

    /// <summary>
    /// Set when a switch to bow arrives during another switch. CanChangeWeaponType then replays the
    /// switch.
    /// </summary>
    private bool weapon_switch_pending;

    public Transform body;
    public Transform head;

    public GameObject bow;
    public GameObject arrow;
    public GameObject spear;
    public GameObject shuriken;
    public GameObject axe;

    public SpriteRenderer R_arm_spr_rnd;

    private float change_anim_length;

    private bool is_level1;
    private Vector3 screen;

    public bool is_frozen;

    /// <summary>
    /// shuriken and axe share the PlayerAimingShuriken component.
    /// </summary>
    public enum weapons_type {
        bow,
        spear,
        shuriken,
        axe
    }

    // CurrentWeapon's name for the bow.
    public static class WeaponTypes {
        public const weapons_type First = weapons_type.bow;
    }

    /// <summary>
    /// All three aiming components must sit on this same object. The spear-to-bow clip length sets
    /// the duration of every switch tween and of the input lock.
    /// </summary>
    private void Start () {
        player_aiming_bow = GetComponent <PlayerAimingBow> ();
        player_aiming_spear = GetComponent <PlayerAimingSpear> ();
        player_aiming_shuriken = GetComponent <PlayerAimingShuriken> ();
        player_aiming_bow.Init();
        player_aiming_spear.Init();
        player_aiming_shuriken.Init();
        change_anim_length = spear_to_bow_anim.length;
    }

    /// <summary>
    /// A press outside UI records pos1. Holding updates pos2 and routes the drag, and release
    /// launches. Unlike touch, a press here does not reset pos2 or start the charge timer.
    /// </summary>
    private void MouseControl () {
        if (Input.GetMouseButtonDown (0) && !EventSystem.current.IsPointerOverGameObject ()) {
            if (!isAiming) {
                isAiming = true;
            }
            // ScreenToWorldPoint returns a Vector3; only x and y are used.
            screen = Camera.main.ScreenToWorldPoint (Input.mousePosition);
            pos1 = new Vector2 (screen.x, screen.y);
        }
        if (Input.GetMouseButton (0) && isAiming) {
            screen = Camera.main.ScreenToWorldPoint (Input.mousePosition);
            pos2 = new Vector2 (screen.x, screen.y);
            if (current_weapon_type == weapons_type.bow) {
                player_aiming_bow.RotateAimingBlog (pos1, pos2);
                player_aiming_bow.PowerArrorTimer();
            } else if (current_weapon_type == weapons_type.spear) {
                player_aiming_spear.RotateAimingBlog (pos1, pos2);
                player_aiming_spear.PowerArrorTimer();
            } else {
                player_aiming_shuriken.RotateAimingBlog(pos1, pos2);
            }
        }
        if (Input.GetMouseButtonUp (0) && isAiming) {
            isAiming = false;
            if (current_weapon_type == weapons_type.bow) {
                player_aiming_bow.LunchArrow ();
            } else if (current_weapon_type == weapons_type.spear) {
                player_aiming_spear.LaunchSpear ();
            } else {
                player_aiming_shuriken.LaunchShuriken();
            }
        }
    }

    /// <summary>
    /// fingerId of the touch driving the aim, or -1 when none is tracked.
    /// </summary>
    int f_id = -1;
    private void TouchControl()
    {
        // With no touches, tracking and aiming reset, so a release that was never seen cannot
        // leave aiming stuck on.
        if (Input.touchCount <= 0) { f_id = -1; isAiming = false; }
        for (int i = 0; i < Input.touchCount; i++) {

            if (f_id == -1)
            {
                f_id = Input.GetTouch(i).fingerId;
            }
            else if (f_id > Input.touchCount - 1) 
            {
                f_id = Input.GetTouch(i).fingerId;
            }

            // Only the tracked finger, and only when it is not over UI, starts an aim.
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                if (Input.GetTouch(i).fingerId == f_id)
                {
                    if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
                    {
                        if (!isAiming)
                        {
                            isAiming = true;
                        }
                        screen = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                        pos1 = new Vector2(screen.x, screen.y);
                        // Setting pos2 equal to pos1 makes a tap with no movement a zero drag, so
                        // its power stays under the launch threshold.
                        pos2 = pos1;
                        if (current_weapon_type == weapons_type.bow)
                        {
                            // The charge timer starts counting on the first frame of the touch.
                            player_aiming_bow.PowerArrorTimer();
                        }
                        else if (current_weapon_type == weapons_type.spear)
                        {
                            player_aiming_spear.PowerArrorTimer();
                        }
                        else if (current_weapon_type == weapons_type.shuriken)
                        {
                        }
                    }
                }
            }

            // Stationary counts too, so a finger held still keeps updating the aim and the charge
            // countdown every frame.
            if (Input.GetTouch(i).phase == TouchPhase.Moved || Input.GetTouch(i).phase == TouchPhase.Stationary)
            {
                if (isAiming)
                {
                    if (Input.GetTouch(i).fingerId == f_id)
                    {
                        screen = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                        pos2 = new Vector2(screen.x, screen.y);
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
                }
            }

            // A cancelled touch also launches, the same as a lifted finger.
            if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
            {
                if (isAiming)
                {
                    if (Input.GetTouch(i).fingerId == f_id)
                    {
                        isAiming = false;
                        // Cleared before launching so that the next touch can be adopted as the
                        // aiming finger.
                        f_id = -1;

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
                }
            }            
        }
    }

    private void Update()
    {
        // The PauseGame and SingleGameController_1 singletons must exist. While paused, frozen,
        // dead or mid-switch, no touch input is read.
        if (PauseGame.instance.isPaused || !can_change_weapon_type || is_frozen) { return; }
        if (SingleGameController_1.instance.isPlayerDead) { return; }
        if (!can_change_weapon_type) { return; }
        TouchControl();
    }

    /// <summary>
    /// Saves only once. ChangeWeaponType clears the flag when it restores the saved type.
    /// </summary>
    public void SaveFirstWeaponType () {
        if (first_weapon_was_saved) { return; }
        first_weapon_was_saved = true;
        first_weapons_type = current_weapon_type;
    }

    public void ChangeWeaponTypeToBow () {
        // During a switch, the type is changed at once but the animation waits.
        // CanChangeWeaponType later runs SwitchWeapon with bow as the current type.
        if (!can_change_weapon_type) { weapon_switch_pending = true; current_weapon_type = weapons_type.bow; return; }
        current_weapon_type = weapons_type.bow;
        SwitchWeapon ();
    }

    /// <summary>
    /// If a first type was saved, it is restored and any pending switch is dropped, with no
    /// animation when the type already matches. Otherwise bow becomes the first owned weapon among
    /// spear, shuriken and axe, and any other type becomes bow. When the player owns nothing else,
    /// the type stays bow, but SwitchWeapon still runs and locks input for the clip length.
    /// </summary>
    public void ChangeWeaponType () {
        if (!can_change_weapon_type) { return; }
        if (first_weapon_was_saved) {
            weapon_switch_pending = false;
            first_weapon_was_saved = false;
            if (current_weapon_type != first_weapons_type) {
                current_weapon_type = first_weapons_type;
                SwitchWeapon ();
            }
            return;
        }

        if (current_weapon_type == weapons_type.bow) {
            if (player_weapons.player_have_spear) {
                current_weapon_type = weapons_type.spear;
            } else if (player_weapons.player_have_shuriken) {
                current_weapon_type = weapons_type.shuriken;
            } else if (player_weapons.player_have_axe) {
                current_weapon_type = weapons_type.axe;
            }
        } else {
            current_weapon_type = weapons_type.bow;
        }
        SwitchWeapon ();
    }

    /// <summary>
    /// Existing tweens are killed and stale triggers reset, so a new switch overrides one already
    /// in flight. Cancelling the pending unlock restarts the lock for the full clip.
    /// </summary>
    private void SwitchWeapon () {
        head.DOKill ();
        body.DOKill ();
        anim.ResetTrigger ("shuriken_to_bow");
        anim.ResetTrigger ("spear_to_bow");
        anim.ResetTrigger ("bow_to_spear");
        CancelInvoke ("CanChangeWeaponType");
        can_change_weapon_type = false;
        // angle is 0 on every path, so each clamp below yields 0 and the head and body tween to
        // zero rotation.
        float angle = 0;
        if (current_weapon_type == weapons_type.bow) {
            if (player_weapons.player_have_spear) {
                anim.SetTrigger ("spear_to_bow");
                angle = 0;
            }
            else if (player_weapons.player_have_shuriken || player_weapons.player_have_axe) {
                anim.SetTrigger ("shuriken_to_bow");
                angle = 0;
            }
            float X = angle > 25 ? 25 : (angle < -25 ? -25 : angle);           
            head.DORotate(new Vector3(0, 0, X), change_anim_length);
            body.DORotate(Vector3.zero, change_anim_length);
        } else {
            // Re-enabled because AnyWeaponToBowEnd turns the animator off after a switch back to
            // bow.
            anim.enabled = true;
            player_aiming_bow.ResetBowString ();
            if (player_weapons.player_have_spear) {
                anim.SetTrigger ("bow_to_spear");
                angle = 0;
                float X = angle > 65 ? 35 : (angle < -60 ? -60 : angle);
                body.DORotate(new Vector3(0, 0, X), change_anim_length);
                X = angle > 25 ? 25 : (angle < -25? -25 : angle);
                head.DORotate(new Vector3(0, 0, X), change_anim_length);
            } else if (player_weapons.player_have_shuriken || player_weapons.player_have_axe) {
                anim.SetTrigger ("bow_to_shuriken");
                angle = 0;
                float X = angle > 65 ? 35 : (angle < -60 ? -60 : angle);
                body.DORotate(new Vector3(0, 0, X), change_anim_length);
                X = angle > 25 ? 25 : (angle < -25 ? -25 : angle);
                head.DORotate(new Vector3(0, 0, X), change_anim_length);
            }          
        }
        // With a 0.6 s clip, input stays blocked for 0.6 s.
        Invoke ("CanChangeWeaponType", change_anim_length);
    }

    /// <summary>
    /// Replays a queued switch using the current_weapon_type that ChangeWeaponTypeToBow already
    /// set.
    /// </summary>
    private void CanChangeWeaponType () {
        can_change_weapon_type = true;
        if (weapon_switch_pending) {
            weapon_switch_pending = false;
            SwitchWeapon();
        }
    }

    public void SpearToBow () {
        spear.SetActive (false);
        player_aiming_bow.ResetBowString ();
        bow.SetActive (true);
        // The bow is reset to its -90 degree resting rotation each time it is shown.
        bow.transform.localRotation = Quaternion.Euler (0, 0, -90);
        arrow.SetActive (true);
    }

    public void ShurikenToBow () {
        if (player_weapons.player_have_shuriken) {
            shuriken.SetActive(false);
            axe.SetActive(false);
        } else if (player_weapons.player_have_axe) {
            shuriken.SetActive(false);
            axe.SetActive(false);
        }
        player_aiming_bow.ResetBowString ();
        bow.SetActive(true);
        bow.transform.localRotation = Quaternion.Euler (0, 0, -90);
        arrow.SetActive (true);
    }

    /// <summary>
    /// Turns the animator off only when bow is current, which leaves the head and body free for bow
    /// aiming. The head is left alone during an active aim so the player's aim is not overridden.
    /// </summary>
    public void AnyWeaponToBowEnd () {
        if (current_weapon_type == weapons_type.bow) {
            anim.enabled = false;
        } else { return; }
        if (!isAiming) {
            head.DORotate(Vector3.zero, 0.1f);
        }
        body.DORotate(Vector3.zero, 0.1f);
    }

    public void BowToSpear () {
        spear.SetActive (true);
        bow.SetActive (false);
        arrow.SetActive (false);
        // Shows the right-arm sprite needed for the spear and throwing poses.
        R_arm_spr_rnd.enabled = true;
    }

    public void BowToShuriken () {
        if (player_weapons.player_have_shuriken) {
            shuriken.SetActive(true);
            axe.SetActive(false);
        } else if (player_weapons.player_have_axe) {
            shuriken.SetActive(false);
            axe.SetActive(true);
        }        
        bow.SetActive(false);
        arrow.SetActive(false);
        R_arm_spr_rnd.enabled = true;
    }

    public void BowToSpearEnd () {
    }

    /// <summary>
    /// The axe uses the shuriken aiming component, so its death is handled there too.
    /// </summary>
    public void KillPlayer () {
        anim.enabled = false;
        if (current_weapon_type == weapons_type.bow) {
            player_aiming_bow.KillPlayer ();
        } else if (current_weapon_type == weapons_type.spear) {
            player_aiming_spear.KillPlayer ();
        } else if (current_weapon_type == weapons_type.shuriken) {
            player_aiming_shuriken.KillPlayer ();
        } else if (current_weapon_type == weapons_type.axe) {
            player_aiming_shuriken.KillPlayer();
        }
    }

    public void PlayLaunchingArrowSound () {
        if (GlobalVariables.Sound) { AudioSource.PlayClipAtPoint (launching_arrow_sound [Random.Range (0, launching_arrow_sound.Length)], Vector3.zero); }
    }

    public void Freeze () {
        is_frozen = true;
        if (anim.isActiveAndEnabled) {
            // Speed is set only on an active animator. Setting it to 0 pauses the animation
            // without losing its state.
            anim.speed = 0;
        }        
    }

    /// <summary>
    /// Brings back a thrown spear or shuriken whose return came due while frozen.
    /// </summary>
    public void UnFreeze () {
        is_frozen = false;
        if (anim.isActiveAndEnabled) {
            anim.speed = 1;
        } else {
            anim.enabled = false;
        }       
        if (current_weapon_type == weapons_type.spear) {
            player_aiming_spear.ShowSpearAfterFreeze ();
        } else if (current_weapon_type == weapons_type.shuriken || current_weapon_type == weapons_type.axe) {
            player_aiming_shuriken.ShowShurikenAfterFreeze ();
        }
    }

    private bool isFrozen() {
        return is_frozen;
    }
}
