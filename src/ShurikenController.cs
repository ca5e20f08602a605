/*
 * Resolves what a thrown projectile does when its trigger touches ground, helmets, shields, other
 * projectiles, enemies or the player. Body, helmet and shield contacts are refined with a
 * zero-distance CircleCastAll, which returns the exact collider and contact point. The Impact
 * methods then stick the projectile, deal damage to a critical point or shield, explode it
 * (damage_type 4) or bounce it away. A coroutine pushes the hit body one frame-end later. isStack
 * is the shared "spent" flag: once set, most paths return early. For objects tagged "Arrow",
 * OnDestroy and ground contact report a miss to Player_statistics.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShurikenController : MonoBehaviour {

    /// <summary>
    /// Heavy variant. It keeps its own speed against parented projectiles, breaks shields whose hp
    /// is at most twice its damage, and pushes bodies harder.
    /// </summary>
    public bool is_heavy_shuriken = false;
    public bool isStack;
    public SpriteRenderer spr_rnd;
    public GameObject explosion;
    /// <summary>
    /// The code also checks damage_type 6. That type is ignored by helmets and shields, and on
    /// flesh it deals damage without sticking.
    /// </summary>
    public int damage_type; //0 - defence; 1 - fire damage; 2 - penetrating; 3 - bone-breaking; 4 - explosion;
    public float damage;
    /// <summary>
    /// When true, smoke must be assigned, since DeleteSmoke deactivates it on sticking.
    /// </summary>
    public bool delete_smoke_after_stack = false;
    public GameObject smoke;
    public GameObject blood;
    public ParticleSystem particle_on_arrow;
    Rigidbody2D hit_object_rgb;
    Rigidbody2D rgb;
    /// <summary>
    /// Set by the first projectile-to-projectile contact. After that, unparented projectiles no
    /// longer reverse this one.
    /// </summary>
    bool is_ricocheted = false;


    // Use this for initialization
    void Start () {
        rgb = GetComponent<Rigidbody2D>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A stuck projectile ignores every later trigger.
        if (isStack)
        {
            return;
        }
        if (other.CompareTag("Ground"))
        {
            if (!isStack)
            {
                isStack = true;
                // A player's shuriken in the ground is a miss; being stuck, it is not counted again in OnDestroy.
                if (gameObject.CompareTag("Arrow"))
                {
                    Player_statistics.ArrowHit(false, false, false);
                }
            }
            GetComponent<PolygonCollider2D>().enabled = false;
            rgb.simulated = false;
            // Sorting order -10 draws the stuck projectile behind other sprites.
            spr_rnd.sortingOrder = -10;
        }

        if (other.CompareTag("helmet"))
        {
            CollideWithHelmet(other);
        }

        if (other.CompareTag("Arrow") || other.CompareTag("e_arrow"))
        {
            ImpactWithArrow(other);
        }

        if (other.CompareTag("shield"))
        {
            CollideWithShield(other);
        }

        if (other.CompareTag("Enemy"))
        {
            // Enemies react to both projectile tags, but the player reacts only to "e_arrow", so
            // "Arrow" projectiles never damage the player.
            if (tag == "Arrow" || tag == "e_arrow")
            {
                CollideWithEnemy(other);
            }
        }

        if (other.CompareTag("Player"))
        {
            if (tag == "e_arrow")
            {
                CollideWithPlayer(other);
            }
        }
    }

    void CollideWithPlayer(Collider2D other)
    { 
        // A cast distance of 0 makes this an overlap test of radius 0.6875 around the projectile.
        // The first helmet or Player collider in array order wins.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 0.6875f, rgb.velocity.normalized, 0);
        for (int j = 0; j < hits.Length; j++)
        {
            if (hits[j].collider.CompareTag("helmet"))
            {
                ImpactWithHelmet(hits[j]);
                break;
            }
            else if (hits[j].collider.CompareTag("Player"))
            {
                ImpactWithFlesh(hits[j], true);
                break;
            }
        }
    }

    void CollideWithEnemy(Collider2D other)
    {
        // This is the first pass, which prefers a helmet, shield or a collider named "head". For
        // example, if body and head both overlap, the head is hit even when the body comes first
        // in the array.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 0.6875f, rgb.velocity.normalized, 0);
        for (int j = 0; j < hits.Length; j++)
        {
            if (hits[j].collider.CompareTag("helmet"))
            {
                ImpactWithHelmet(hits[j]);
                return;
            }
            else if (hits[j].collider.CompareTag("shield") || hits[j].collider.CompareTag("shield_indestructible"))
            {
                ImpactWithShield(hits[j]);
                return;
            }
            else if (hits[j].collider.CompareTag("Enemy") && hits[j].collider.name == "head")
            {
                ImpactWithFlesh(hits[j], false);
                return;
            }
        }
        // This second pass runs only if the first found nothing; it accepts any Enemy collider.
        for (int j = 0; j < hits.Length; j++)
        {
            if (hits[j].collider.CompareTag("Enemy"))
            {
                ImpactWithFlesh(hits[j], false);
                return;
            }
        }
    }

    public void CollideWithEnemyImmediately()
    {
        // Fetched here as well, so this public entry does not depend on Start having set rgb.
        rgb = GetComponent<Rigidbody2D>();

        // Clears the "arrow" layer bit so the cast ignores other projectiles.
        int layerMask = ~(1 << LayerMask.NameToLayer("arrow"));

        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 0.6875f, rgb.velocity.normalized, 0, layerMask);
        for (int j = 0; j < hits.Length; j++)
        {
            if (hits[j].collider.CompareTag("helmet"))
            {
                ImpactWithHelmet(hits[j]);
                return;
            }
            else if (hits[j].collider.CompareTag("shield") || hits[j].collider.CompareTag("shield_indestructible"))
            {
                ImpactWithShield(hits[j]);
                return;
            }
            else if (hits[j].collider.CompareTag("Enemy") && hits[j].collider.name == "head")
            {
                ImpactWithFlesh(hits[j], false);
                return;
            }
        }
        for (int j = 0; j < hits.Length; j++)
        {
            if (hits[j].collider.CompareTag("Enemy"))
            {
                ImpactWithFlesh(hits[j], false);
                return;
            }
        }
    }

    void Stack()
    {
        isStack = true;
        GetComponent<PolygonCollider2D>().enabled = false;
    }

    void ImpactWithFlesh(RaycastHit2D hit, bool isPlayer)
    {
        // Guards against several hits in one frame dealing repeated damage.
        if (isStack) return;
        if (damage_type == 4)
        {
            // An explosive projectile is destroyed here without calling TakeHit on the critical
            // point.
            SpawnExplosion(hit.point);
            return;
        }
        // Damage type 6 skips sticking and the push, but still deals damage below.
        if (damage_type != 6)
        {
            Stack();        
            rgb.simulated = false;
            spr_rnd.sortingOrder = -10;
            transform.SetParent(hit.collider.transform);
            
            // The force is the projectile velocity scaled by 30. It is applied in the coroutine at
            // the end of the frame.
            StartCoroutine(TransferArrowImpact(hit.transform.GetComponent<Rigidbody2D>(), rgb.velocity * 30, hit.collider.name, isPlayer));
            DeleteSmoke();
        }


        if (isPlayer)
        {
            // Damage goes to PlayerCriticalPointD or E_criticalPoint, along with the projectile's
            // transform, rotation, type and amount.
            hit.collider.GetComponent<PlayerCriticalPointD>().TakeHit(transform, rgb.rotation, damage_type, damage);
        }
        else
        {
            hit.collider.GetComponent<E_criticalPoint>().TakeHit(transform, rgb.rotation, damage_type, damage);
        }
    }

    void CollideWithHelmet(Collider2D other)
    {
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 0.6875f, rgb.velocity.normalized, 0);
        for (int j = 0; j < hits.Length; j++)
        {
            // Skips empty entries before CompareTag is called on them.
            if (hits[j].collider == null)
            {
                continue;
            }
            if (hits[j].collider.CompareTag("helmet"))
            {
                ImpactWithHelmet(hits[j]);
                break;
            }
        }
    }

    void ImpactWithArrow(Collider2D other)
    {
        if (isStack)
        {
            return;
        }
        // A free-flying projectile bounces both ways, only on this object's first ricochet. This
        // one is reversed at 20%, for example (10,0) becomes (-2,0), and the other keeps its full
        // speed.
        if (other.transform.parent == null && !is_ricocheted)
        {
            
            hit_object_rgb = other.transform.GetComponent<Rigidbody2D>();
            rgb.velocity = -rgb.velocity * 0.2f;
            hit_object_rgb.velocity = -hit_object_rgb.velocity;
        }
        else if (other.transform.parent != null)
        {
            
            // A parented collider is part of a larger projectile, so its root body is pushed back
            // at 20%.
            hit_object_rgb = other.transform.parent.GetComponent<Rigidbody2D>();
            if (!is_heavy_shuriken)
            {
                rgb.velocity = -rgb.velocity * 0.2f;
            }
            hit_object_rgb.velocity = -hit_object_rgb.velocity * 0.2f;
        }
        is_ricocheted = true;

        SoundEffects.instance.PlayMetalImpactSounds();
        Effects.instance.SpawnSparks(transform.position);
    }

    void ImpactWithHelmet(RaycastHit2D hit)
    {
        if (damage_type == 6)
        {
            return;
        }
        if (isStack)
        {
            return;
        }
        // On the player's helmet, "Arrow" projectiles pass through; only others deflect.
        if (hit.collider.GetComponent<HelmetController>().is_on_player)
        {
            //player helmet            
            if (tag == "Arrow")
            {
                return;
            }            
            
            SpawnExplosion(hit.point);
            Stack();
            hit.collider.GetComponent<HelmetController>().TakeHit(hit.point, rgb.velocity.x);
            StartCoroutine(TransferArrowImpact(hit.transform.GetComponent<Rigidbody2D>(), rgb.velocity * 30, hit.collider.name));
            rgb.velocity = Vector2.zero;
            // Zero velocity plus a random spin makes the projectile tumble off. It is destroyed
            // after 4 seconds.
            if (is_heavy_shuriken)
            {
                rgb.AddTorque(Random.Range(-200f, 100f));
            }
            else
            {
                rgb.AddTorque(Random.Range(-500f, 500f));
            }
        }
        else
        {
            //enemies helmet
            SpawnExplosion(hit.point);
            Stack();
            hit.collider.GetComponent<HelmetController>().TakeHit(hit.point, rgb.velocity.x);
            StartCoroutine(TransferArrowImpact(hit.transform.GetComponent<Rigidbody2D>(), rgb.velocity * 30, hit.collider.name));
            rgb.velocity = Vector2.zero;
            if (is_heavy_shuriken)
            {
                // Both bounds are equal, so enemy helmets always apply torque 100 for heavy
                // projectiles and 500 for others.
                rgb.AddTorque(Random.Range(100f, 100f));
            }
            else
            {
                rgb.AddTorque(Random.Range(500f, 500f));
            }
        }

        Effects.instance.SpawnSparks(hit.point);

        Destroy(gameObject, 4);        
    }

    void CollideWithShield(Collider2D other)
    {
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 0.6875f, rgb.velocity.normalized, 0);
        for (int j = 0; j < hits.Length; j++)
        {
            if (hits[j].collider.CompareTag("shield") || hits[j].collider.CompareTag("shield_indestructible"))
            {
                ImpactWithShield(hits[j]);
                break;
            }
        }
    }

    void ImpactWithShield(RaycastHit2D hit)
    {
        if (damage_type == 6)
        {
            return;
        }
        SpawnExplosion(hit.point);

        // Heavy projectiles break weak shields outright and keep flying without sticking. For
        // example, with damage 10, a shield with hp 20 takes 20 damage. This check runs before the
        // isStack test.
        if (is_heavy_shuriken && hit.collider.GetComponent<Shield>().hp <= damage * 2)
        {
            hit.collider.GetComponent<Shield>().TakeHit(damage_type, damage * 2);
            Effects.instance.SpawnBigWoodChips(hit.point);
            return;
        }
        else if (isStack)
        {
            return;
        }

        Stack();

        // Indestructible shields take no damage; the projectile spins off with sparks.
        if (hit.collider.CompareTag("shield_indestructible"))
        {
            rgb.velocity = Vector2.zero;
            rgb.AddTorque(Random.Range(-500f, 500f));
            SoundEffects.instance.PlayMetalImpactSounds();
            spr_rnd.sortingOrder = 8;
            Effects.instance.SpawnSparks(hit.point);
            return;
        }
        else
        {
            if (is_heavy_shuriken)
            {
                Effects.instance.SpawnBigWoodChips(hit.point);
            }
            else
            {
                Effects.instance.SpawnSmallWoodChips(hit.point);
            }
        }

        hit.collider.GetComponent<Shield>().TakeHit(damage_type, damage);
        rgb.simulated = false;
        // Sorting order 8 draws the projectile in front of the shield it is parented to.
        spr_rnd.sortingOrder = 8;
        transform.SetParent(hit.collider.transform);
        DeleteSmoke();
    }

    public void SetStack(bool value)
    {
        isStack = value;
    }

    void SpawnExplosion(Vector2 pos)
    {
        if (damage_type != 4 || isStack)
        {
            return;
        }
        // Destroy is deferred, so the calling method keeps running. isStack stops further impacts
        // and the miss count in OnDestroy.
        Instantiate(explosion, pos, transform.rotation);
        isStack = true;
        Destroy(gameObject);
    }

    void DeleteSmoke()
    {
        if (delete_smoke_after_stack)
        {
            smoke.SetActive(false);
        }
        // Fire damage starts its particle effect when the projectile sticks.
        if (damage_type == 1)
        {
            particle_on_arrow.Play();
        }
    }

    /// <summary>
    /// Heavy projectiles on an unfrozen enemy push a "body" part at 3× and other parts at 1.5×. For
    /// example, velocity (8,0) gives a force of (240,0), or (720,0) on a body. Frozen enemies get
    /// 1×.
    /// </summary>
    IEnumerator TransferArrowImpact(Rigidbody2D hit_body_rgb, Vector3 arrow_velocity_vector, string hit_name, bool isPlayer)
    {
        yield return new WaitForEndOfFrame();
        if (is_heavy_shuriken)
        {
            if (!isPlayer)
            {                
                if (hit_body_rgb.GetComponent<E_criticalPoint>().hp.current_state == E_hp.states.frozen)
                {
                    hit_body_rgb.AddForce(arrow_velocity_vector);
                }
                else
                {
                    if (hit_name == "body")
                    {
                        hit_body_rgb.AddForce(arrow_velocity_vector * 3f);
                    }
                    else
                    {
                        hit_body_rgb.AddForce(arrow_velocity_vector * 1.5f);
                    }
                    spr_rnd.sortingOrder = -10;
                    Effects.instance.SpawnBloodFromSpear(hit_body_rgb.transform, transform, transform.rotation.z);
                }
            }
            else
            {
                if (hit_name == "body")
                {
                    hit_body_rgb.AddForce(arrow_velocity_vector * 3f);
                }
                else
                {
                    hit_body_rgb.AddForce(arrow_velocity_vector * 1.5f);
                }
                // Nudges the projectile forward by 2% of its velocity.
                transform.position = transform.position + (Vector3)rgb.velocity * 0.02f;
                GetComponent<SpriteRenderer>().sortingOrder = -10;
                Effects.instance.SpawnBloodFromSpear(hit_body_rgb.transform, transform, transform.rotation.z);
            }
        }
        else
        {
            hit_body_rgb.AddForce(arrow_velocity_vector);
        }
    }

    /// <summary>
    /// This helmet overload doubles the push for heavy projectiles.
    /// </summary>
    IEnumerator TransferArrowImpact(Rigidbody2D hit_body_rgb, Vector3 arrow_velocity_vector, string hit_name)
    {
        yield return new WaitForEndOfFrame();
        if (is_heavy_shuriken)
        {                       
            hit_body_rgb.AddForce(arrow_velocity_vector * 2f);
        }
        else
        {
            hit_body_rgb.AddForce(arrow_velocity_vector);
        }
    }

    private void OnDestroy()
    {
        if (gameObject.CompareTag("Arrow"))
        {
            // An "Arrow" projectile destroyed without ever sticking counts as a miss.
            if (!isStack)
            {
                Player_statistics.ArrowHit(false, false, false);
            }
        }
        
    }

}
