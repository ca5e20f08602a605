/*
 * Aims and throws either a shuriken or an axe from a drag, with the throw driven by an animation
 * trigger. RotateAimingBlog turns the drag into a clamped length and direction and, above the
 * power threshold, rotates the head and body and shows the aim tip. LaunchShuriken records the
 * start point, fires the trigger and blocks aiming. LaunchSimpleShuriken and LaunchSimpleAxe then
 * spawn the projectile from the last aim and schedule ShowShuriken, which allows throwing again.
 * GetTime moves the markers from CreateTrajectoryPoints along an arc to estimate flight time for
 * the axe's spin.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAimingShuriken : MonoBehaviour
{
    public PlayerWeaponController player_weapon_controller;

    public Transform r_arm_part;
    public Transform head;
    public Transform body;
    public bool isAiming = false;
    private Vector2 directionVector;

    private Vector2 fingerVector;
    private Vector2 previous_fingerVector = Vector2.zero;
    private Vector2 vDistance;
    private Vector2 force;

    public GameObject shuriken_aiming_start_point;
    public GameObject shuriken;


    public GameObject axe;
    public GameObject axe_aiming_start_point;

    public GameObject shuriken_bullet;
    private GameObject shurikenInstance;
    public GameObject axe_bullet;

    public bool is_Dead = false;

    public bool shuriken_is_active = false;

    public float angle;
    float power;
    float distance;
    float offset;

    float D;
    float deg;
    float required_angle;

    public Animator anim;
    public AnimationClip shuriken_throw_anim;

    /// <summary>
    /// False from the start of a throw until ShowShuriken runs; Init sets it true.
    /// </summary>
    bool can_throw_shuriken;

    /// <summary>
    /// Set when ShowShuriken runs while the player is frozen, so ShowShurikenAfterFreeze knows the
    /// weapon still has to be shown.
    /// </summary>
    bool shuriken_was_not_shown;


    public LayerMask layerMask;
    public GameObject TrajectoryPointPrefeb;
    
    /// <summary>
    /// Must hold at least 300 markers, one for each step of GetTime.
    /// </summary>
    public List<GameObject> trajectoryPoints = new List<GameObject>();

    /// <summary>
    /// Captured in LaunchShuriken so the axe's flight estimate starts where the hand was when the
    /// throw began.
    /// </summary>
    private Vector2 throw_start_pos;

    public void Init()
    {
        can_throw_shuriken = true;
    }

    public void RotateAimingBlog(Vector2 pos1, Vector2 pos2)
    {
        if (!can_throw_shuriken)
        {
            return;
        }

        fingerVector = pos1 - pos2;

        if (previous_fingerVector == fingerVector)
        {
            return;
        }
        previous_fingerVector = fingerVector;

        fingerVector.Normalize();

        vDistance = Vector2.ClampMagnitude(pos1 - pos2, 6f);
        power = vDistance.magnitude * 142f;

        // Moving runs before the threshold check, so distance is updated even by short drags.
        Moving(pos1, pos2);
        if (power < 71)
        {
            return;
        }

        
        

        Rotating(pos2);
    }

    void Moving(Vector2 pos1, Vector2 pos2)
    {
		distance = Vector2.Distance(pos1, pos2);
		if (distance > 6f)
		{
			distance = 6f;
		}
    }

    void Rotating(Vector2 pos2)
    {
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
            // Beyond ±25 degrees the head is held at ±20, which is narrower than the bow's limit.
            head.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else if (angle > 25f)
        {
            head.localRotation = Quaternion.AngleAxis(20f, Vector3.forward);
        }
        else
        {
            head.localRotation = Quaternion.AngleAxis(-20f, Vector3.forward);
        }
        if (angle > 65f)
        {
            body.rotation = Quaternion.AngleAxis(35f, Vector3.forward);
        }
        else if (angle < -60f)
        {
            body.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else
        {
            body.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }



        directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));

        // The axe's aim tip uses the real drag length; the shuriken's always uses the full 6
        // because it is always thrown at full strength.
        if (player_weapon_controller.current_weapon_type == PlayerWeaponController.weapons_type.axe)
        {
            AimTips.instance.ShowAimingTip(pos2, vDistance.magnitude, directionVector, axe_aiming_start_point.transform.position);
        }
        else
        {
            AimTips.instance.ShowAimingTip(pos2, 6f, directionVector, shuriken_aiming_start_point.transform.position);
        }
    }







    public void LaunchShuriken()
    {
        if (power < 71f || !can_throw_shuriken)
            return;

        // The start point is taken before the animation begins and later used by LaunchSimpleAxe.
        throw_start_pos = axe_aiming_start_point.transform.position;
        anim.SetTrigger("throw_shuriken");
        can_throw_shuriken = false;
    }

    public void LaunchSimpleShuriken()
    {
        if (player_weapon_controller.current_weapon_type == PlayerWeaponController.weapons_type.shuriken)
        {
            shuriken.SetActive(false);
            shurikenInstance = Instantiate(shuriken_bullet, player_weapon_controller.shuriken.transform.position, player_weapon_controller.shuriken.transform.rotation);
            shurikenInstance.GetComponent<ShurikenController>().CollideWithEnemyImmediately();
            // Fixed force of 6 × 852 = 5112 along the last aim direction, whatever the drag
            // length.
            force = directionVector * 6f * (142f * 6f);

            shurikenInstance.GetComponent<Rigidbody2D>().AddForce(force);
            shurikenInstance.GetComponent<Rigidbody2D>().AddTorque(-360);
            player_weapon_controller.PlayLaunchingArrowSound();
            Player_statistics.arrows_count += 1;

            // The held weapon is shown again 0.1 s before the throw clip ends.
            Invoke("ShowShuriken", shuriken_throw_anim.length - 0.1f);
        }
        else // AXE
        {
            ActivateAxe();
        }
    }

    void ActivateAxe()
    {
    }

    public void LaunchSimpleAxe()
    {
        if (player_weapon_controller.current_weapon_type == PlayerWeaponController.weapons_type.axe)
        {
            axe.SetActive(false);

            // Grows with the square of the drag: length 6 gives 36 × 142 = 5112, and length 3
            // gives 1278.
            force = directionVector * vDistance.magnitude * vDistance.magnitude * 142f;
            
            shurikenInstance = Instantiate(axe_bullet, axe_aiming_start_point.transform.position, axe.transform.rotation);
            float flight_time = GetTime(throw_start_pos, directionVector * vDistance.magnitude * vDistance.magnitude * 142f);
            
            float torque;
            // Spin comes from the estimated flight time: under 0.42 s it is -200, over 4 s it is
            // -400, otherwise 0.88 / t × -1008, so 1 s gives about -887 and 2 s about -444.
            if (flight_time < 0.42f)
                torque = -200f;
            else if (flight_time > 4f)
                torque = -400f;
            else
                torque = (0.88f / flight_time) * -720f * 1.4f;
            
            shurikenInstance.GetComponent<Rigidbody2D>().AddForce(force);
            shurikenInstance.GetComponent<Rigidbody2D>().AddTorque(torque);
            player_weapon_controller.PlayLaunchingArrowSound();
            Player_statistics.arrows_count += 1;
            
            Invoke("ShowShuriken", shuriken_throw_anim.length - 0.1f);
        }
    }

    /// <summary>
    /// Does nothing after death; while the player is frozen it still allows throwing but leaves
    /// showing the weapon to ShowShurikenAfterFreeze.
    /// </summary>
    void ShowShuriken()
    {
        if (is_Dead)
        {
            return;
        }


        can_throw_shuriken = true;

        if (player_weapon_controller.is_frozen)
        {
            shuriken_was_not_shown = true;
            return;
        }

        if (player_weapon_controller.current_weapon_type == PlayerWeaponController.weapons_type.axe)
        {
            axe.SetActive(true);
        }
        else
        {
            shuriken.SetActive(true);
        }


    }

    public void ShowShurikenAfterFreeze()
    {
        if (shuriken_was_not_shown)
        {
            shuriken_was_not_shown = false;

            if (player_weapon_controller.current_weapon_type == PlayerWeaponController.weapons_type.axe)
            {
                axe.SetActive(true);
            }
            else
            {
                shuriken.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The weapon that falls is the one held at death, released after a random delay of 0.1 to 0.3
    /// s.
    /// </summary>
    public void KillPlayer()
    {
        is_Dead = true;

        CancelInvoke("FindAngleAndPower");
        CancelInvoke("LaunchingArrow");

        if (player_weapon_controller.current_weapon_type == PlayerWeaponController.weapons_type.axe)
        {
            Invoke("ReleaseAxeAfterDeath", Random.Range(0.1f, 0.3f));
        }
        else
        {
            Invoke("ReleaseShurikenAfterDeath", Random.Range(0.1f, 0.3f));
        }

    }

    /// <summary>
    /// Detaches the axe and gives it the arm part's velocity so it falls with the body.
    /// </summary>
    void ReleaseAxeAfterDeath()
    {
        axe.transform.SetParent(null);
        axe.GetComponent<Rigidbody2D>().isKinematic = false;
        axe.GetComponent<Rigidbody2D>().velocity = r_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    void ReleaseShurikenAfterDeath()
    {
        shuriken.transform.SetParent(null);
        shuriken.GetComponent<Rigidbody2D>().isKinematic = false;
        shuriken.GetComponent<Rigidbody2D>().velocity = r_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    /// <summary>
    /// Speed is the force magnitude divided by 202, so 5112 becomes about 25.3. Time starts at 0.1
    /// and grows by 0.02 for each point placed, so if nothing is hit the result is 6.1.
    /// </summary>
    public float GetTime(Vector3 pStartPosition, Vector2 pVelocity)
    {
        float velocity = pVelocity.magnitude/202f;
        float angle = 180f/Mathf.PI*Mathf.Atan2(pVelocity.y, pVelocity.x);
        float step = 0.0f;
        RaycastHit2D hit;

        step += 0.1f;
        Vector3 pos = pStartPosition;
        for (int i = 0; i < 300; i++)
        {
            float calcX = velocity * step * Mathf.Cos (angle * Mathf.PI/180f);
            float calcY = velocity * step * Mathf.Sin (angle * Mathf.PI/180f) - ((Physics2D.gravity.magnitude * step * step) / 2.0f);
            Vector3 nextPos = new Vector3 (pStartPosition.x + calcX, pStartPosition.y + calcY, 2);
            // Every sample moves and activates a marker, so the arc stays visible up to the hit
            // point.
            trajectoryPoints[i].transform.position = nextPos;
            trajectoryPoints[i].SetActive(true);

            LayerMask mask = 1 << LayerMask.NameToLayer("Default")|1 << LayerMask.NameToLayer("Enemy")|1 << LayerMask.NameToLayer("Ground");
            
            // Casts from the previous sample to the next one, so colliders lying between two
            // samples on the Default, Enemy or Ground layers are still found.
            hit = Physics2D.Linecast(pos, nextPos, mask);
            pos = nextPos;
            
            if (hit.collider)
            {
                Debug.Log("hit.collider.name = " + hit.collider.name);
                break;
            }
            step += 0.02f;
        }
        Debug.Log("fTime = " + step);
        return step;
    }

    /// <summary>
    /// Does nothing without a prefab; otherwise it empties the list and fills it with 300 new
    /// inactive markers.
    /// </summary>
    public void CreateTrajectoryPoints()
    {
        if (TrajectoryPointPrefeb == null)
        {
            return;
        }
        trajectoryPoints.Clear();
        for (int i = 0; i < 300; i++)
        {
            var point = Instantiate(TrajectoryPointPrefeb);
            point.SetActive(false);
            trajectoryPoints.Add(point);
        }
    }
}
