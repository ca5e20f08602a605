using UnityEngine;

/// <summary>
/// The single-player flying shield skill (as Flying_Shield_K): it circles the player; PlayerSkills'
/// button reverses the spin, with a short boost, and a new reversal waits reload_time.
/// </summary>
public class FlyingShield : MonoBehaviour
{
    public float rotation_speed;
    public float accelerate_rate;
    public float accelerate_duraction;
    public float reload_time;

    public bool is_active;

    void Start()
    {
        is_active = true;
    }

    void Update()
    {
        transform.Rotate(Vector3.forward * rotation_speed * Time.deltaTime);
    }

    public void ChangeDirection()
    {
        if (!is_active) return;

        is_active = false;

        rotation_speed *= -accelerate_rate;

        DG.Tweening.DOVirtual.DelayedCall(accelerate_duraction, () => { rotation_speed /= accelerate_rate; });
        DG.Tweening.DOVirtual.DelayedCall(reload_time, () => { is_active = true; });
    }
}
