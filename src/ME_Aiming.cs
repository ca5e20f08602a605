/*
 * Runs an enemy archer in a loop. Start schedules a shot after 1 to 3 seconds. FindAngleAndPower
 * picks a random launch angle and solves for the speed that lands on target_x, target_y. The
 * Rotate coroutine then eases the arms, head, bow and draw over 0.5 s, and LaunchingArrow fires a
 * bullet half a second later before scheduling the next shot. KillEnemy sets is_Dead, cancels
 * pending invokes and lets physics take the arm, bow and arrow. is_left_enemy mirrors the angles
 * and offsets for the other facing.
 */
using UnityEngine;

public class ME_Aiming: MonoBehaviour
{
    public Transform R_arm;
    public Transform L_arm;
    public Transform R_arm_part;
    public Transform head;
    public Transform L_arm_part;
    public Transform bow;
    public Transform bow_point;
    private Vector2 pos1, pos2, directionVector;

    public SpriteRenderer R_arm_spr_rnd;
    public LineRenderer bowstring;
    private float k;

    public GameObject arrow;
    public GameObject bullet;
    private Transform target;

    private float previousAngle;
    private float angle;
    private float power;
    private float startTime;
    private float offset;
    private float distance;

    private bool is_Dead;

    public float target_x;
    public float target_y;

    public bool is_left_enemy;

    public AudioClip[] lunching_arrow_sound;

    void Start()
    {
        // k multiplies a sine before Mathf.Asin in RotateHandsAndBow, so while its size stays
        // below 1 the Asin argument stays in range.
        k = 0.4334147f;
        angle = 0;

        // Three points, top, nock and bottom, matching ResetBowString.
        bowstring.positionCount = 3;
        bowstring.sortingOrder = 3;

        StartShooting();
    }

    void StartShooting()
    {
        if (is_Dead) return;

        // A string-based Invoke lets KillEnemy cancel the pending shot by name.
        Invoke("FindAngleAndPower", Random.Range(1f, 3f));
    }

    void FindAngleAndPower()
    {
        if (is_Dead) return;

        Reset_R_arm_part();

        arrow.SetActive(true);
        
        previousAngle = angle;
        arrow.SetActive(true);

        float x = target_x;
        float y = target_y;

        float x1 = transform.position.x;
        float y1 = transform.position.y;

        // v points from target to archer, and Asin of its y gives an elevation in degrees. For
        // example, archer (0,3) and target (4,0) give v = (-0.8, 0.6) and a1 ≈ 36.9, so the angle
        // is drawn from -60 to about 31.9.
        Vector2 v = new Vector2(x1 - x, y1 - y);
        v.Normalize();

        float a1 = Mathf.Asin(v.y) * Mathf.Rad2Deg;


        angle = Random.Range(-60.0f, a1 - 5);

        if (is_left_enemy) angle = -angle;

        // These lines rearrange the trajectory y = y1 + tanθ·(x−x1) − g(x−x1)²/(2v²cos²θ), with g
        // = 9.81, for the launch speed v = (x−x1)/(cosθ·√b).
        float a = x - x1;
        float b = 2 * (y1 + (Mathf.Tan(angle * Mathf.Deg2Rad)) * (x - x1) - y) / 9.81f;
        float c = Mathf.Sqrt(b);

        power = a / c / Mathf.Cos(angle * Mathf.Deg2Rad);
        // The draw length is a sixth of the power, capped at 6. For example, power 24 gives 4 and
        // power 60 gives 6.
        distance = (power / 6);

        if (distance > 6) distance = 6;


        startTime = Time.time;

        StartCoroutine("Rotate");
    }

    System.Collections.IEnumerator Rotate()
    {
        if (is_Dead)
        {
            StopCoroutine("Rotate");
            yield return null;
        }

        float current_angle = -500;

        float t = 0;
        // Mathf.Lerp clamps t to 0..1, so the frame where t passes 1 still ends exactly on the
        // target pose.
        while (t <= 1)
        {
            t = (Time.time - startTime) / 0.5f;

            current_angle = Mathf.Lerp(previousAngle, angle, t);
            float current_distance = Mathf.Lerp(0.0f, distance, t);

            RotateHandsAndBow(current_angle, current_distance);
            yield return null;
        }

        // The archer holds full draw for half a second before release.
        Invoke("LaunchingArrow", 0.5f);
    }

