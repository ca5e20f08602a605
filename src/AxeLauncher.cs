/*
 * Turns a mouse drag into an axe throw. A press stores the start point. Holding the button
 * recomputes power and a clamped aim direction from the drag. Release spawns axe_bullet at the
 * axe's position and rotation, then pushes it along the aim direction and spins it with torque
 * derived from a simulated flight time. Fields such as power and directionVector carry the last
 * drag update through to the launch, and a drag with power below 71 does not launch.
 */
using System;
using UnityEngine;

public class AxeLauncher : MonoBehaviour
{
    /// <summary>
    /// True between press and release; the hold and release branches do nothing without it.
    /// </summary>
    bool isAiming;
    Vector2 pos1;
    Vector2 pos2;

    public GameObject axe;
    public GameObject axe_bullet;

    GameObject axe_instance;

    Vector3 screen;
    Vector2 directionVector;
    Vector2 fingerVector;
    Vector2 previous_fingerVector;
    Vector2 vDistance;
    Vector2 force;

    float power;
    float angle;
    float distance;
    Vector2 q, z;

    void Start()
    {

    }

    void MouseControl()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!isAiming)
            {
                isAiming = true;
            }
            screen = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos1 = new Vector2(screen.x, screen.y);
        }
        if (Input.GetMouseButton(0) && isAiming)
        {
            screen = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos2 = new Vector2(screen.x, screen.y);
            RotateAimingBlog(pos1, pos2);
        }
        if (Input.GetMouseButtonUp(0) && isAiming)
        {
            isAiming = false;
            LunchAxe();
        }
    }
    // Update is called once per frame
    void Update()
    {
        MouseControl();
    }

    public void RotateAimingBlog(Vector2 pos1, Vector2 pos2)
    {
        // The vector runs from the current pointer back to the press point, so the throw goes
        // opposite to the drag, like a slingshot.
        fingerVector = pos1 - pos2;
        // Compares the raw vector saved before normalising, so an unmoved pointer skips the whole
        // update.
        if (previous_fingerVector == fingerVector)
            return;
        previous_fingerVector = fingerVector;
        fingerVector.Normalize();

        vDistance = Vector2.ClampMagnitude(pos1 - pos2, 6f);
        // The drag length is capped at 6, so power ranges from 0 to 852; for example, a drag of 3
        // gives 426, and the 71 threshold equals a drag of 0.5.
        power = vDistance.magnitude * 142;

        Moving(pos1, pos2);

        if (power < 71)
            return;

        // Below the threshold, directionVector keeps whatever the last accepted drag set.
        Rotating(pos2); 
    }

    private void Moving(Vector2 pos1, Vector2 pos2)
    {
        const float R = 6;
        distance = Vector2.Distance(pos1, pos2);
        if (distance > R)
            distance = R;
    }

    private void Rotating(Vector2 pos2)
    {
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;

        // The angle is clamped to the range -60 to 65 degrees; for example, a drag to the right
        // gives a fingerVector angle of 180, which becomes 65, a steep upward throw.
        if (angle > 65)
        {
            angle = 65;
        }
        else if (angle < -60)
        {
            angle = -60;
        }
        directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
    }

    public void LunchAxe()
    {
        if (power < 71)
            return;

        axe_instance = Instantiate(axe_bullet, axe.transform.position, axe.transform.rotation);
        // directionVector is a unit vector, so the launch force is always about 5112 and power
        // does not scale it.
        force = directionVector * 6 * 852;
        axe_instance.GetComponent<Rigidbody2D>().AddForce(force);
        // Reused as the velocity estimate for GetTime, with a magnitude of 36 * 142 / 202 ≈ 25.3.
        force = directionVector * 6 * 6 * 142 / 202;
        Debug.Log("length = " + axe_instance.GetComponent<Rigidbody2D>().centerOfMass);
        // A longer predicted flight gives a weaker spin; for example, a time of 1.0 gives 0.88 *
        // -720 * 1.486558 ≈ -941.9, and a negative torque turns the axe clockwise.
        float Torque = 0.88f / GetTime(axe.transform.position, force) * -720 * 1.486558f;
        axe_instance.GetComponent<Rigidbody2D>().AddTorque(Torque);
        Debug.Log("Torque = " + Torque);
    }

    
    /// <summary>
    /// Samples a parabola from the start point and linecasts between successive samples. It stops
    /// at the first collider not on the "arrow" layer, or after 200 steps. The result runs from 0.1
    /// to 2.1, starting at 0.1 and adding 0.01 per step without a hit. Gravity is taken as its
    /// magnitude acting straight down.
    /// </summary>
    public float GetTime(Vector3 pStartPosition, Vector2 pVelocity)
    {
        float velocity = Mathf.Sqrt(pVelocity.x * pVelocity.x + pVelocity.y * pVelocity.y);
        float angle = Mathf.Rad2Deg * (Mathf.Atan2(pVelocity.y, pVelocity.x));

        float fTime = 0f;
        fTime += 0.1f;
        Vector3 prev = pStartPosition;

        for (int i = 0; i < 200; i++)
        {
            float dx = velocity * fTime * Mathf.Cos(angle * Mathf.Deg2Rad);
            float dy = velocity * fTime * Mathf.Sin(angle * Mathf.Deg2Rad) - (Physics2D.gravity.magnitude * fTime * fTime / 2.0f);
            Vector3 pos = new Vector3(pStartPosition.x + dx, pStartPosition.y + dy, 2);

            RaycastHit2D hit = Physics2D.Linecast(prev, pos);
            prev = pos;
            if (hit.collider && hit.collider.gameObject.layer != LayerMask.NameToLayer("arrow"))
            {
                Debug.DrawRay(hit.point, hit.normal, Color.white, 5f);
                break;
            }
            fTime += 0.01f;
        }

        return fTime;
    }
}
