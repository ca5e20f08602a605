/*
 * Turns a mouse or touch drag into a bow shot. Pressing records the anchor point pos1, holding
 * updates the drag point pos2 and poses the head, arms, bow and bowstring, and releasing resets
 * the pull and spawns a bullet pushed along the aim. The fields pos1, pos2, power, vDistance and
 * directionVector carry state from the drag to the release. KillPlayer blocks further input and
 * hands the arm, arrow and bow over to physics.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerBowShooting : MonoBehaviour {

	public Transform R_arm, L_arm, R_arm_part, L_arm_part, head, bow, bow_point;
	public bool isAiming;

	Vector2 pos1, pos2, fingerVector, previous_fingerVector, directionVector, vDistance, force;

	public SpriteRenderer R_arm_spr_rnd;
	public LineRenderer bowstring;
	float k;

	public GameObject arrow, bullet;
	GameObject bulletInstance;
	public bool is_Dead;
	public bool arrow_is_active;

	float angle, distance, power;

	float D, deg, required_angle, offset;

	public AudioClip[] lunching_arrow_sound;

	void Start(){
		bowstring.positionCount = 3;
		bowstring.sortingOrder = 3;
		bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0f));
		bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0f));
		bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0f));

		float hand_distance, bow_point_distance;
		hand_distance = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);
		bow_point_distance = Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);

		// Ratio of the horizontal hand gap to the gap from the left arm to the bow point; for
		// example, 1 over 2 gives k = 0.5, which Rotating uses to scale the sine of the aim angle.
		k = hand_distance/bow_point_distance;
	}

	void Update () {
		if (Input.GetMouseButtonDown(0)){
			// A press over a UI element returns from the whole Update, so that frame neither
			// starts aiming nor runs the hold or release branches.
			if (EventSystem.current.IsPointerOverGameObject()){ return; }
			if (is_Dead){ return; }
			if (!isAiming){
				isAiming = true;
			}

			Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pos1 = new Vector2(point.x, point.y);
		}

		if (Input.GetMouseButton(0)){
			if (is_Dead){ return; }
			if (!isAiming){ return; }

			Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pos2 = new Vector2(point.x, point.y);

			RotateAimingBlog();
		}

		if (Input.GetMouseButtonUp(0)){
			if (is_Dead){ return; }
			if (!isAiming){ return; }
			isAiming = false;

			bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0f));
			Reset_R_arm_part();
			LunchArrow();
		}
	}

	void RotateAimingBlog(){
		// The direction runs from the drag point back to the anchor, so dragging backward aims
		// forward.
		fingerVector = pos1 - pos2;
		fingerVector.Normalize();
		// A drag whose direction has not changed since the last pose is skipped, even if its
		// length changed.
		if (previous_fingerVector == fingerVector){
			return;
		}

		vDistance = Vector2.ClampMagnitude(pos1-pos2, 6f);
		// The clamp caps power at 6 * 142 = 852, and the 71 threshold equals a drag of 0.5 world
		// units.
		power = vDistance.magnitude * 142f;

		if (power < 71f){
			return;
		}

		if (!arrow_is_active){
			arrow_is_active = true;
			arrow.SetActive(true);
		}

		Moving();
		Rotating();

		previous_fingerVector = fingerVector;
	}

	void Moving(){

		distance = Vector2.Distance(pos1, pos2);

		if (distance > 6f){ distance = 6f; }

		offset = (R_arm.InverseTransformPoint(bow_point.position).y) + 1.607f;
		// The hand is pulled back a quarter of the drag, at most 1.5 units; the bowstring midpoint
		// shifts by the same amount, reaching x = -1.9 at full draw.
		R_arm_part.localPosition = new Vector2(0f, offset + distance/4f);
		if (R_arm_part.localPosition.y > 0.029f){
			R_arm_spr_rnd.enabled = false;
		} else {
			R_arm_spr_rnd.enabled = true;
		}

		bowstring.SetPosition(1, new Vector3(-0.4f - distance/4f, -0.1f, 0f));
	}

	void Rotating(){
		angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
		if (angle > 65f){
			angle = 65f;
		} else if (angle < -60f){
			angle = -60f;
		}

		// The head follows the aim only within ±25 degrees and is held at the nearer limit beyond
		// that.
		if (angle < 25f && angle > -25f){
			head.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		} else if (angle > 25f){
			head.rotation = Quaternion.AngleAxis(25f, Vector3.forward);
		} else {
			head.rotation = Quaternion.AngleAxis(-25f, Vector3.forward);
		}


		R_arm.rotation = Quaternion.AngleAxis(angle + 90, Vector3.forward);

		// With k = 0.5 and angle 30: D = 0.25, deg ≈ 14.48, required_angle ≈ 225.52, and the left
		// arm turns to -225.52 degrees.
		D = k*Mathf.Sin( angle * Mathf.Deg2Rad );
		deg = Mathf.Asin(D) * Mathf.Rad2Deg;
		required_angle = 180 - deg - angle;
		required_angle = required_angle + 90;
		L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.forward);

		bow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -(90 + deg)));

		directionVector = new Vector2( Mathf.Cos( angle * Mathf.Deg2Rad ), Mathf.Sin( angle * Mathf.Deg2Rad ) );

		AimTips.instance.ShowAimingTip(pos2, distance, directionVector, arrow.transform.position);
	}

	void LunchArrow(){

		if (power < 71f){
			return;
		}

		arrow.SetActive(false);
		arrow_is_active = false;
		bulletInstance = Instantiate(bullet, arrow.transform.position, arrow.transform.rotation);
		// Power is already 142 times the drag length, so force grows with its square: a drag of 1
		// gives 142, and a drag of 6 gives 5112.
		force = directionVector * vDistance.magnitude * power;
		bulletInstance.GetComponent<Rigidbody2D>().AddForce(force);

		if (GlobalVariables.Sound){
			// The upper bound of the integer Random.Range is exclusive, so any clip in the array
			// can be picked.
			AudioSource.PlayClipAtPoint(lunching_arrow_sound[ Random.Range(0, lunching_arrow_sound.Length) ], Vector3.zero);
		}
	}

	void ResetBowString(){
		bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0f));
		bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0f));
		bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0f));
	}

	void Reset_R_arm_part(){
		float offset;
		// Same rest offset as in Moving, with a zero pull.
		offset = (R_arm.InverseTransformPoint(bow_point.position).y) + 1.607f;
		R_arm_part.localPosition = new Vector2(0f, offset);

		R_arm_spr_rnd.enabled = true;
	}




	// когда игрок умер
	public void KillPlayer(){
		// The arm part becomes a physics-driven hinge, and the arrow and bow are each released
		// after their own random delay of 0.1 to 0.3 seconds.
		is_Dead = true;
		CancelInvoke("FindAngleAndPower");
		CancelInvoke("LaunchingArrow");
		R_arm_part.GetComponent<Rigidbody2D>().isKinematic = false;
		R_arm_part.GetComponent<HingeJoint2D>().enabled = true;
		ResetBowString();
		R_arm_part.localPosition = new Vector2(0f, -0.76f);
		R_arm_spr_rnd.enabled = true;
		Invoke("ReleaseArrow", Random.Range(0.1f, 0.3f));
		Invoke("ReleaseBow", Random.Range(0.1f, 0.3f));
	}

	void ReleaseBow(){
		bow.transform.SetParent(null);
		bow.GetComponent<Rigidbody2D>().isKinematic = false;
		// The loose bow inherits the left arm part's velocity.
		bow.GetComponent<Rigidbody2D>().velocity = L_arm_part.GetComponent<Rigidbody2D>().velocity;
	}

	void ReleaseArrow(){
		arrow.transform.SetParent(null);
		arrow.GetComponent<Rigidbody2D>().isKinematic = false;
		arrow.GetComponent<Rigidbody2D>().velocity = R_arm_part.GetComponent<Rigidbody2D>().velocity;
	}
}
