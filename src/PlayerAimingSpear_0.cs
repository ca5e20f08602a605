/*
 * Turns a drag into spear aim and a throw. The weapon controller feeds the drag's start and
 * current points to RotateAimingBlog, which sets power and, past a threshold, the body and head
 * angles and the aim tip. LaunchSpear on release starts the throw animation, whose event calls
 * LaunchSimpleSpear to spawn the flying spear. can_throw_spear starts false, so Init must run
 * first; it blocks aiming and throwing from the throw trigger until ShowSpear runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerAimingSpear_0 : MonoBehaviour {

	public PlayerWeaponController_0 player_weapon_controller;

	Vector2 directionVector, fingerVector, previous_fingerVector, vDistance, force;

	public GameObject trajectory_start_pos;
	public GameObject spear_bullet;
	GameObject spearInstance;
	public bool spear_is_active;

	public float angle;
	float angle2;
	float power, distance;

	public AnimationClip spear_throw_anim;

	bool can_throw_spear;

	public void Init(){
		can_throw_spear = true;
	}

	public void RotateAimingBlog(Vector2 pos1, Vector2 pos2){

		if (!can_throw_spear){
			return;
		}

		fingerVector = pos1 - pos2;

		if (previous_fingerVector == fingerVector){
			return;
		}
		previous_fingerVector = fingerVector;
		fingerVector.Normalize();

		// Power grows with drag length capped at 6 units, so it runs from 0 to 852: a 3-unit drag
		// gives 426, and a drag under 0.5 units stays below the 71 threshold.
		vDistance = Vector2.ClampMagnitude(pos1-pos2, 6f);
		power = vDistance.magnitude * 142f;

		Moving(pos1, pos2);

		if (power < 71f){
			return;
		}

		Rotating(pos2);
	}

	void Moving(Vector2 pos1, Vector2 pos2){
		distance = Vector2.Distance(pos1, pos2);
		if (distance > 6f){ distance = 6f; }
	}

	void Rotating(Vector2 pos2){

		angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
		angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
		// Example: fingerVector (1,1) gives 45°, so the body takes 45 within -60..65 and the head
		// takes 25 within ±25.
		angle = angle > 65f ? 65f : angle < -60f ? -60f : angle;
		angle2 = angle > 25f ? 25f : angle < -25f ? -25f : angle;
		player_weapon_controller.head.localRotation = Quaternion.AngleAxis(angle2, Vector3.forward);

		angle2 = angle > 65f ? 35f : angle < -60f ? angle : angle;
		player_weapon_controller.body.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

		directionVector = new Vector2( Mathf.Cos( angle * Mathf.Deg2Rad ), Mathf.Sin( angle * Mathf.Deg2Rad ) );
		AimTips.instance.ShowAimingTip(pos2, 6f, directionVector, trajectory_start_pos.transform.position);
	}

	public void LaunchSpear(){

		// Power is whatever the last aim update left, so a release right after a too-short drag
		// does nothing.
		if (power < 71f || !can_throw_spear){
			return;
		}

		player_weapon_controller.anim.SetTrigger("throw_spear");
		can_throw_spear = false;
	}

	void ReleaseSpearAfterDeath(){
		player_weapon_controller.spear.transform.SetParent(null);
		player_weapon_controller.spear.GetComponent<Rigidbody2D>().isKinematic = false;
		player_weapon_controller.spear.GetComponent<Rigidbody2D>().velocity = player_weapon_controller.r_arm_part.GetComponent<Rigidbody2D>().velocity;
	}




	// вызывается во время анимации spear_throw
	public void LaunchSimpleSpear(){

		player_weapon_controller.spear.SetActive(false);
		spearInstance = Instantiate(spear_bullet, player_weapon_controller.spear.transform.position, player_weapon_controller.spear.transform.rotation);
		// The throw force always has size 5112 along the unit aim direction; drag power only
		// decides whether a throw may happen.
		force = directionVector * 6f * 852f;
		spearInstance.GetComponent<Rigidbody2D>().AddForce(force);
		player_weapon_controller.PlayLaunchingArrowSound();
		Player_statistics.arrows_count++;
		Invoke("ShowSpear", spear_throw_anim.length - 0.1f);
	}

	void ShowSpear(){
		player_weapon_controller.spear.SetActive(true);
		can_throw_spear = true;
	}


	/// <summary>
	/// Cancelling ShowSpear keeps throwing blocked after death, and the held spear is detached and
	/// given the arm's velocity after 0.1 to 0.3 s.
	/// </summary>
	public void KillPlayer(){
		CancelInvoke("FindAngleAndPower");
		CancelInvoke("LaunchingArrow");
		CancelInvoke("ShowSpear");
		Invoke("ReleaseSpearAfterDeath", Random.Range(0.1f, 0.3f));
	}

}
