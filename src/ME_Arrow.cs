/*
 * Controls an arrow projectile that destroys itself five seconds after Start and turns its
 * rigidbody to face its velocity while it flies. When its trigger touches ground, a helmet or an
 * enemy, the arrow stops. For helmet and enemy contacts it casts a line from its origin to the
 * point transform and acts on the first helmet or enemy collider in the results. A helmet hit only
 * stops the arrow and flashes an explosion. An enemy hit also freezes the arrow, parents it to the
 * struck part and forwards the hit to that part's ME_CriticalPoint. The isStack flag, once set,
 * makes FixedUpdate and every later trigger return early.
 */
using UnityEngine;

public class ME_Arrow : MonoBehaviour
{
    /// <summary>
    /// Set the first time the arrow sticks and never cleared, so every later physics callback is
    /// ignored.
    /// </summary>
    bool isStack;
    public bool isFollowTrajectory;
    public Rigidbody2D bulletRigidbody;
    public Transform blade;
    public Transform point;
    public SpriteRenderer blade_spr_rnd;
    public GameObject test;
    public GameObject mini_explosion;

    /// <summary>
    /// True only when a trail was assigned, so the stick handlers never disable a missing trail.
    /// </summary>
    bool trail_is_active;
    public TrailRenderer trail;

    void Start()
    {
        // Runs whether or not the arrow has stuck, so a stuck arrow is also removed after five
        // seconds.
        Destroy(gameObject, 5);
        if (trail != null)
        {
            trail_is_active = true;
        }
    }

    void FixedUpdate()
    {
        if (isStack)
        {
            return;
        }
        if (isFollowTrajectory)
        {
            // Skips a zero velocity, where Atan2(0, 0) returns 0 and would snap the arrow to face
            // right; a velocity of (1, 1) gives 45 degrees, and (0, -3) gives -90.
            if (bulletRigidbody.velocity.magnitude != 0)
            {
                float zAngle = Mathf.Atan2(bulletRigidbody.velocity.y, bulletRigidbody.velocity.x) * Mathf.Rad2Deg;
                bulletRigidbody.MoveRotation(zAngle);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isStack)
        {
            return;
        }
        // There is no return after this block, so the same collider is still checked by name and
        // tag below.
        if (other.tag == "Ground")
        {
            if (!isStack)
            {
                isStack = true;
                isFollowTrajectory = false;
                if (trail_is_active)
                {
                    trail.enabled = false;
                }
            }
            GetComponentInChildren<Collider2D>().enabled = false;
            bulletRigidbody.simulated = false;
            // A sorting order of -2 draws the blade behind the sprites it sticks into.
            blade_spr_rnd.sortingOrder = -2;
        }
        // The helmet is matched by object name before the Enemy tag test, and each branch returns,
        // so only one handler runs per contact.
        if (other.name == "Helmet")
        {
            CollideWithHelmet(other);
            return;
        }
        if (other.tag == "Enemy")
        {
            CollideWithEnemy(other);
            return;
        }
    }

    void CollideWithEnemy(Collider2D other)
    {
        RaycastHit2D[] hits;

        // Only colliders crossed by the line from the arrow's origin to its tip point are
        // considered, not the trigger collider passed in.
        hits = Physics2D.LinecastAll(transform.position, point.position);

        for(int i = 0; i < hits.Length; i++)
        {
            if(hits[i].collider == null)
            {
                continue;
            }
            // A helmet hit disables the collider and trail but leaves the rigidbody simulated and
            // unparented, so the arrow is not frozen in place here.
            if(hits[i].collider.name == "Helmet")
            {
                if (!isStack)
                {
                    isStack = true;
                    isFollowTrajectory = false;
                    GetComponentInChildren<Collider2D>().enabled = false;
                    if (trail_is_active)
                    {
                        trail.enabled = false;
                    }
                }
                GameObject go = Instantiate(mini_explosion, hits[i].point, transform.rotation);
                // The explosion is removed after 0.04 seconds, leaving a single brief flash.
                Destroy(go, 0.04f);
                break;
            }
            if(hits[i].collider.tag == "Enemy")
            {
                if (!isStack)
                {
                    isStack = true;
                    isFollowTrajectory = false;
                    GetComponentInChildren<Collider2D>().enabled = false;
                    if (trail_is_active)
                    {
                        trail.enabled = false;
                    }
                }

                // The rigidbody is switched off before parenting so that physics does not pull the
                // arrow away from the part it now follows.
                bulletRigidbody.simulated = false;
                blade_spr_rnd.sortingOrder = -2;
                transform.SetParent(hits[i].collider.transform);
                // Every Enemy-tagged collider hit here must carry an ME_CriticalPoint; the
                // rotation passed in is the arrow's z angle in degrees.
                hits[i].collider.GetComponent<ME_CriticalPoint>().TakeHit(blade, bulletRigidbody.rotation);
                
                GameObject go = Instantiate(mini_explosion, hits[i].point, transform.rotation);
                Destroy(go, 0.04f);
         
                break;
            }
        }
    }

    /// <summary>
    /// Handles only helmet colliders on the line; enemy colliders are skipped, so no damage is
    /// dealt.
    /// </summary>
    void CollideWithHelmet(Collider2D other)
    {
        RaycastHit2D[] hits;

        hits = Physics2D.LinecastAll(transform.position, point.position);

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider == null)
            {
                continue;
            }
            if (hits[i].collider.name == "Helmet")
            {
                if (!isStack)
                {
                    isStack = true;
                    isFollowTrajectory = false;
                    GetComponentInChildren<Collider2D>().enabled = false;
                    if (trail_is_active)
                    {
                        trail.enabled = false;
                    }
                }
                GameObject go = Instantiate(mini_explosion, hits[i].point, transform.rotation);
                Destroy(go, 0.04f);
                break;
            }
        }
    }

    void CollideWithGround()
    {
        RaycastHit2D hit;

        hit = Physics2D.CircleCast(blade.position, 0.12f, Vector2.zero);
        if(hit.collider == null)
        {
            transform.localScale *= 2f;
            return;
        }
        if (hit.collider.tag == "Ground")
        {
            bulletRigidbody.simulated = false;
            blade_spr_rnd.sortingOrder = -2;
        }
        
    }
}
