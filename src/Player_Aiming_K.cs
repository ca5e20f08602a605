/*
 * Turns player one's touches into aiming and shooting with the bow. Update passes touches to the
 * static TouchControl, which player two shares; it calls RotateAimingBlog while the tracked finger
 * moves and LunchArrow when the finger lifts. Aiming takes an angle and a power from the drag,
 * poses the head, arms, bowstring and bow, and keeps both values. Launching spawns the current
 * weapon's bullet with a force built from them and uses up special arrows. KillPlayer hands the
 * arm to physics and schedules the removal of the bow, the arrow and the player; is_frozen blocks
 * both aiming and launching.
 */
using DG.Tweening;
using UnityEngine;

public class Player_Aiming_K : MonoBehaviour
{
    public static Player_Aiming_K Instance { get; set; }

    public Transform R_arm;
    public Transform L_arm;
    public Transform R_arm_part;
    public Transform L_arm_part;
    public Transform head;
    public Transform bow;
    public Transform bow_point;

    public bool isAiming;
    private Vector2 directionVector;
    public SpriteRenderer R_arm_spr_rnd;
    public LineRenderer bowstring;
    private float k;
    public GameObject arrow;

    public GameObject[] bullets;

    public bool is_Dead;

    private float angle;

    public bool is_frozen;

    public AudioClip[] lunching_arrow_sound;

    public int countArrow;
    public GameObject[] arrowsEffect;

