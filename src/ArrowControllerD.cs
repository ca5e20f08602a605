/*
 * Drives a fired arrow or spear through its flight and its first impact. FixedUpdate turns the
 * sprite to face its velocity until the projectile sticks. Trigger contacts are sorted by tag, and
 * a linecast from the arrow's origin to its point then picks the helmet, shield or body collider
 * that goes to the matching Impact method. The isStack flag is the shared state: once Stack,
 * SpawnExplosion or SetStack sets it, rotation, further triggers and further impacts stop, and
 * OnDestroy no longer counts a miss. A TransferArrowImpact coroutine pushes the struck body later
 * in the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowControllerD : MonoBehaviour {

    /// <summary>
    /// Spears spin less when they glance off and push bodies harder. They deal double damage to
    /// wooden shields and can break through a shield whose hp is at most twice their damage.
    /// </summary>
    public bool isSpear;
    public bool isStack;
    public Transform blade;
    /// <summary>
    /// Tip of the projectile. Every impact linecast runs from this object's position to here, so
    /// only colliders lying along the shaft count.
    /// </summary>
    public Transform point;
    public SpriteRenderer blade_spr_rnd;
    public GameObject explosion;

    /// <summary>
    /// Values the code reacts to: 4 explodes on the first impact and destroys the arrow, 6 ignores
    /// helmets and shields and does not stick in flesh, and 1 plays particle_on_arrow once the
    /// arrow is stuck.
    /// </summary>
    public int damage_type;
    public float damage;

    public bool delete_smoke_after_stack;
    public GameObject smoke;

    public GameObject blood;

    public ParticleSystem particle_on_arrow;

    [Header("trail")]
    public bool trail_is_active;
    public TrailRenderer trail;

    private Rigidbody2D rgb;
    private Transform tr;

    /// <summary>
    /// Cleared whenever the projectile sticks, so FixedUpdate stops turning it.
    /// </summary>
    bool isFollowTrajectory = true;
    



    void Start()
    {
        // Cached here. CollideWithEnemyImmediately fetches the body itself because it can run
        // before Start.
        rgb = GetComponent<Rigidbody2D>();
        tr = GetComponent<Transform>();
    }


    private void FixedUpdate() {
        if (isStack) {
            return;
        }

        if (isFollowTrajectory) {
            // A zero velocity has no direction, so the last heading is kept instead of assigning a
            // zero vector to tr.right.
            if (rgb.velocity.magnitude != 0) {

                tr.right = rgb.velocity;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (isStack) {
            return;
        }

        // Sticking in the ground switches off the child collider so no more triggers fire. It also
        // stops the body simulating so the arrow stays in place, and draws the blade behind other
        // sprites at order -10.
        if (other.CompareTag("Ground")) {
            if (!isStack) {
                isStack = true;
                isFollowTrajectory = false;
                // A player's arrow in the ground is a miss; being stuck, it is not counted again in OnDestroy.
                if (gameObject.CompareTag("Arrow")) {
                    Player_statistics.ArrowHit(false, false, false);
                }
            }

           
            GetComponentInChildren<Collider2D>().enabled = false;
            rgb.simulated = false;
            blade_spr_rnd.sortingOrder = -10;
        }

        if (other.CompareTag("helmet")) {
            CollideWithHelmet(other);
            return;
        }



        if (other.CompareTag("shield")) {
            CollideWithShield(other);
            return;
        }



        // Both player arrows and enemy arrows resolve against enemies; only enemy arrows resolve
        // against the player.
        if (other.CompareTag("Enemy")) {
            if (gameObject.CompareTag("Arrow") || tag == "e_arrow") {
                CollideWithEnemy(other);
                return;
            }
        }

        if (other.CompareTag("Player")) {
            if (gameObject.CompareTag("e_arrow")) {
                CollideWithPlayer(other);
                return;
            }
        }
    }

    void CollideWithPlayer(Collider2D other) {

        // No layer mask is used here, so unrelated colliders may appear in the results. The loop
        // acts on the first helmet or player entry in the array and passes over any other tag.
        RaycastHit2D[] hit = Physics2D.LinecastAll(transform.position, point.position);
        
        // Type 6 skips the helmet check and looks only for the body collider.
        if (damage_type != 6) {
            for (int i = 0; i < hit.Length; i++) {

                if (hit[i].collider.CompareTag("helmet")) {
                    ImpactWithHelmet(hit[i]);
                    break;
                }
                else if (hit[i].collider.CompareTag("Player")) {
                    ImpactWithFlesh(hit[i], true);
                    break;
                }
            }
        }

        else {

            for (int i = 0; i < hit.Length; i++) {

               if (hit[i].collider.CompareTag("Player")) {
                    ImpactWithFlesh(hit[i], true);
                    break;
                }
            }

        }
    }

    void CollideWithEnemy(Collider2D other) {



        RaycastHit2D[] hit = Physics2D.LinecastAll(transform.position, point.position);

        // Whichever helmet, shield or enemy body entry comes first in the array decides the
        // impact. Type 6 looks only for the body.
        if (damage_type != 6) {
            for (int i = 0; i < hit.Length; i++) {

                if (hit[i].collider.CompareTag("helmet")) {
                    ImpactWithHelmet(hit[i]);
                    break;
                }
                else if (hit[i].collider.CompareTag("shield") || hit[i].collider.CompareTag("shield_indestructible")) {
                    ImpactWithShield(hit[i]);
                    break;
                }
                else if (hit[i].collider.CompareTag("Enemy")) {
                    ImpactWithFlesh(hit[i], false);
                    break;
                }
            }
        }

        else {

            for (int i = 0; i < hit.Length; i++) {

                if (hit[i].collider.CompareTag("Enemy")) {
                    ImpactWithFlesh(hit[i], false);
                    break;
                }
            }

        }
    }




    /// <summary>
    /// Resolves a hit on the spot against whatever lies along the shaft, without waiting for a
    /// trigger contact.
    /// </summary>
    public void CollideWithEnemyImmediately() {
        // Start may not have run yet when this is called, so rgb is fetched here before any impact
        // method reads it.
        rgb = GetComponent<Rigidbody2D>();

        // The mask ~(1 << layer) keeps every layer except "arrow", so colliders on that layer are
        // left out of the cast.
        RaycastHit2D[] hit = Physics2D.LinecastAll(transform.position, point.position, ~(1 << LayerMask.NameToLayer("arrow")));
        for (int i = 0; i < hit.Length; i++) {
            if (hit[i].collider.CompareTag("helmet")) {
                ImpactWithHelmet(hit[i]);
                break;
            }
            else if (hit[i].collider.CompareTag("shield") || hit[i].collider.CompareTag("shield_indestructible")) {
                ImpactWithShield(hit[i]);
                break;
            }
            else if (hit[i].collider.CompareTag("Enemy")) {
                ImpactWithFlesh(hit[i], false);
                break;
            }
        }
    }

    /// <summary>
    /// Marks the projectile as stuck. Disabling the first collider found on it or its children ends
    /// further trigger contacts, and the trail is turned off once.
    /// </summary>
    void Stack() {
        isStack = true;
        isFollowTrajectory = false;

        GetComponentInChildren<Collider2D>().enabled = false;

        

        if (trail_is_active) {
            trail_is_active = false;
            trail.enabled = false;
        }
    }

    /// <summary>
    /// Receives the first body collider on the shaft. isPlayer selects which critical-point
    /// component takes the damage.
    /// </summary>
    void ImpactWithFlesh(RaycastHit2D hit, bool isPlayer) {
        // A stuck projectile deals no more damage, so one arrow cannot hit twice.
        if (isStack) {
            return;
        }

        // Type 4 only explodes: SpawnExplosion destroys the arrow, and no direct damage is dealt
        // here.
        if (damage_type == 4) {
            SpawnExplosion(hit.point);
            return;
        }



        // Type 6 skips this block, so it stays unstuck and keeps flying but still deals damage
        // below.
        if (damage_type != 6) {

            Stack();

            rgb.simulated = false;
            blade_spr_rnd.sortingOrder = -10;

            // Parenting to the struck collider makes the stuck arrow move with that body part.
            transform.SetParent(hit.collider.transform);

            // The coroutine runs up to its first yield now and applies the push at the end of the
            // frame, after TakeHit below. The force is the velocity times 30, scaled again inside:
            // a spear at velocity (10, 0) hitting a part named body gets (300, 0) × 3 = (900, 0).
            StartCoroutine(TransferArrowImpact(
            hit.transform.GetComponent<Rigidbody2D>(),
            rgb.velocity * 30f,
            hit.collider.name,
            isPlayer));
            DeleteSmoke();

        }

        // rgb.rotation gives the hit angle in degrees. Damage is applied for every type except 4,
        // type 6 included.
        if (isPlayer)
            hit.collider.GetComponent<PlayerCriticalPointD>().TakeHit(blade, rgb.rotation, damage_type, damage);
        else

            hit.collider.GetComponent<E_criticalPoint>().TakeHit(blade, rgb.rotation, damage_type, damage);
    }

    
    /// <summary>
    /// Picks the first helmet collider on the shaft; entries with no collider are skipped before
    /// their tag is read.
    /// </summary>
    void CollideWithHelmet(Collider2D other) {
        RaycastHit2D[] hit = Physics2D.LinecastAll(transform.position, point.position);

        for (int i = 0; i < hit.Length; i++) {
            if (hit[i].collider == null) {
                continue;
            }

            if (hit[i].collider.CompareTag("helmet")) {
                ImpactWithHelmet(hit[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Helmets deflect rather than hold the projectile. Stack stops further hits, but the body
    /// keeps simulating, so once the velocity is zeroed the random torque makes it tumble and fall.
    /// It is removed after 4 seconds.
    /// </summary>
    void ImpactWithHelmet(RaycastHit2D hit) {

        if (damage_type == 6) {
            return;
        }

        if (isStack) {
            return;
        }

        // A player arrow does nothing to a helmet the player is wearing.
        if (hit.collider.GetComponent<HelmetController>().is_on_player) {
            if (gameObject.CompareTag("Arrow")) {
                return;
            }
            SpawnExplosion(hit.point);
            Stack();

            // TakeHit and the push both read rgb.velocity before the next lines zero it, so this
            // order must be kept.
            hit.collider.GetComponent<HelmetController>().TakeHit(hit.point, rgb.velocity.x);
            StartCoroutine(TransferArrowImpact(hit.transform.GetComponent<Rigidbody2D>(), rgb.velocity * 30f, hit.collider.name));

            rgb.velocity = Vector2.zero;


            // Spears tumble with torque within ±100, other arrows within ±500.
            if (isSpear) {
                rgb.AddTorque(Random.Range(-100f, 100f));
            }
            else {
                rgb.AddTorque(Random.Range(-500f, 500f));
            }
        }

        else {
            SpawnExplosion(hit.point);
            Stack();


            hit.collider.GetComponent<HelmetController>().TakeHit(hit.point, rgb.velocity.x);
            StartCoroutine(TransferArrowImpact(hit.transform.GetComponent<Rigidbody2D>(), rgb.velocity * 30f, hit.collider.name));
            rgb.velocity = Vector2.zero;
            if (isSpear) {
                rgb.AddTorque(Random.Range(-100f, 100f));
            }
            else {
                rgb.AddTorque(Random.Range(-500f, 500f));
            }
        }

        Destroy(gameObject, 4);
    }




    /// <summary>
    /// Acts on the first shield of either kind along the shaft.
    /// </summary>
    void CollideWithShield(Collider2D other) {
        RaycastHit2D[] hit = Physics2D.LinecastAll(transform.position, point.position);

        for (int i = 0; i < hit.Length; i++) {
            if (hit[i].collider.CompareTag("shield") || hit[i].collider.CompareTag("shield_indestructible")) {
                ImpactWithShield(hit[i]);
                break;
            }
        }
    }

   

   

    /// <summary>
    /// Type 4 explodes at the contact point first; SpawnExplosion destroys this arrow.
    /// </summary>
    void ImpactWithShield(RaycastHit2D hit) {

        if (damage_type == 6) {
            return;
        }


        SpawnExplosion(hit.point);


        // Break-through: a spear with damage 10 deals 20, so a shield at 20 hp or less takes the
        // doubled hit. The spear then returns without sticking and flies on. This check runs
        // before the isStack guard.
        if (isSpear && hit.collider.GetComponent<Shield>().hp <= damage*2f) {
            hit.collider.GetComponent<Shield>().TakeHit(damage_type, damage * 2f);
            Effects.instance.SpawnBigWoodChips(hit.point);

            return;
        }

        if (isStack) {
            return;
        }

        Stack();







        // Indestructible shields bounce the arrow: it keeps simulating, loses its velocity and
        // tumbles, with the blade drawn in front at order 8.
        if (hit.collider.CompareTag("shield_indestructible")) {
            rgb.velocity = Vector2.zero;
            rgb.AddTorque(Random.Range(-500f, 500f));
            SoundEffects.instance.PlayMetalImpactSounds();

            blade_spr_rnd.sortingOrder = 8;
            Effects.instance.SpawnSparks(hit.point);

            return;
        }




        if (isSpear) {
            Effects.instance.SpawnBigWoodChips(hit.point);
        }
        else {
            Effects.instance.SpawnSmallWoodChips(hit.point);
        }


        // Wooden shields take double damage from spears.
        if (isSpear) {
            hit.collider.GetComponent<Shield>().TakeHit(damage_type, damage * 2f);
        }
        else {
            hit.collider.GetComponent<Shield>().TakeHit(damage_type, damage);
        }


        // With simulation stopped and the arrow parented to the shield, it stays stuck in it. The
        // shaft is drawn at order 8 and the blade behind at -10.
        rgb.simulated = false;


        GetComponent<SpriteRenderer>().sortingOrder = 8;
        blade_spr_rnd.sortingOrder = -10;

        transform.SetParent(hit.collider.transform);

        DeleteSmoke();
    }

    /// <summary>
    /// Only sets the flag; it makes none of the collider, trail or body changes that Stack makes.
    /// </summary>
    public void SetStack(bool value) {
        this.isStack = value;
    }

    /// <summary>
    /// Only type 4 explodes, and only once: setting isStack blocks a second call and keeps
    /// OnDestroy from counting the arrow as a miss.
    /// </summary>
    void SpawnExplosion(Vector2 pos) {
        if (damage_type == 4 && !isStack) {
            Instantiate(explosion, pos, transform.rotation);
            isStack = true;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Runs after the projectile sticks in flesh or a wooden shield.
    /// </summary>
    void DeleteSmoke() {

        if (delete_smoke_after_stack) {
            smoke.SetActive(false);
        }

        if (damage_type == 1) {
            particle_on_arrow.Play();
        }

    }


    void TransferArrowImpact() {
    }

    /// <summary>
    /// Waiting for the end of the frame lets TakeHit's damage land before the push. Spears hitting
    /// a part named body push three times as hard as on any other part. A frozen enemy gets only
    /// the unscaled force and no blood.
    /// </summary>
    IEnumerator TransferArrowImpact(Rigidbody2D hit_body_rgb, Vector3 arrow_velocity_vector, string hit_name, bool isPlayer) {
        yield return new WaitForEndOfFrame();
        if (isSpear) {

            if (isPlayer) {

                //no player frost

                if (hit_name == "body") {
                    hit_body_rgb.AddForce(arrow_velocity_vector * 3f);
                }
                else {
                    hit_body_rgb.AddForce(arrow_velocity_vector * 1.5f);
                }

                // Moves the spear further in by 2% of its velocity; at velocity (10, 0) it shifts
                // 0.2 units.
                transform.position = transform.position + ((Vector3)rgb.velocity * 0.02f);

                GetComponent<SpriteRenderer>().sortingOrder = -10;
                blood.SetActive(true);

                Effects.instance.SpawnBloodFromSpear(hit_body_rgb.transform, blade, transform.rotation.z);

            }

            else {

                if (hit_body_rgb.GetComponent<E_criticalPoint>().hp.current_state == E_hp.states.frozen) {
                    hit_body_rgb.AddForce(arrow_velocity_vector);
                }
                else {
                    if (hit_name == "body") {
                        hit_body_rgb.AddForce(arrow_velocity_vector * 3f);
                    }
                    else {
                        hit_body_rgb.AddForce(arrow_velocity_vector * 1.5f);
                    }

                    transform.position = transform.position + ((Vector3)rgb.velocity * 0.02f);

                    GetComponent<SpriteRenderer>().sortingOrder = -10;
                    blood.SetActive(true);

                    Effects.instance.SpawnBloodFromSpear(hit_body_rgb.transform, blade, transform.rotation.z);
                }

            }
            
            

            
        }
        else {

            if (!isPlayer) {
                hit_body_rgb.AddForce(arrow_velocity_vector);
                
            }
            else
                hit_body_rgb.AddForce(arrow_velocity_vector);

        }
    }


    /// <summary>
    /// Push used for helmet hits: spears double the force, and other arrows apply it as is.
    /// </summary>
    IEnumerator TransferArrowImpact(Rigidbody2D hit_body_rgb, Vector3 arrow_velocity_vector, string hit_name) {
        yield return new WaitForEndOfFrame();
        if (isSpear) {
            hit_body_rgb.AddForce(arrow_velocity_vector*2f);
        }
        else {
            hit_body_rgb.AddForce(arrow_velocity_vector);
        }
    }





    /// <summary>
    /// A player arrow destroyed without having stuck counts as a miss.
    /// </summary>
    private void OnDestroy() {
        if (gameObject.CompareTag("Arrow") && !isStack) {
            Player_statistics.ArrowHit(false, false, false);
        }
    }




}
