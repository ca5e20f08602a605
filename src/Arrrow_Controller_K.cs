/*
 * A 2D projectile that, while in flight, turns its rigidbody to face its velocity each physics
 * step, and on a trigger contact works out what it struck. Ground contact sticks it where it is.
 * Contacts that are a helmet, shield, Enemy or Player run a linecast from the arrow's own position
 * to the point transform, and the first suitable collider on that segment takes the hit. The
 * isStack flag is the shared state: once it is set, FixedUpdate, OnTriggerEnter2D and the collide
 * routines do nothing more, and OnDestroy counts a miss only while it is still clear. Damage type
 * 4 turns a hit into an explosion that removes the arrow at once.
 */
using UnityEngine;

public class Arrrow_Controller_K : MonoBehaviour
{
    /// <summary>
    /// Set once the arrow has lodged, struck something or exploded. Every handler returns early on
    /// it, and OnDestroy uses it to skip the miss count. SetStack lets other code set or clear it.
    /// </summary>
    private bool isStack=false;
    /// <summary>
    /// While true, FixedUpdate rotates the body to face its velocity. Every impact clears it, so a
    /// stuck arrow stops turning.
    /// </summary>
    public bool isFollowTrajectory;
    public Rigidbody2D bulletRigidbody;
    /// <summary>
    /// The point transform is the far end of each linecast. The blade transform is passed to a
    /// struck body's TakeHit.
    /// </summary>
    public Transform blade, point;
    public SpriteRenderer blade_spr_rnd;
    public GameObject mini_explosion, explosion;
    /// <summary>
    /// Value 4 makes a hit explode through SpawnExplosion. On lodging in a shield or enemy, 1 and 3
    /// hide the smoke, and 1 also plays particle_on_arrow.
    /// </summary>
    public int damage_type;
    public GameObject smoke;
    public ParticleSystem particle_on_arrow;

    /// <summary>
    /// Owner label written by PlayerNumber and read back by PlayerName. Bonus pickups compare it
    /// with "One" and "Two".
    /// </summary>
    public string playerNumber;

    void Start()
    {	
        

    }
    public void PlayerNumber(string num)
    {
        playerNumber = num;
    }
    public string PlayerName()
    {
        return playerNumber;
    }