    void Start()
    {
        Instance = this;

        // The bowstring has three points. The top and bottom stay fixed while Moving pulls the
        // middle one back, and ResetBowString restores these same values.
        bowstring.SetVertexCount(3);
        bowstring.sortingOrder = 3;
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.10f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));

        // k is the horizontal gap between the arms divided by the gap from the left arm to the bow
        // point, measured once in the starting pose. Rotating uses it as a law-of-sines factor.
        // Example: arms 0.5 apart with the bow point 1 away give k = 0.5.
        var A = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);
        var B = Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);
        k = A / B;
    }

    public void ArrowEffect()
    {
        // Weapon id 0 is the plain arrow and has no effect; id n shows arrowsEffect[n - 1].
        if (Current_Weapon_Player_One_K.instance.current_weapon_id != 0)
        {
            arrowsEffect[Current_Weapon_Player_One_K.instance.current_weapon_id - 1].SetActive(true);
        }
    }

    private int f_id = -1;
    private Vector2 pos1;

    void Update()
    {
        if (!is_Dead) TouchControl(true, ref f_id, ref pos1, ref isAiming, RotateAimingBlog, LunchArrow);
    }

    /// <summary>
    /// The touch driver of both players: a finger that begins on the player's half of the screen (player one the
    /// left) aims with its world-space start and current point while it moves, and shoots when it is lifted.
    /// </summary>
    public static void TouchControl(bool left_half, ref int f_id, ref Vector2 pos1, ref bool isAiming, System.Action<Vector2, Vector2> rotate, System.Action<Vector2, Vector2> lunch)
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            Vector2 pos2 = Camera.main.ScreenToWorldPoint(touch.position);
            // A finger starts aiming only if no finger is aiming yet, it lands on this player's
            // half of the screen, and it is not over a UI element.
            if (touch.phase == TouchPhase.Began && !isAiming && (touch.position.x < Screen.width / 2) == left_half
                && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId))
            {
                isAiming = true;
                f_id = touch.fingerId;
                pos1 = pos2;
            }
            if (!isAiming || touch.fingerId != f_id) continue;
            if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                rotate(pos1, pos2);
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                // isAiming is cleared before lunch is called, so the next touch on this half can
                // start a new aim.
                isAiming = false;
                lunch(pos1, pos2);
            }
        }
    }

    private Vector2 fingerVector;
    private Vector2 previous_fingerVector;

    Vector2 vDistance;
    float D, deg, required_angle;
    float power;
    float offset;
    float distance;
    bool arrow_is_active;
    public void RotateAimingBlog(Vector2 pos1, Vector2 pos2)
    {
        if (is_frozen) return;

        // The drag vector is the start point minus the current point. Pulling the finger back to
        // the left therefore aims to the right, as when drawing a bow.
        fingerVector = pos1 - pos2;

        if (previous_fingerVector == fingerVector) return;

        fingerVector.Normalize();

        // The drag is clamped to 6 world units, and power = length × 142, so at most 852. Below
        // 71, which is a drag under 0.5 units, nothing is posed. Power still keeps that small
        // value for LunchArrow's check.
        vDistance = Vector2.ClampMagnitude((pos1 - pos2), 6);

        power = vDistance.magnitude * 142;
        if (power < 20+51) return;

        if (!arrow_is_active)
        {
            arrow_is_active = true;
            arrow.SetActive(true);
        }

        Moving(pos1, pos2);
        Rotating();

        previous_fingerVector = fingerVector;
    }

    private void Moving(Vector2 pos1, Vector2 pos2)
    {
        distance = Vector2.Distance(pos1, pos2);
        if (distance > 6) distance = 6;
        // The right forearm sits at the bow point's height in R_arm's space plus a fixed offset.
        // It is then pulled back by a quarter of the drag, which is 1.5 units for a full 6-unit
        // drag.
        offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2(0, offset + distance / 4);

        if (R_arm_part.localPosition.y > 0.029f)
            R_arm_spr_rnd.enabled = false;
        else
            R_arm_spr_rnd.enabled = true;

        // The nock point moves back by the same quarter of the drag; a 4-unit drag puts it at x =
        // -1.4.
        bowstring.SetPosition(1, new Vector3(-0.4f - distance / 4, -0.10f, 0));

    }

    private void Rotating()
    {
        // The aim angle is measured in degrees from the unit drag and clamped to -60..65. The head
        // follows it but stops at ±25.
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;

        if (angle > 65) angle = 65;
        else if (angle < -60) angle = -60;

        if (angle < 25 && angle > -25)
            head.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        else if (angle > 25)
            head.rotation = Quaternion.AngleAxis(25, Vector3.forward);
        else head.rotation = Quaternion.AngleAxis(-25, Vector3.forward);


        R_arm.rotation = Quaternion.AngleAxis(angle + 90, Vector3.forward);

        // L_arm is solved by the law of sines using k. Mathf.Asin needs |k·sin angle| ≤ 1,
        // otherwise it returns NaN. Example: k = 0.5 and angle 30 give D = 0.25, deg ≈ 14.5 and
        // required_angle ≈ 225.5.
        D = k * Mathf.Sin(angle * Mathf.Deg2Rad);
        deg = Mathf.Asin(D) * Mathf.Rad2Deg;
        required_angle = 180 - deg - angle;
        required_angle = required_angle + 90;
        L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.forward);

        bow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -(90f + deg)));

        directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad) * 1f, Mathf.Sin(angle * Mathf.Deg2Rad) * 1f);

    }

    public void LunchArrow(Vector2 pos1, Vector2 pos2)
    {
        if (is_frozen) return;

        // This uses the power left by the last RotateAimingBlog call, so releasing after only
        // short drags fires nothing.
        if (power < 20+51) return;
        arrow.SetActive(false);
        arrow_is_active = false;
        ResetBowString();
        Reset_R_arm_part();

        GameObject bullet = Instantiate(bullets[Current_Weapon_Player_One_K.instance.current_weapon_id], arrow.transform.position, arrow.transform.rotation);

        if (Current_Weapon_Player_One_K.instance.current_weapon_id != 0)
        {
            // Special arrows are counted down. At zero their effect is hidden and the weapon falls
            // back to id 0.
            countArrow--;
            Weapons_Slots_K_One_Player.Instance.RefreshArrow(countArrow);
            if (countArrow == 0)
            {
                arrowsEffect[Current_Weapon_Player_One_K.instance.current_weapon_id - 1].SetActive(false);
                Current_Weapon_Player_One_K.instance.current_weapon_id = 0;
            }
        }

        bullet.GetComponent<Arrrow_Controller_K>().PlayerNumber("One");

        // Force = direction × length × power, which equals direction × 142 × length². A full
        // 6-unit drag gives 6 × 852 = 5112.
        Vector2 totalForce = (directionVector * vDistance.magnitude * power);
        bullet.GetComponent<Rigidbody2D>().AddForce((totalForce));

        if (GlobalVariables.Sound)
            AudioSource.PlayClipAtPoint(lunching_arrow_sound[Random.Range(0, lunching_arrow_sound.Length)], Vector3.zero);
    }

    void ResetBowString()
    {
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.10f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));
    }
    void Reset_R_arm_part()
    {
        var offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2(0, offset);
        R_arm_spr_rnd.enabled = true;
    }


    public void KillPlayer()
    {
        is_Dead = true;

        Current_Weapon_Player_One_K.instance.ChangeCurrentWeapon(0);


        CancelInvoke("FindAngleAndPower");
        CancelInvoke("LaunchingArrow");

        Weapons_Slots_K_One_Player.Instance.RefreshArrow(0);

        R_arm_part.GetComponent<Rigidbody2D>().isKinematic = false;
        R_arm_part.GetComponent<HingeJoint2D>().enabled = true;


        ResetBowString();
        R_arm_part.localPosition = new Vector2(0, -.76f);
        R_arm_spr_rnd.enabled = true;

        // DestroyPlayer runs after 4 s. ReleaseArrow and ReleaseBow run 0.1–0.3 s in: each
        // unparents its object so it outlives the player, gives it a forearm's velocity, and
        // destroys it 4 s later with DOTween.
        Invoke("DestroyPlayer", 4);
        Invoke("ReleaseArrow", Random.Range(0.1f, 0.3f));
        Invoke("ReleaseBow", Random.Range(0.1f, 0.3f));
    }

    void DestroyPlayer()
    {
        if (gameObject)
            Destroy(gameObject);
    }

    void ReleaseBow()
    {
        bow.transform.SetParent(null);
        bow.GetComponent<Rigidbody2D>().isKinematic = false;
        bow.GetComponent<Rigidbody2D>().velocity = L_arm_part.GetComponent<Rigidbody2D>().velocity;

        DOVirtual.DelayedCall(4, () => { Destroy(bow.gameObject); });
    }

    void ReleaseArrow()
    {
        arrow.transform.SetParent(null);
        arrow.GetComponent<Rigidbody2D>().isKinematic = false;
        arrow.GetComponent<Rigidbody2D>().velocity = R_arm_part.GetComponent<Rigidbody2D>().velocity;

        DOVirtual.DelayedCall(4, () => { Destroy(arrow); });
    }

    public void Freeze()
    {
        is_frozen = true;
    }
    public void UnFreeze()
    {
        is_frozen = false;
    }

    bool isFrozen()
    {
        return is_frozen;
    }
}
