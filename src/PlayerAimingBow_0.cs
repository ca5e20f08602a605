/*
 * Turns a drag into bow aiming and shooting. RotateAimingBlog takes the two drag points, clamps
 * the pull to 6 units and derives the power from it. Once the power reaches 71, it shows the
 * nocked arrow, pulls the hand and bowstring back in Moving, and in Rotating turns the head, arms
 * and bow toward the aim and draws the AimTips trajectory. LunchArrow resets the pose and fires
 * bullets[0] using the last direction and pull. Init must run first, because it sets the bowstring
 * points and the ratio k. KillPlayer hands the arm to physics and drops the bow and arrow after
 * short random delays.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerAimingBow_0 : MonoBehaviour
{
    public PlayerWeaponController_0 player_weapon_controller;

    public Transform R_arm;
    public Transform L_arm;
    public Transform R_arm_part;
    public Transform L_arm_part;
    public Transform head;
    public Transform bow;
    public Transform bow_point;


    /// <summary>
    /// Unit aim vector set in Rotating and read by LaunchSimpleArrow.
    /// </summary>
    Vector2 directionVector;

    Vector2 fingerVector;
    /// <summary>
    /// Lets an unchanged drag skip all the work below.
    /// </summary>
    Vector2 previous_fingerVector;
    Vector2 vDistance;
    Vector2 force;


    public SpriteRenderer R_arm_spr_rnd;
    public LineRenderer bowstring;
    /// <summary>
    /// The horizontal distance between the hands divided by the distance from the left hand to
    /// bow_point, measured once in Init from the scene pose.
    /// </summary>
    float k;

    public GameObject arrow;
    public GameObject[] bullets;
    GameObject bulletInstance;
    public bool arrow_is_active;
    public float angle;
    /// <summary>
    /// The clamped pull times 142, so it ranges from 0 up to 852 at a full 6-unit pull.
    /// </summary>
    float power;
    float distance;
    float offset;

    float D;
    float deg;
    float required_angle;

    public void Init()
    {
        bowstring.positionCount = 3;
        bowstring.sortingOrder = 3;

        // Point 0 is the top of the string, point 2 the bottom and point 1 the nock; only point 1
        // moves while drawing.
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));

        float hand_distance = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);
        float bow_point_distance = Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);
        k = hand_distance / bow_point_distance;
    }
    

    public void RotateAimingBlog(Vector2 pos1, Vector2 pos2)
    {
        fingerVector = pos1 - pos2;

        // An identical drag vector leaves the pose as it is.
        if(previous_fingerVector == fingerVector)
        {
            return;
        }

        previous_fingerVector = fingerVector;

        fingerVector.Normalize();

        // With the clamp, a 9-unit drag counts as 6, giving power 852, while a 0.4-unit drag gives
        // 56.8 and is ignored; 71 corresponds to a pull of 0.5.
        vDistance = Vector2.ClampMagnitude((pos1 - pos2), 6);

        power = vDistance.magnitude * 142;

        if(power < 71)
        {
            return;
        }

        if (!arrow_is_active)
        {
            arrow_is_active = true;
            arrow.SetActive(true);
        }

        
        // Moving runs first because Rotating passes the distance it sets to the aiming tip.
        Moving(pos1, pos2);
        Rotating(pos2);
        
    }

    void Moving (Vector2 pos1, Vector2 pos2)
    {
        distance = Vector2.Distance(pos1, pos2);
        if (distance > 6)
        {
            distance = 6;
        }

        
        // Puts the right-hand part at bow_point's height in R_arm's space plus a fixed offset;
        // distance / 4 then pulls it back by up to 1.5 units.
        offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;

        R_arm_part.localPosition = new Vector2(0, offset + distance / 4);


        // The arm sprite is hidden once the pulled-back part goes past 0.029.
        if (R_arm_part.localPosition.y > 0.029f)
        {
            R_arm_spr_rnd.enabled = false;
        }
        else
        {
            R_arm_spr_rnd.enabled = true;
        }

        // The nock moves from x = -0.4 to -1.9 at full pull, since 6 / 4 = 1.5.
        bowstring.SetPosition(1, new Vector3(-0.4f - distance / 4, -0.1f, 0));
    }

    void Rotating (Vector2 pos2)
    {
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;

        // The aim angle is held between -60 and 65 degrees, so an 80-degree drag aims at 65.
        if (angle > 65)
        {
            angle = 65;
        }
        else if (angle < -60)
        {
            angle = -60;
        }

        // The head follows the aim only inside the ±25 band; outside it, the head is held at 25 or
        // -25.
        if (angle < 25 && angle > -25)
        {
            head.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else
        {
            if (angle > 25)
            {
                head.rotation = Quaternion.AngleAxis(25, Vector3.forward);
            }
            else
            {
                head.rotation = Quaternion.AngleAxis(-25, Vector3.forward);
            }
        }



        // The right arm's sprite points along its local y axis, so it gets the aim angle plus 90.
        R_arm.rotation = Quaternion.AngleAxis(angle + 90, Vector3.forward);

        // rotate lhand from rhand

        D = k * Mathf.Sin(angle * Mathf.Deg2Rad);
        deg = Mathf.Asin(D) * Mathf.Rad2Deg;
        required_angle = 180 - deg - angle;
        required_angle = required_angle + 90;
        L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.forward);

        // bow resist rotate
        bow.localRotation = Quaternion.Euler(new Vector3(0, 0, -(90 + deg)));

        
        // direction of forc
        directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));

        // The trajectory starts at the nocked arrow's world position.
        AimTips.instance.ShowAimingTip(pos2, distance, directionVector, arrow.transform.position);
    }






    public void LunchArrow()
    {
        // Only the power from the last aiming update counts; a release below 71 fires nothing and
        // leaves the pose drawn.
        if (power < 71)
        {
            return;
        }

        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
        Reset_R_arm_part();
        arrow.SetActive(false);
        arrow_is_active = false;

        // launch arrow
        LaunchSimpleArrow();
    }

    public void ResetBowString ()
    {
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));
    }

    void Reset_R_arm_part ()
    {
        float offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2(0, offset);
        R_arm_spr_rnd.enabled = true;
    }

    public void KillPlayer ()
    {
        CancelInvoke("FindAngleAndPower");
        CancelInvoke("LaunchingArrow");

        // Turning the arm part non-kinematic and enabling its hinge lets it swing under physics.
        R_arm_part.GetComponent<Rigidbody2D>().isKinematic = false;
        R_arm_part.GetComponent<HingeJoint2D>().enabled = true;

        ResetBowString();

        R_arm_part.localPosition = new Vector2(0, -0.76f);
        R_arm_spr_rnd.enabled = true;

        // Bow and arrow each get their own random delay between 0.1 and 0.3 seconds.
        Invoke("ReleaseBowAfterDeath", Random.Range(0.1f, 0.3f));
        Invoke("ReleaseArrowAfterDeath", Random.Range(0.1f, 0.3f));
    }

    void ReleaseBowAfterDeath()
    {
        bow.transform.SetParent(null);
        bow.GetComponent<Rigidbody2D>().isKinematic = false;

        // The detached bow keeps the left arm part's velocity, so it keeps moving the same way as
        // it falls.
        bow.GetComponent<Rigidbody2D>().velocity = L_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    void ReleaseArrowAfterDeath()
    {
        arrow.transform.SetParent(null);
        arrow.GetComponent<Rigidbody2D>().isKinematic = false;

        arrow.GetComponent<Rigidbody2D>().velocity = R_arm_part.GetComponent<Rigidbody2D>().velocity;
    }



    void LaunchSimpleArrow()
    {
        bulletInstance = Instantiate(bullets[0], arrow.transform.position, arrow.transform.rotation);

        // The force grows with the square of the pull: a full 6-unit pull gives 6 × 852 = 5112
        // along directionVector.
        force = directionVector * vDistance.magnitude * power;
        bulletInstance.GetComponent<Rigidbody2D>().AddForce(force);


        player_weapon_controller.PlayLaunchingArrowSound();
    }


}