    void RotateHandsAndBow(float a, float d)
    {
        if (is_Dead) return;


        // The head follows the aim only between -25 and 25 degrees.
        if (a < 25 && a > -25) head.rotation = Quaternion.AngleAxis(a, Vector3.forward);


        // R_arm is turned 90 degrees off the aim angle, in opposite directions for the two
        // facings; the next block restores a.
        if (!is_left_enemy)
            a = a - 90;
        else
            a = a + 90;

        R_arm.rotation = Quaternion.AngleAxis(a, Vector3.forward);

        if (!is_left_enemy)
            a = a + 90;
        else
            a = a - 90;

        // This follows the form of the law of sines with k as the side ratio: a2 is the triangle
        // angle opposite, and a3 is the third angle. a3 drives L_arm and a2 drives the bow.
        float a1 = k * Mathf.Sin(a * Mathf.Deg2Rad);
        float a2 = Mathf.Asin(a1) * Mathf.Rad2Deg;
        float a3 = 180 - a2 - a;


        if (!is_left_enemy)
            a3 -= 90;
        else
            a3 += 90;

        L_arm.rotation = Quaternion.AngleAxis(-a3, Vector3.forward);


        // offset places R_arm_part at bow_point in R_arm's local space, and d/4 then pulls it back
        // by the draw.
        offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;

        if (!is_left_enemy)
            R_arm_part.localPosition = new Vector2(0, offset + (-d / 4));
        else
            R_arm_part.localPosition = new Vector2(0, offset + (+d / 4));


        // The arm sprite is hidden once the part is above 0.029 in local y.
        if (R_arm_part.localPosition.y > 0.029f)
        {
            R_arm_spr_rnd.enabled = false;
        }
        else
        {
            R_arm_spr_rnd.enabled = true;
        }

        bow.localRotation = Quaternion.Euler(new Vector3(0, 0, -(90 + a2)));


        // The string's middle point moves by the same d/4 as the hand.
        if (!is_left_enemy)
            bowstring.SetPosition(1, new Vector3(-0.4F + d / 4, 0.1f, 0));
        else
            bowstring.SetPosition(1, new Vector3(-0.4F - d / 4, -0.1f, 0));
    }


    void LaunchingArrow()
    {
        if (is_Dead) return;

        arrow.SetActive(false);

        // The force direction is the unit vector of the launch angle.
        float d1 = Mathf.Cos(angle * Mathf.Deg2Rad);
        float d2 = Mathf.Sin(angle * Mathf.Deg2Rad);

        // The integer overload adds -4 to 3 to the power, so shots vary around the solved speed.
        power += Random.Range(-4, 4);

        GameObject projectile = Instantiate(bullet, arrow.transform.position, arrow.transform.rotation);
        Vector2 force = new Vector2(d1 * 195 * power, d2 * 195 * power);

        projectile.GetComponent<Rigidbody2D>().AddForce(force);

        // A random clip is played at the world origin.
        if (GlobalVariables.Sound)
            AudioSource.PlayClipAtPoint(lunching_arrow_sound[Random.Range(0, lunching_arrow_sound.Length)], Vector3.zero);


        ResetBowString();
        StartShooting();
    }

    void ResetBowString()
    {
        bowstring.SetPosition(0, new Vector3(-0.4F, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4F, 0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4F, -1.38f, 0));
    }

    void Reset_R_arm_part()
    {
        float offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2(0, offset);

        R_arm_spr_rnd.enabled = true;
    }

    /// <summary>
    /// The Rotate coroutine is not stopped here, but RotateHandsAndBow returns early once is_Dead
    /// is set.
    /// </summary>
    public void KillEnemy()
    {
        is_Dead = true;

        CancelInvoke("FindAngleAndPower");
        CancelInvoke("LaunchingArrow");

        // Hands the arm part to physics on its hinge so it falls loose.
        R_arm_part.GetComponent<Rigidbody2D>().isKinematic = false;
        R_arm_part.GetComponent<HingeJoint2D>().enabled = true;

        ResetBowString();

        R_arm_part.localPosition = new Vector2(0, -0.76f);

        R_arm_spr_rnd.enabled = true;

        // The arrow and the bow come loose at separate random moments.
        Invoke("ReleaseArrow", Random.Range(0.1f, 0.3f));
        Invoke("ReleaseBow", Random.Range(0.1f, 0.3f));
    }


    void PauseGame()
    {
        // Changes the global time scale, so every object using scaled time slows to one fifth.
        Time.timeScale = 0.2f;
    }

    void ReleaseBow()
    {
        bow.transform.SetParent(null);
        bow.GetComponent<Rigidbody2D>().isKinematic = false;
        // The bow inherits the left forearm's velocity and is destroyed after 4 seconds.
        bow.GetComponent<Rigidbody2D>().velocity = L_arm_part.GetComponent<Rigidbody2D>().velocity;

        Destroy(bow.gameObject, 4);
    }


    void ReleaseArrow()
    {
        arrow.transform.SetParent(null);
        arrow.GetComponent<Rigidbody2D>().isKinematic = false;
        // The arrow inherits the right forearm's velocity and is destroyed after 4 seconds.
        arrow.GetComponent<Rigidbody2D>().velocity = R_arm_part.GetComponent<Rigidbody2D>().velocity;

        Destroy(arrow, 4);
    }


    public void DestroyEnemy()
    {
        Destroy(gameObject);
    }
}
