using System;
using UnityEngine;

/// <summary>
/// A helmet on a head (prefabs "Prefabs/Helmets/Helmet_&lt;id&gt;"). It takes the first head hit:
/// the hit knocks it off and the caller pushes its Rigidbody2D. A player's helmet ignores arrows
/// tagged "Arrow" (the callers test is_on_player).
/// </summary>
public class HelmetController : MonoBehaviour
{
    public bool is_on_player;

    // Subscribed by PlayerHPD; nothing in the code raises it.
    public static event Action OnHit;

    private bool is_released;

    public void TakeHit()
    {
        ReleseHelmet();
        Destroy(gameObject, 6f);
    }

    public void TakeHit(Vector2 hit_point, float velocity_x)
    {
        TakeHit();
    }

    public void ReleseHelmet()
    {
        if (is_released)
        {
            return;
        }
        is_released = true;

        // Off the head: it falls on its own.
        transform.SetParent(null);
        Rigidbody2D rgb = GetComponent<Rigidbody2D>();
        if (rgb != null)
        {
            rgb.isKinematic = false;
        }
    }
}
