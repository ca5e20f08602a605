/*
 * Turns a drag between two points into an aim for a shuriken or axe throw in a two-player match,
 * then launches the projectile. RotateAimingBlog derives the direction and power from the drag and
 * turns the head and body. LaunchShuriken checks the power, records the throw start and fires the
 * animator trigger, while LaunchSimpleShuriken or LaunchSimpleAxe spawn and push the projectile.
 * can_throw_shuriken stays false from a launch until ShowShuriken runs near the end of the throw
 * clip, and shurikenInstance holds the latest spawned projectile for the delayed retag. Init must
 * run first, since it opens throwing and builds the 300 trajectory markers that GetTime moves.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAimingShuriken_TwoPLayers : MonoBehaviour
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
    /// <summary>
    /// Raw, unnormalized drag from the previous call; if the next drag is identical, the method
    /// returns early and no rotation is redone.
    /// </summary>
    Vector2 previous_fingerVector;

    /// <summary>
    /// Drag clamped to length 6; its length drives power and, squared, the axe force.
    /// </summary>
    Vector2 vDistance;
    Vector2 force;
    //=========================================
    public GameObject shuriken_aiming_start_point;

    public GameObject shuriken;
    public GameObject axe;

    public GameObject axe_aiming_start_point;

    public GameObject shuriken_bullet;
    GameObject shurikenInstance;

    public GameObject axe_bullet;

    public bool is_Dead;
    public bool shuriken_is_active;

    public float angle;
    /// <summary>
    /// Drag length times 142, so it runs from 0 to 852; below 71 (a drag under 0.5 units) the aim
    /// is not rotated and no launch starts.
    /// </summary>
    float power;
    float distance;
    float offset;
    float D, deg; 
    float required_angle; 

    public Animator anim;

    public AnimationClip shuriken_throw_anim;

    /// <summary>
    /// False from LaunchShuriken until ShowShuriken, which blocks both aiming and new throws while
    /// the throw plays.
    /// </summary>
    bool can_throw_shuriken;

	// Use this for initialization

    public void Init() {
        // Throwing starts allowed; the trajectory markers must exist before GetTime indexes them.
        can_throw_shuriken = true;
        CreateTrajectoryPoints();
    }

	public void RotateAimingBlog (Vector2 pos1, Vector2 pos2) {
        if (!can_throw_shuriken) {
            return;
        }

        if (player_weapon_controller.player_number == 1) {
            // Player 2 uses the reversed vector; Rotating2 negates the angle and the direction
            // again, so both players throw along pos1 - pos2.
            fingerVector = pos1 - pos2;
        } else {
            fingerVector = pos2 - pos1;
        }

        // Compared before normalizing, so only an exactly repeated raw drag is skipped.
        if (previous_fingerVector == fingerVector)
            return;

        previous_fingerVector = fingerVector;

        fingerVector.Normalize();

        vDistance = Vector2.ClampMagnitude((pos1 - pos2), 6f);
        power = vDistance.magnitude * 142f;

        Moving(pos1, pos2);

        // Short drags still update power and distance but leave the pose and direction unchanged.
        if (power < 71)
            return;

        if (player_weapon_controller.player_number == 1) {
            Rotating(pos2);
        } else {
            Rotating2(pos2);
        }
	}

    void Moving(Vector2 pos1, Vector2 pos2) {
        distance = Vector2.Distance(pos1, pos2);
        if (distance > 6f)
            distance = 6f;
    }

    void Rotating(Vector2 pos2) {
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;

        // Clamped to -60..65 degrees; for example a drag vector (3,3) gives 45, so the head holds
        // at 20 and the body turns the full 45.
        if (angle > 65)
            angle = 65;
        else if(angle < -60) {
            angle = -60;
        }

        // The head follows the aim only strictly inside ±25 degrees; otherwise it holds at ±20.
        if (angle < 25 && angle > -25) {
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

        // Unit vector of the clamped angle, so aiming past the limits still throws at 65 or -60
        // degrees.
        directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
    }

    void Rotating2(Vector2 pos2) {
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
        // Mirrored for player 2: the angle is negated and rotations use Vector3.back, and clamping
        // applies to the mirrored angle.
        angle = -angle;

        if (angle > 65)
            angle = 65;
        else if (angle < -60)
        {
            angle = -60;
        }

        if (angle < 25 && angle > -25)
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

    /// <summary>
    /// Throw start position captured at launch; LaunchSimpleAxe predicts the flight from here.
    /// </summary>
    Vector2 q_pos;
    /// <summary>
    /// Pool of 300 marker objects filled by CreateTrajectoryPoints and placed by GetTime.
    /// </summary>
    public List<GameObject> trajectoryPoints = new List<GameObject>();
    public GameObject TrajectoryPointPrefeb;

    public void LaunchShuriken() {
        // Needs the same 71 power threshold used in aiming, and a finished previous throw.
        if (power < 71 || !can_throw_shuriken) {
            return;
        }
        q_pos = axe_aiming_start_point.transform.position;

        // Only starts the animation and locks further throws; the projectile is spawned by
        // LaunchSimpleShuriken or LaunchSimpleAxe.
        anim.SetTrigger("throw_shuriken");
        can_throw_shuriken = false;
    }

    public void LaunchSimpleShuriken() {
        if (player_weapon_controller.current_weapon_type == PlayerWeaponController_TwoPlayers.weapons_type.shuriken) {
            shuriken.SetActive(false);

            shurikenInstance = Instantiate(shuriken_bullet, shuriken.transform.position, shuriken.transform.rotation);
            shurikenInstance.GetComponent<ShurikenController>().CollideWithEnemyImmediately();

            // Shuriken force is fixed at 6 × 852 = 5112 along the aim, whatever the drag length
            // once past the power threshold.
            force = directionVector * 6f * 852f;
            shurikenInstance.GetComponent<Rigidbody2D>().AddForce(force);
            shurikenInstance.GetComponent<Rigidbody2D>().AddTorque(-400);

            player_weapon_controller.PlayLaunchingArrowSound();

            // Shows the held weapon again and re-enables throwing 0.1 s before the throw clip
            // ends.
            Invoke("ShowShuriken", (shuriken_throw_anim.length - 0.1f));

            // The retag runs 0.16 s later on whatever instance shurikenInstance holds at that
            // moment.
            Invoke("ChangeBulletTag", 0.16f);
        } else {
            ActivateAxe();
        }

        // Runs for either weapon type.
        player_weapon_controller.DeactivateEnergyShield();
    }

    void ActivateAxe() {

    }

    void ChangeBulletTag() {
        shurikenInstance.tag = "e_arrow";
    }

    public void LaunchSimpleAxe()
    {
        if (player_weapon_controller.current_weapon_type == PlayerWeaponController_TwoPlayers.weapons_type.axe) {
            axe.SetActive(false);

            // Axe force grows with the square of the drag: a drag of 6 gives 36 × 142 = 5112, a
            // drag of 3 gives 1278.
            force = directionVector * vDistance.magnitude * vDistance.magnitude * 142f;

            shurikenInstance = Instantiate(axe_bullet, axe_aiming_start_point.transform.position, axe.transform.rotation);

            float temp = shurikenInstance.GetComponent<Rigidbody2D>().centerOfMass.magnitude;

            // Predicts the flight time from q_pos using the force vector as velocity; this also
            // lays out the trajectory markers.
            float time = GetTime(q_pos, (directionVector * vDistance.magnitude * vDistance.magnitude * 142f));
            
            float colliderPos = shurikenInstance.GetComponent<PolygonCollider2D>().bounds.extents.y;
            float torque; 
            // Torque falls as flight time rises: between 0.42 and 4 s it is -887.04 / time, so 1 s
            // gives about -887 and 2 s about -443.5; outside that range fixed values are used.
            if (time < 0.42f) {
                torque = -200;
            } else if (time > 4f) {
                torque = -400;
            } else {
                torque = 0.88f / time * (-720) * 1.4f;
            }

            shurikenInstance.GetComponent<Rigidbody2D>().AddForce(force);
            shurikenInstance.GetComponent<Rigidbody2D>().AddTorque(torque);

            player_weapon_controller.PlayLaunchingArrowSound();

            Invoke("ShowShuriken", (shuriken_throw_anim.length - 0.1f));

            Invoke("ChangeAxeBulletTag", 0.16f);
        }
    }

    void ChangeAxeBulletTag() {
        shurikenInstance.tag = "e_arrow";
    }

    void ShowShuriken() {
        // A dead player's weapon stays released and throwing stays locked.
        if (is_Dead) {
            return;
        }

        // Throwing reopens even while frozen; only showing the weapon is put off.
        can_throw_shuriken = true;

        if (player_weapon_controller.player_number == 1) {
            if (player_weapon_controller.is_frozen)
            {
                // Marks that ShowShurikenAfterFreeze must show the weapon later.
                shuriken_was_not_shown = true;
                return;
            }
        } else {
            if (player_weapon_controller.is_frozen)
            {
                shuriken_was_not_shown = true;
                return;
            }
        }
        // Shows the model for the weapon type current at this moment, not the one at launch.
        if (player_weapon_controller.current_weapon_type == PlayerWeaponController_TwoPlayers.weapons_type.axe) {
            axe.SetActive(true);
        } else {
            shuriken.SetActive(true);
        }
    }

    bool shuriken_was_not_shown;

    public void ShowShurikenAfterFreeze() {
        // Does nothing unless ShowShuriken held the weapon back during a freeze; clearing the flag
        // keeps a second call from showing it again.
        if (shuriken_was_not_shown) {
            shuriken_was_not_shown = false;
            if (player_weapon_controller.current_weapon_type == PlayerWeaponController_TwoPlayers.weapons_type.axe) {
                axe.SetActive(true);
            } else {
                shuriken.SetActive(true);
            }
        }
    }

    public void KillPlayer() {
        // Set first so a pending ShowShuriken no longer restores the weapon.
        is_Dead = true;
        CancelInvoke("FindAngleAndPower");
        CancelInvoke("LaunchingArrow");
        if (player_weapon_controller.current_weapon_type == PlayerWeaponController_TwoPlayers.weapons_type.axe) {
            // Drops the held weapon after a random delay of 0.1 to 0.3 s.
            Invoke("ReleaseAxeAfterDeath", Random.Range(0.1f, 0.3f));
        } else {
            Invoke("ReleaseShurikenAfterDeath", Random.Range(0.1f, 0.3f));
        }
        player_weapon_controller.DeactivateEnergyShield();
    }

    void ReleaseAxeAfterDeath()
    {
        axe.transform.SetParent(null);
        axe.GetComponent<Rigidbody2D>().isKinematic = false;
        // Unparents the held axe and hands it to physics, starting with the arm's velocity so it
        // continues the arm's motion.
        axe.GetComponent<Rigidbody2D>().velocity = r_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    void ReleaseShurikenAfterDeath() {
        shuriken.transform.SetParent(null);
        shuriken.GetComponent<Rigidbody2D>().isKinematic = false;
        shuriken.GetComponent<Rigidbody2D>().velocity = r_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    public float GetTime(Vector3 pStartPosition, Vector2 pVelocity) {
        // Velocity magnitude divided by 202 is used as speed in units per second; for example a
        // 5112 force gives about 25.3.
        float second_per_unit = pVelocity.magnitude / 202f;
        float angle = Mathf.Rad2Deg * Mathf.Atan2(pVelocity.y, pVelocity.x);
        float fTime = 0;

        // Sampling starts at 0.1 s and advances 0.02 s per step, so without a hit the result is
        // 0.1 + 300 × 0.02 = 6.1 s.
        fTime += 0.1f;
        Vector3 posE = pStartPosition;

        for (int i = 0; i < 300; i++)
        {
            float dx = second_per_unit * fTime * Mathf.Cos(angle * Mathf.Deg2Rad);
            // Standard projectile height using the Physics2D gravity magnitude; z is fixed at 2.
            float dy = second_per_unit * fTime * Mathf.Sin(angle * Mathf.Deg2Rad) - (Physics2D.gravity.magnitude * fTime * fTime / 2.0f);
            Vector3 pos = new Vector3(pStartPosition.x + dx, pStartPosition.y + dy, 2);
            // Needs at least 300 markers in trajectoryPoints; each sample moves and shows one, and
            // markers after a hit keep their previous state.
            trajectoryPoints[i].transform.position = pos;
            trajectoryPoints[i].SetActive(true);
            LayerMask m_PlayerMask = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("Ground");
            // Tests the segment from the previous sample to this one against Default, Enemy and
            // Ground; the first hit ends the search and returns that sample's time.
            RaycastHit2D check = Physics2D.Linecast(posE, pos, m_PlayerMask);
            if (check.collider)
            {
                Debug.Log("hit.collider.name = " + check.collider.name);
                break;
            }
            posE = pos;
            
            fTime += 0.02f;
        }

        Debug.Log("fTime = " + fTime);

        return fTime;
    }

    public void CreateTrajectoryPoints()
    {
        // Without a prefab the list is left as it is.
        if (TrajectoryPointPrefeb == null)
            return;

        trajectoryPoints.Clear();

        // Creates exactly the 300 hidden markers that GetTime's loop indexes.
        for (int i = 0; i < 300; i++) {
            GameObject point = Instantiate(TrajectoryPointPrefeb);
            point.SetActive(false);
            trajectoryPoints.Add(point);
        }
    }
}
