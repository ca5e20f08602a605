/*
 * Drives the player's weapons. Each frame Update reads touch input, keeps one finger as the aiming
 * finger, turns its touch-down and current points into world points, hands them to the bow, spear
 * or shuriken aiming component chosen by current_weapon_type, and fires on release. A weapon
 * change sets next_weapons_type and runs SwitchWeapon, which fires an animator transition, tweens
 * head and body to rest, and locks both switching and input for the length of the spear-to-bow
 * clip. Animation events then show and hide the weapon objects. A change asked for during the lock
 * is queued and replayed when the lock ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class PlayerWeaponController_0 : MonoBehaviour {

	public AudioClip[] launching_arrow_sound;

	/// <summary>
	/// Shuriken and axe share the shuriken aiming component and the shuriken transition clips.
	/// </summary>
	public enum weapons_type {bow, spear, shuriken, axe};
	public weapons_type current_weapon_type, next_weapons_type;

	public Animator anim;
	public AnimationClip spear_to_bow_anim;

	bool is_Dead;
	bool isAiming;
	Vector2 pos1, pos2;
	PlayerAimingBow_0 player_aiming_bow;
	PlayerAimingSpear_0 player_aiming_spear;
	PlayerAimingShuriken_0 player_aiming_shuriken;
	bool first_weapon_was_saved;

	/// <summary>
	/// Set when a change arrives during the lock; only the newest requested type is kept, in
	/// next_weapons_type.
	/// </summary>
	bool weapon_switch_pending;

	// bow // spear // shurikens
	public Transform r_arm_part, body, head;
	public SpriteRenderer R_arm_spr_rnd;
	public GameObject bow, arrow, spear, shuriken, axe;
	bool can_change_weapon_type = true;

	float change_anim_length;
	bool is_level1;

	/// <summary>
	/// Each aiming component's Init runs here, so all three must sit on this object; the spear's
	/// Init is what first allows a throw.
	/// </summary>
	void Start () {
		player_aiming_bow = GetComponent<PlayerAimingBow_0>();
		player_aiming_spear = GetComponent<PlayerAimingSpear_0>();
		player_aiming_shuriken = GetComponent<PlayerAimingShuriken_0>();
		player_aiming_bow.Init();
		player_aiming_spear.Init();
		player_aiming_shuriken.Init();

		change_anim_length = spear_to_bow_anim.length;
	}

	/// <summary>
	/// Mouse form of the touch handling: a press off the UI sets the start point, holding updates
	/// the current point and aims, and release fires.
	/// </summary>
	void MouseControl () {
		if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject()){ 

			if (!isAiming){
				isAiming = true;
			}

			Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pos1 = new Vector2(point.x, point.y);
		}

		if (Input.GetMouseButton(0)){ 
			if (isAiming){

				Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				pos2 = new Vector2(point.x, point.y);

				if (current_weapon_type == weapons_type.bow){
					player_aiming_bow.RotateAimingBlog(pos1, pos2);
				} else if (current_weapon_type == weapons_type.spear){
					player_aiming_spear.RotateAimingBlog(pos1, pos2);
				} else {
					player_aiming_shuriken.RotateAimingBlog(pos1, pos2);
				}
			}

		}

		if (Input.GetMouseButtonUp(0)){
			if (isAiming){
				isAiming = false;

				if (current_weapon_type == weapons_type.bow){
					player_aiming_bow.LunchArrow();
				} else if (current_weapon_type == weapons_type.spear){
					player_aiming_spear.LaunchSpear();
				} else {
					player_aiming_shuriken.LaunchShuriken();
				}
			}
		}
	}

	/// <summary>
	/// fingerId of the touch that aims, or -1 when none is held.
	/// </summary>
	int f_id = -1;
	void TouchControl(){
		// With no touches, aiming and the held finger are cleared, so a release missed while input
		// was locked ends the aim without a throw.
		if (Input.touchCount <= 0){
			f_id = -1;
			isAiming = false;
		}

		for (int i = 0; i < Input.touchCount; i++){

			// The first touch seen claims the aiming role; when the stored id is not below the
			// touch count, the touch being looked at takes it over.
			if (f_id == -1){
				f_id = Input.GetTouch(i).fingerId;
			} else {
				if (f_id > Input.touchCount-1){
					f_id = Input.GetTouch(i).fingerId;
				}
			}

			if (Input.GetTouch(i).phase == TouchPhase.Began){ 
				if (Input.GetTouch(i).fingerId == f_id){
					if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId)){
						if (!isAiming){
							isAiming = true;
						}

						Vector3 point = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
						pos1 = new Vector2(point.x, point.y);
						// Start and current point are equal on touch-down, so the aimer sees a
						// zero-length drag; for the spear this leaves power at 0 and turns
						// nothing.
						pos2 = pos1;

						if (current_weapon_type == weapons_type.bow){
							player_aiming_bow.RotateAimingBlog(pos1, pos2);
						} else if (current_weapon_type == weapons_type.spear){
							player_aiming_spear.RotateAimingBlog(pos1, pos2);
						} else {
							player_aiming_shuriken.RotateAimingBlog(pos1, pos2);
						}

					}
				}

			}

			if (Input.GetTouch(i).phase == TouchPhase.Stationary || Input.GetTouch(i).phase == TouchPhase.Moved){ 
				if (isAiming){
					if (Input.GetTouch(i).fingerId == f_id){

						Vector3 point = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
						pos2 = new Vector2(point.x, point.y);

						if (current_weapon_type == weapons_type.bow){
							player_aiming_bow.RotateAimingBlog(pos1, pos2);
						} else if (current_weapon_type == weapons_type.spear){
							player_aiming_spear.RotateAimingBlog(pos1, pos2);
						} else {
							player_aiming_shuriken.RotateAimingBlog(pos1, pos2);
						}

					}
				}

			}

			if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled){
				if (isAiming){
					if (Input.GetTouch(i).fingerId == f_id){
						isAiming = false;
						f_id = -1;

						if (current_weapon_type == weapons_type.bow){
							player_aiming_bow.LunchArrow();
						} else if (current_weapon_type == weapons_type.spear){
							player_aiming_spear.LaunchSpear();
						} else {
							player_aiming_shuriken.LaunchShuriken();
						}
					}
				}

			}

		}
	}

	void Update() {
		if (is_Dead){ return; }
		// While a switch animation runs no input is read, so no aim or throw starts mid-switch.
		if (!can_change_weapon_type){ return; }

		TouchControl();
	}



	public void ChangeWeaponTypeToBow(){
		// The slot indicator changes at once, even when the switch itself is queued.
		ActivateFirstWeapon();
		if (!can_change_weapon_type){
			// Queued: CanChangeWeaponType runs SwitchWeapon with this type when the lock ends, and
			// a later request before then overwrites it.
			weapon_switch_pending = true;
			next_weapons_type = weapons_type.bow;
			return;
		}

		next_weapons_type = weapons_type.bow;
		SwitchWeapon();
	}

	public void ChangeWeaponTypeToSpear(){
		ActivateSecondWeapon();
		if (!can_change_weapon_type){
			weapon_switch_pending = true;
			next_weapons_type = weapons_type.spear;
			return;
		}

		next_weapons_type = weapons_type.spear;
		SwitchWeapon();
	}

	public void ChangeWeaponTypeToShuriken(){
		ActivateSecondWeapon();
		if (!can_change_weapon_type){
			weapon_switch_pending = true;
			next_weapons_type = weapons_type.shuriken;
			return;
		}

		next_weapons_type = weapons_type.shuriken;
		SwitchWeapon();
	}

	public void ChangeWeaponTypeToAxe(){
		ActivateSecondWeapon();
		if (!can_change_weapon_type){
			weapon_switch_pending = true;
			next_weapons_type = weapons_type.axe;
			return;
		}

		next_weapons_type = weapons_type.axe;
		SwitchWeapon();
	}



	void SwitchWeapon(){

		head.DOKill(false); // false - это чтобы оставить на паузе, true - это чтобы закончить
		body.DOKill(false); // false - this is to pause, true - to complete

		// Old triggers are cleared so a transition set by an earlier, cut-short switch does not
		// play after this one.
		anim.ResetTrigger("spear_to_bow");
		anim.ResetTrigger("bow_to_spear");
		CancelInvoke("CanChangeWeaponType");

		can_change_weapon_type = false;

		// Spear to bow uses spear_to_bow, and shuriken or axe to bow uses shuriken_to_bow; bow to
		// bow fires no trigger but still tweens and locks.
		if (next_weapons_type == weapons_type.bow){

			if (current_weapon_type == weapons_type.spear){
			 	anim.SetTrigger("spear_to_bow");

			} else if (current_weapon_type == weapons_type.shuriken || current_weapon_type == weapons_type.axe){
				anim.SetTrigger("shuriken_to_bow");

			} 

			RotateToBowState();
			current_weapon_type = weapons_type.bow;

		} else if (next_weapons_type == weapons_type.spear){
			// The animator is turned back on here because AnyWeaponToBowEnd turns it off once the
			// bow is in hand.
			anim.enabled = true;
			if (current_weapon_type == weapons_type.bow){
				anim.SetTrigger("bow_to_spear");

			} else if (current_weapon_type == weapons_type.shuriken || current_weapon_type == weapons_type.axe){
				anim.SetTrigger("shuriken_to_spear");

			} 

			RotateFromBowToAnyWeaponState();
			current_weapon_type = weapons_type.spear;

		} else if (next_weapons_type == weapons_type.shuriken){

			// Choosing shuriken while the shuriken is already current fires no trigger and leaves
			// head and body where they are.
			if (current_weapon_type == weapons_type.bow){
				anim.enabled = true;
				anim.SetTrigger("bow_to_shuriken");
				RotateFromBowToAnyWeaponState();
			} else if (current_weapon_type == weapons_type.spear){
				anim.enabled = true;
				anim.SetTrigger("spear_to_shuriken");
				RotateFromBowToAnyWeaponState();
			} else if (current_weapon_type == weapons_type.axe){
				anim.enabled = true;
				anim.SetTrigger("axe_to_shuriken");
				RotateFromBowToAnyWeaponState();
			}

			// The type changes before any animation event fires, so the event handlers read the
			// new type and use it to choose between axe and shuriken.
			current_weapon_type = weapons_type.shuriken;

		} else if (next_weapons_type == weapons_type.axe){

			// The axe reuses the shuriken clips: bow and spear go through bow_to_shuriken and
			// spear_to_shuriken, and shuriken through axe_to_shuriken. The events then show the
			// axe because current_weapon_type is already axe.
			if (current_weapon_type == weapons_type.bow){
				anim.enabled = true;
				anim.SetTrigger("bow_to_shuriken");
				RotateFromBowToAnyWeaponState();
			} else if (current_weapon_type == weapons_type.spear){
				anim.enabled = true;
				anim.SetTrigger("spear_to_shuriken");
				RotateFromBowToAnyWeaponState();
			} else if (current_weapon_type == weapons_type.shuriken){
				anim.enabled = true;
				anim.SetTrigger("axe_to_shuriken");
				RotateFromBowToAnyWeaponState();
			}

			current_weapon_type = weapons_type.axe;
		}

		// Example: with a 0.5 s clip, input and further switches stay blocked for 0.5 s after this
		// call.
		Invoke("CanChangeWeaponType", change_anim_length);
	}

	void CanChangeWeaponType(){
		can_change_weapon_type = true;

		if (weapon_switch_pending){
			weapon_switch_pending = false;
			SwitchWeapon();
		}
	}

	void RotateToBowState(){
		float a = 0f; // пока клипы анимаций дерутся за кости
		// With a at 0 the clamp leaves 0, so head and body both tween back to level over the
		// switch time.
		a = a > 25f ? 25f : a < -25f ? -25f : a;
		head.DORotate(new Vector3(0f, 0f, a), change_anim_length);
		body.DORotate(Vector3.zero, change_anim_length);
	}

	void RotateFromBowToAnyWeaponState(){
		player_aiming_bow.ResetBowString();

		float a = 0f; // пока клипы анимаций дерутся
		// These are the spear aim's limits: body -60..65 with values over 65 mapped to 35, and
		// head ±25. With a at 0 both come out 0.
		float angle2 = a > 65f ? 35f : a < -60f ? -60f : a;
		body.DORotate(new Vector3(0f, 0f, angle2), change_anim_length);
		angle2 = a > 25f ? 25f : a < -25f ? -25f : a;
		head.DORotate(new Vector3(0f, 0f, angle2), change_anim_length);
	}

	//---------------------------------------------------------
	//-------------ДЛЯ АНИМАЦИИ СМЕНЫ НА BOW-------------------
	//---------------АНИМАЦИОННЫЕ СОБЫТИЯ----------------------
	//---------------------------------------------------------

	public void SpearToBow(){
		spear.SetActive(false);
		player_aiming_bow.ResetBowString();
		bow.SetActive(true);
		// Animation event: the bow appears at -90° local rotation with a reset string and an arrow
		// on it.
		bow.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
		arrow.SetActive(true);
	}



	//---------------------------------------------------------
	//---------------------------------------------------------
	//-------------ДЛЯ АНИМАЦИИ СМЕНЫ НА SHURIKEN--------------
	//---------------АНИМАЦИОННЫЕ СОБЫТИЯ----------------------
	//---------------------------------------------------------

	public void SpearToShuriken(){
		spear.SetActive(false);
		// current_weapon_type already holds the target, so one handler serves both shuriken and
		// axe.
		if (current_weapon_type == weapons_type.axe){
			shuriken.SetActive(false);
			axe.SetActive(true);
		} else {
			shuriken.SetActive(true);
			axe.SetActive(false);
		}
	}



	//---------------------------------------------------------
	//---------------------------------------------------------
	//-------------ДЛЯ АНИМАЦИИ СМЕНЫ НА BOW-------------------
	//---------------АНИМАЦИОННЫЕ СОБЫТИЯ----------------------
	//---------------------------------------------------------

	public void ShurikenToBow(){
		axe.SetActive(false);
		shuriken.SetActive(false);
		player_aiming_bow.ResetBowString();
		bow.SetActive(true);
		bow.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
		arrow.SetActive(true);
	}



	//---------------------------------------------------------
	//---------------------------------------------------------
	//-------------ДЛЯ АНИМАЦИИ СМЕНЫ НА SPEAR-----------------
	//---------------АНИМАЦИОННЫЕ СОБЫТИЯ----------------------
	//---------------------------------------------------------

	public void ShurikenToSpear(){
		axe.SetActive(false);
		shuriken.SetActive(false);
		spear.SetActive(true);
	}



	//---------------------------------------------------------
	//----------------ДЛЯ АНИМАЦИИ СМЕНЫ В SHURIKEN------------
	//---------------АНИМАЦИОННЫЕ СОБЫТИЯ----------------------
	//---------------------------------------------------------

	public void AxeToShuriken(){
		// The shared axe_to_shuriken clip fires this in both directions, and the target type picks
		// the object shown.
		if (current_weapon_type == weapons_type.axe){
			shuriken.SetActive(false);
			axe.SetActive(true);
		} else {
			shuriken.SetActive(true);
			axe.SetActive(false);
		}
	}



	//---------------------------------------------------------
	//---------------------------------------------------------
	//-------------ДЛЯ АНИМАЦИИ ЗАВЕРШЕНИЯ ПЕРЕХОДА В BOW-------
	//---------------АНИМАЦИОННЫЕ СОБЫТИЯ----------------------
	//---------------------------------------------------------

	public void AnyWeaponToBowEnd(){
		// If the player switched away from the bow before this event, the animator stays on for
		// that transition.
		if (current_weapon_type == weapons_type.bow){
			// With the animator off it no longer drives head and body, so tweens and aiming
			// rotations hold.
			anim.enabled = false;
		} else {
			return;
		}

		if (!isAiming){ 
			head.DORotate(Vector3.zero, 0.1f);
		}
		body.DORotate(Vector3.zero, 0.1f);
	}



	//------------------------------------------------
	//-----------ДЛЯ АНИМАЦИИ СМЕНЫ БИТ-В-НА-СПИР-------
	//---АНИМАЦИОННЫЕ СОБЫТИЯ (ВЫЗЫВАЮТСЯ В КОНЦЕ)----
	//------------------------------------------------

	public void BowToSpear(){
		// Animation event at the end of bow_to_spear: spear in hand, bow and arrow hidden,
		// right-arm sprite shown.
		spear.SetActive(true);
		bow.SetActive(false);
		arrow.SetActive(false);
		R_arm_spr_rnd.enabled = true;
	}



	//------------------------------------------------
	//-----------ДЛЯ АНИМАЦИИ СМЕНЫ БИТ-В-НА-СИКЕН------
	//---АНИМАЦИОННЫЕ СОБЫТИЯ (ВЫЗЫВАЮТСЯ В КОНЦЕ)----
	//------------------------------------------------

	public void BowToShuriken(){
		if (current_weapon_type == weapons_type.axe){
			shuriken.SetActive(false);
			axe.SetActive(true);
		} else {
			shuriken.SetActive(true);
			axe.SetActive(false);
		}
		bow.SetActive(false);
		arrow.SetActive(false);
		R_arm_spr_rnd.enabled = true;
	}



	public void PlayLaunchingArrowSound(){
		if (GlobalVariables.Sound){
			// Integer Random.Range excludes its upper bound, so any clip can be picked and the
			// array needs at least one. The clip plays at the world origin and only with sound on.
			AudioSource.PlayClipAtPoint(launching_arrow_sound[ Random.Range(0, launching_arrow_sound.Length) ], Vector3.zero);
		}
	}



	public Animator weapon_1_slot_anim;
	bool second_weapon_is_activated;

	/// <summary>
	/// Both slot methods act only on a change of state, so repeated calls fire no trigger.
	/// </summary>
	public void ActivateSecondWeapon(){
		if (second_weapon_is_activated){ return; }

		second_weapon_is_activated = true;
		// Resetting both triggers first leaves only the new one pending, so a quick
		// first-second-first sequence ends on first.
		weapon_1_slot_anim.ResetTrigger("first_weapon");
		weapon_1_slot_anim.ResetTrigger("second_weapon");
		weapon_1_slot_anim.SetTrigger("second_weapon");
	}

	public void ActivateFirstWeapon(){
		if (!second_weapon_is_activated){ return; }

		second_weapon_is_activated = false;
		weapon_1_slot_anim.ResetTrigger("first_weapon");
		weapon_1_slot_anim.ResetTrigger("second_weapon");
		weapon_1_slot_anim.SetTrigger("first_weapon");
	}
}
