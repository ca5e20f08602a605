/*
 * Lets the player aim and throw a spear by dragging. A press stores the start point; while
 * dragging, the start-minus-current vector gives a power and an angle that rotate head and body
 * and feed the aiming tip; releasing triggers the throw animation if power is high enough. The
 * animation event LaunchSimpleSpear spawns the moving spear, and ShowSpear re-arms throwing near
 * the end of the clip. KillPlayer drops the held spear instead.
 */
using UnityEngine;


public class SpearAiming : MonoBehaviour {
	
	public Transform r_arm_part, head, body;
	
	public bool isAiming = false;
	private Vector2 pos1;
	private Vector2 pos2;
	private Vector2 directionVector;
	private Vector2 fingerVector, previous_fingerVector;
	private Vector2 vDistance;
	
	private Vector2 force;
	private float k;
	
	public GameObject spear;
	public GameObject[]  spears;
	private GameObject spearInstance;
	public bool is_Dead = false, spear_is_active = false;
	
	private float angle, power;
	
	private float distance; 
	private float offset;
	private float D;
	private float deg;
	private float required_angle;
	
	public AudioClip[] lunching_arrow_sound;
	

	public Animator anim;
	public AnimationClip spear_throw_anim;
	private bool can_throw_spear;
	
	
	
	void Start()
	{
		can_throw_spear = true;
	}

	
	// Update is called once per frame
	void Update ()
	{	
		if (PauseGame.instance.isPaused)
			return;
		
		
		if(Input.GetMouseButtonDown(0))
		{	
			if(is_Dead) return;
			
			if(isAiming == false)
			{	
				isAiming = true;		
			}
			
			Vector3 mouse1 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pos1 = new Vector2(mouse1.x, mouse1.y);
		}
	
		if(Input.GetMouseButton(0))
		{	
			if(is_Dead) return;
			if(isAiming == false) return;
			
			Vector3 mouse2 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pos2 = new Vector2(mouse2.x, mouse2.y);
			
			RotateAimingBlog();
			
		}
		
		if(Input.GetMouseButtonUp(0))
		{	
			if(is_Dead) return;
			if(isAiming == false) return;
			
			isAiming = false;
			
			LaunchSpear();	
			
		}
	}

	
	private void RotateAimingBlog()
	{	
		if(can_throw_spear == false) return;
		
		fingerVector = pos1 - pos2;

		// Work is skipped while the drag vector matches the one stored after the last rotation.
		if(previous_fingerVector == fingerVector)
		{
			return;
		}
		
		fingerVector.Normalize();
	
		// Drag length is capped at 6 units, so power runs from 0 to 852; below 71, about half a
		// unit of drag, the aim does not rotate and a release throws nothing.
		vDistance = Vector2.ClampMagnitude(pos1 - pos2, 6);
		power = vDistance.magnitude * 142;
		
		Moving();
		
		if(power < 71)
			return;
		
		Rotating();
			
		previous_fingerVector = fingerVector;
	}
	
	
	private void Moving()
	{
		distance = Vector2.Distance(pos1, pos2);
		if (distance > 6) distance = 6;
	}
	
	
	private void Rotating()
	{
		// Aim is limited to between -60 and 65 degrees.
		angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
             
        if (angle > 65) angle = 65;
        else if (angle < -60) angle = -60;
		
			// The head follows the body only within 25 degrees either way: an angle of 40 turns
			// the body 40 and the head 25.
			if (angle < 25 && angle > -25)
			{	
				head.rotation = Quaternion.AngleAxis(angle , Vector3.forward);
			}
			
			else if(angle > 25)
			{	
				head.rotation = Quaternion.AngleAxis(25 , Vector3.forward);
			}
			
			else
			{	
				head.rotation = Quaternion.AngleAxis(-25 , Vector3.forward);
			}
		
		body.rotation = Quaternion.AngleAxis(angle , Vector3.forward);
		
		// The direction is rebuilt from the clamped angle, so a throw stays inside the -60 to 65
		// degree range.
		directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
		AimTips.instance.ShowAimingTip(pos2, distance, directionVector, spear.transform.position);
	}
	
	
	private void LaunchSpear()
	{	
		// power keeps its value from the last drag frame, and can_throw_spear blocks a new throw
		// until ShowSpear runs.
		if(power < 71 || can_throw_spear == false) return;
		
		anim.SetTrigger("throw_spear");
		can_throw_spear = false;
	}
		
	
	public void KillPlayer()
	{	
		anim.enabled = false;
		is_Dead = true;
		CancelInvoke("FindAngleAndPower");
		CancelInvoke("LaunchingArrow");
		ResetBowString();	
		// After a delay of 0.1 to 0.3 seconds the held spear is released with the arm's velocity,
		// so it falls with the body.
		Invoke("ReleaseSpearAfterDeath", Random.Range(0.1f, 0.3f));
	}
	
		
	private void ResetBowString()
	{
	}
	
	private void ReleaseSpearAfterDeath()
	{	
		spear.transform.SetParent(null);
		spear.GetComponent<Rigidbody2D>().isKinematic = false;
		spear.GetComponent<Rigidbody2D>().velocity = r_arm_part.GetComponent<Rigidbody2D>().velocity;
	}
	
	// anim events
	public void LaunchSimpleSpear()
	{	
		spear.SetActive(false);
		spearInstance = Instantiate(spears[0], spear.transform.position, spear.transform.rotation);
		
		// Force is the unit direction times 6*142*6 = 5112, the same for every throw whatever the
		// drag power.
		force = directionVector * 6 * 142 * 6;	
		
		spearInstance.GetComponent<Rigidbody2D>().AddForce(force);		
		
		if(GlobalVariables.Sound)
		{
			AudioSource.PlayClipAtPoint(lunching_arrow_sound[Random.Range(0, lunching_arrow_sound.Length)], Vector3.zero);	
		}
		
		Player_statistics.arrows_count += 1;
		
		// ShowSpear runs 0.1 seconds before the throw clip's full length has passed, restoring the
		// held spear and allowing the next throw.
		Invoke("ShowSpear",spear_throw_anim.length-0.1f);
	}
	
	private void ShowSpear()
	{
		spear.SetActive(true);
		can_throw_spear = true;
	}

}
