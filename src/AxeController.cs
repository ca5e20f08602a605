/*
 * Resolves what a thrown axe hits using Unity 2D physics callbacks. A solid collision with a
 * target marks the axe stuck 0.06 s later and turns off both colliders. A trigger contact is
 * matched on the entering collider alone when is_breaks_helmet is set. Otherwise the code
 * linecasts along one or two blade segments for the first shield, helmet or target, falling back
 * to the entering collider. Each hit handler sets isStack, which makes both callbacks return early
 * from then on, and disables the colliders. Enemy and shield hits also freeze the body and parent
 * the axe to what it struck. A coroutine pushes the struck body with force scaled from the axe's
 * velocity.
 */
using System.Collections;
using UnityEngine;

public class AxeController : MonoBehaviour
{
    /// <summary>
    /// Once a hit has been handled this is true, and both OnCollisionEnter2D and OnTriggerEnter2D
    /// return at once, so later contacts are ignored.
    /// </summary>
    public bool isStack;
    /// <summary>
    /// Passed to TakeHit on enemies, players and shields; helmet hits do not use it.
    /// </summary>
    public float damage;

    Rigidbody2D rgb;
    Transform tr;

    public PolygonCollider2D hilt_polygon_collider;
    public GameObject blade;
    public PolygonCollider2D blade_polygon_collider;
    public SpriteRenderer blade_spr_rnd;

    Rigidbody2D hit_object_rgb;

    /// <summary>
    /// The segment from point_start to point_end is linecast on a trigger contact to find what the
    /// blade edge actually crosses.
    /// </summary>
    public Transform point_start;
    public Transform point_end;
    public bool use_two_blades;
    /// <summary>
    /// Set when a blade linecast finds a match; the second blade's linecast only runs while this is
    /// false.
    /// </summary>
    bool is_first_blade_is_hit = false;
    public Transform point_start_2;
    public Transform point_end_2;

    /// <summary>
    /// When set, trigger contacts skip the linecasts and only shields and targets are handled, so
    /// helmet-tagged colliders get no special handling.
    /// </summary>
    public bool is_breaks_helmet;

    private void Awake()
    {
        // Cached here so the hit handlers can use the body and transform without looking them up
        // on every contact.
        rgb = GetComponent<Rigidbody2D>();
        tr = GetComponent<Transform>();
    }

    private void Start()
    {
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (isStack) return;
        if (IsTarget(coll.collider) && !isStack)
        {
            StartCoroutine(DeactivateAxeBlade());
        }
    }

    /// <summary>
    /// isStack stays false during the 0.06 s wait, so a trigger contact in that window can still be
    /// handled as a hit.
    /// </summary>
    IEnumerator DeactivateAxeBlade()
    {
        yield return new WaitForSeconds(0.06f);

        Stack();
        hilt_polygon_collider.enabled = false;
        blade_polygon_collider.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isStack) return;

        if (is_breaks_helmet)
        {
            if (other.CompareTag("shield"))
            {
                ColliderWithShield(other);
                return;
            }

            if(IsTarget(other))
                ColliderWithEnemy(other);
            return;
        }

        // check intersection with first blade
        RaycastHit2D[] results = Physics2D.LinecastAll(point_start.position, point_end.position);
        // Hits are checked in array order, and each is tested against shield, then helmet, then
        // target; the first match decides and ends the callback.
        foreach (RaycastHit2D hit in results)
        {
            if (hit.collider.CompareTag("shield"))
            {
                ColliderWithShield(hit.collider);
                is_first_blade_is_hit = true;
                return;
            }
            if (hit.collider.CompareTag("helmet"))
            {
                ColliderWithHelmet(hit.collider);
                is_first_blade_is_hit = true;
                return;
            }
            if (IsTarget(hit.collider))
            {
                ColliderWithEnemy(hit.collider);
                is_first_blade_is_hit = true;
                return;
            }
        }
        // The second segment is used only when the axe is configured with two blades and the first
        // segment matched nothing.
        if(use_two_blades && !is_first_blade_is_hit)
        {
            // check intersection with second blade
            results = Physics2D.LinecastAll(point_start_2.position, point_end_2.position);
            foreach (RaycastHit2D hit in results)
            {
                if (hit.collider.CompareTag("shield"))
                {
                    ColliderWithShield(hit.collider);
                    is_first_blade_is_hit = true;
                    return;
                }
                if (hit.collider.CompareTag("helmet"))
                {
                    ColliderWithHelmet(hit.collider);
                    is_first_blade_is_hit = true;
                    return;
                }
                if (IsTarget(hit.collider))
                {
                    ColliderWithEnemy(hit.collider);
                    is_first_blade_is_hit = true;
                    return;
                }
            }
        }