    void FixedUpdate()
    {
        if(isStack) {return;}
        if (isFollowTrajectory)
        {
            // Skipped at zero speed, where Atan2(0,0) would snap the arrow to 0°. For example,
            // velocity (3,3) gives Atan2 = 45°, so the body is rotated to 45.
            if (bulletRigidbody.velocity.magnitude != 0)
            {
                float angle = Mathf.Atan2(bulletRigidbody.velocity.y, bulletRigidbody.velocity.x) * Mathf.Rad2Deg;
                bulletRigidbody.MoveRotation(angle);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {   

       if(isStack) { return; }
       
       //Если мы попали в землю
        if (other.tag == "Ground")
        {	
            if (!isStack)
            {
                isStack = true;
                isFollowTrajectory = false;
                // An arrow in the ground is a miss (being stuck, it is not counted again when
                // destroyed); arrows in the ground are removed after 5 seconds.
                if (this.tag == "Arrow") { Player_statistics.ArrowHit(false, false, false); }
                Destroy(this.gameObject, 5);
            }
            // Disabling the child collider and the physics simulation freezes the arrow where it
            // landed. Sorting order -10 draws the blade behind other sprites, so it looks buried.
            GetComponentInChildren<Collider2D>().enabled = false;
            bulletRigidbody.simulated = false;

            blade_spr_rnd.sortingOrder = -10;
        }
        //Если мы попали в шлем игрока 
        if (other.name=="Helmet" || other.tag == "helmet")
        {   
           // The entering collider only chooses which routine runs. That routine then scans the
           // linecast and may act on a different collider lying on the segment.
           CollideWithHelmet(other);
           return;
        }
        //Если мы попали в Щит игрока
        if (other.tag == "shield")
        {   
           CollideWithShield(other);
           return;
        }
        //Если мы попали во врага
        if (other.tag == "Enemy")
        { 
           CollideWithEnemy(other);
           return;
        }

        if (other.tag == "Player")
        { 
           CollideWithPlayer(other);
           return;
        }
    }

    

    void CollideWithPlayer(Collider2D other)
    {
        // LinecastAll spans the arrow from its origin to point, and null colliders are skipped.
        // The loop breaks after the first collider that produces a hit. If nothing on the segment
        // matches, the arrow keeps flying and the next trigger contact tries again.
        RaycastHit2D[] hits = Physics2D.LinecastAll(transform.position, point.position);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider == null) { continue; }
            if (hits[i].collider.tag == "helmet")
            {   
                
                // SpawnExplosion runs before the isStack check. For damage type 4 it sets isStack
                // and destroys the arrow, so the block below is skipped and no TakeHit reaches the
                // target.
                SpawnExplosion(hits[i].point);
                if (!isStack)
                {
                    isStack = true;
                    isFollowTrajectory = false;
                    // On a helmet the rigidbody keeps simulating and the arrow is not parented, so
                    // it drops away and is destroyed after 4 seconds.
                    GetComponentInChildren<Collider2D>().enabled = false;

                    hits[i].collider.GetComponent<HelmetController>().TakeHit();

                    // The mini explosion is destroyed after 0.04 seconds, so it shows for only a
                    // couple of frames.
                    GameObject effect = Instantiate(mini_explosion, hits[i].point, this.transform.rotation);
                    Destroy(effect, 0.04f);
                    Destroy(gameObject, 4);
                    break;
                }
            }
            else if (hits[i].collider.tag == "Player")
            {   
                
                SpawnExplosion(hits[i].point);
                if (!isStack)
                {
                    isStack = true;
                    isFollowTrajectory = false;
                    GetComponentInChildren<Collider2D>().enabled = false;
                    bulletRigidbody.simulated = false;

                    blade_spr_rnd.sortingOrder = -10;
                    // Parenting the frozen arrow to the struck collider makes it move with that
                    // body. No destroy timer is set on this path.
                    this.transform.SetParent(hits[i].collider.transform);

                    // The target's TakeHit receives the blade transform, the body's rotation in
                    // degrees and damage_type.
                    hits[i].collider.GetComponent<E_criticalPoint_K>().TakeHit(blade, bulletRigidbody.rotation,damage_type);

                    GameObject effect = Instantiate(mini_explosion, hits[i].point, this.transform.rotation);
                    Destroy(effect, 0.04f);
                    break;
                }
            }
        }
    }
    void CollideWithEnemy(Collider2D other)
    {
        RaycastHit2D[] hits = Physics2D.LinecastAll(transform.position, point.position);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider == null) { continue; }
            // This routine matches the helmet by name, while CollideWithPlayer matches it by tag.
            if (hits[i].collider.name == "Helmet")
            {
                SpawnExplosion(hits[i].point);
                if (!isStack)
                {
                    isStack = true;
                    isFollowTrajectory = false;
                    GetComponentInChildren<Collider2D>().enabled = false;

                    hits[i].collider.GetComponent<HelmetController>().TakeHit();

                    GameObject effect = Instantiate(mini_explosion, hits[i].point, this.transform.rotation);
                    Destroy(effect, 0.04f);
                    Destroy(gameObject, 4);
                    break;
                }
            }
            else if (hits[i].collider.tag == "shield")
            {
                
                
                SpawnExplosion(hits[i].point);
                if (!isStack)
                {
                    isStack = true;
                    isFollowTrajectory = false;
                    GetComponentInChildren<Collider2D>().enabled = false;
                    bulletRigidbody.simulated = false;
                    // The arrow's own sprite is raised to order 8 while the blade drops to -10, so
                    // the shaft shows in front and the blade behind.
                    GetComponent<SpriteRenderer>().sortingOrder = 8;


                    blade_spr_rnd.sortingOrder = -10;
                    this.transform.SetParent(hits[i].collider.transform);


                    DeleteSmoke();
                    break;
                }
            }
            else if (hits[i].collider.tag == "Enemy")
            {   
                
                
                SpawnExplosion(hits[i].point);
                if (!isStack)
                {
                    isStack = true;
                    isFollowTrajectory = false;
                    GetComponentInChildren<Collider2D>().enabled = false;
                    bulletRigidbody.simulated = false;

                    blade_spr_rnd.sortingOrder = -10;
                    this.transform.SetParent(hits[i].collider.transform);

                    GameObject effect = Instantiate(mini_explosion, hits[i].point, this.transform.rotation);

                    // Damage is dealt after the arrow is parented and frozen. DeleteSmoke then
                    // hides the trail.
                    hits[i].collider.GetComponent<E_criticalPoint_K>().TakeHit(blade, bulletRigidbody.rotation, damage_type);

                    Destroy(effect, 0.04f);
                    DeleteSmoke();
                    break;
                }
            }
        }
    }

   void CollideWithHelmet(Collider2D other)
   {
       RaycastHit2D[] hits = Physics2D.LinecastAll(transform.position, point.position);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider == null) { continue; }
                if (hits[i].collider.name == "Helmet")
                {   
                    
                    SpawnExplosion(hits[i].point);
                    if (!isStack)
                    {
                        isStack = true;
                        isFollowTrajectory = false;
                        GetComponentInChildren<Collider2D>().enabled = false;

                        hits[i].collider.GetComponent<HelmetController>().TakeHit();

                        GameObject effect = Instantiate(mini_explosion, hits[i].point, this.transform.rotation);
                        Destroy(effect, 0.04f);
                        Destroy(gameObject, 4);
                        break;
                    }
                }
                
            }
   }

   void CollideWithShield(Collider2D other)
   {
       // Any shield on the segment catches the arrow: it freezes, parents to the shield and deals
       // no damage.
       RaycastHit2D[] hits = Physics2D.LinecastAll(transform.position, point.position);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider == null) { continue; }
                if (hits[i].collider.tag == "shield")
                {
                    
                    
                    SpawnExplosion(hits[i].point);
                    if (!isStack)
                    {
                        isStack = true;
                        isFollowTrajectory = false;
                        GetComponentInChildren<Collider2D>().enabled = false;
                        bulletRigidbody.simulated = false;
                        GetComponent<SpriteRenderer>().sortingOrder = 8;


                        blade_spr_rnd.sortingOrder = -10;
                        this.transform.SetParent(hits[i].collider.transform);
                        DeleteSmoke();
                        break;
                    }
                }
            }
   }

   

    public void SetStack(bool value)
    {
        isStack = value;
    }

    void SpawnExplosion(Vector2 pos)
    {
        // Only damage type 4 explodes, and only once. Setting isStack before Destroy also stops
        // OnDestroy from counting a miss. Destroy takes effect at the end of the frame, so the
        // calling loop keeps running, but every later step sees isStack as set.
        if(damage_type != 4 || isStack) {return;}

        Instantiate(explosion, pos, transform.rotation);
        
        isStack = true;
        Destroy(this.gameObject);

      
    }

    void DeleteSmoke()
    {
        // Types 1 and 3 hide the smoke object, and only type 1 plays the arrow particles.
        if (damage_type == 1 || damage_type == 3)
        {
            smoke.SetActive(false);
        }
        if (damage_type == 1)
        {
            particle_on_arrow.Play();
        }
    }

    void OnDestroy()
    {
        // An "Arrow"-tagged arrow destroyed while still free counts as a miss, for example when a
        // bonus pickup destroys it in flight. Stuck and exploded arrows are skipped here.
        if (this.tag == "Arrow" && !isStack)
        {
            Player_statistics.ArrowHit(false, false, false);
        }
    }

}
