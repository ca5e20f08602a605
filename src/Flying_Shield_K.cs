/*
 * Spins this object about Z each frame at rotation_speed degrees per second. A right click
 * reverses the spin and multiplies its speed by accelerate_rate, then divides it back after
 * accelerate_duraction seconds. is_active blocks further reversals until reload_time seconds have
 * passed.
 */
using UnityEngine;

public class Flying_Shield_K : MonoBehaviour
{

    public float rotation_speed;
    public float accelerate_rate;
    public float accelerate_duraction;
    public float reload_time;

    public bool is_active;
    public float time;

    void Start()
    {
        is_active = true;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(1))
        {
            ChangeDirection();
        }
        transform.Rotate(Vector3.forward * rotation_speed * Time.deltaTime);
    }

    public void ChangeDirection()
    {
        if (!is_active) return;

        is_active = false;

        rotation_speed *= -1;

        AccelerateRotation();
    }

    void AccelerateRotation()
    {
        rotation_speed *= accelerate_rate;
        DG.Tweening.DOVirtual.DelayedCall(accelerate_duraction, () => { rotation_speed /= accelerate_rate; });
        DG.Tweening.DOVirtual.DelayedCall(reload_time, () => { is_active = true; });
    }
}