        // Neither segment found a match, so the collider that entered the trigger is used, tested
        // against helmet before shield here.
        if (other.CompareTag("helmet"))
        {
            ColliderWithHelmet(other);
        }
        else if (other.CompareTag("shield"))
        {
            ColliderWithShield(other);
        }
        else if (IsTarget(other))
        {
            ColliderWithEnemy(other);
        }
    }

    // Both "Arrow" and "e_arrow" axes hurt enemies, but only an "e_arrow" axe hurts a player.
    private bool IsTarget(Collider2D other)
    {
        // && binds tighter than ||, so this reads Enemy || (Player && own tag "e_arrow"); for
        // example, a Player hit by an axe tagged "Arrow" gives false.
        return other.CompareTag("Enemy") || other.CompareTag("Player") && CompareTag("e_arrow");
    }

    private void Stack()
    {
        isStack = true;
    }

    /// <summary>
    /// Like Stack, but only the hilt collider is turned off, leaving the blade collider active.
    /// </summary>
    private void StackInFlesh()
    {
        isStack = true;
        hilt_polygon_collider.enabled = false;
    }

    private void ColliderWithEnemy(Collider2D other)
    {
        if (rgb == null)
            Debug.Log("rgb == null");

        isStack = true;

        hilt_polygon_collider.enabled = false;
        blade_polygon_collider.enabled = false;

        // The velocity is copied into the argument now, before rgb.simulated is switched off
        // below. For example, a velocity of (5, -2) is sent as a force of (300, -120).
        StartCoroutine(TransferArrowImpact(other.GetComponent<Rigidbody2D>(), rgb.velocity * 60));

        // The target must carry PlayerCriticalPointD (a player) or E_criticalPoint, or this call throws.
        if (other.CompareTag("Player"))
            other.GetComponent<PlayerCriticalPointD>().TakeHit(blade.transform, rgb.rotation, 0, damage);
        else
            other.GetComponent<E_criticalPoint>().TakeHit(blade.transform, rgb.rotation, 0, damage);
        rgb.simulated = false;
        // With simulation off and the target as parent, the axe moves with whatever it struck.
        tr.SetParent(other.transform);
        // A lower sorting order draws the blade behind renderers with higher order in the same
        // sorting layer.
        blade_spr_rnd.sortingOrder = -10;
    }

    private void ColliderWithHelmet(Collider2D other)
    {
        if (rgb == null)
            Debug.Log("rgb == null");

        // Unlike the enemy and shield cases, the axe's body stays simulated and unparented here,
        // so it keeps falling after the hit.
        other.GetComponent<HelmetController>().TakeHit(other.transform.position, rgb.velocity.x);
        StartCoroutine(TransferArrowImpact(other.transform.GetComponent<Rigidbody2D>(), rgb.velocity * 60));
        Stack();

        hilt_polygon_collider.enabled = false;
        blade_polygon_collider.enabled = false;
    }

    private void ColliderWithShield(Collider2D other)
    {
        other.GetComponent<Shield>().TakeHit(0, damage);
        Effects.instance.SpawnBigWoodChips(other.transform.position);

        rgb.simulated = false;
        tr.SetParent(other.transform);
        blade_spr_rnd.sortingOrder = -10;

        Stack();
        hilt_polygon_collider.enabled = false;
        blade_polygon_collider.enabled = false;
    }

    IEnumerator TransferArrowImpact(Rigidbody2D hit_body_rgb, Vector3 arrow_velocity_vector)
    {
        // The force is applied at the end of the frame in which the hit was handled, not inside
        // the physics callback.
        yield return new WaitForEndOfFrame();
        hit_body_rgb.AddForce(arrow_velocity_vector);
    }
}
