/*
 * Controls a fired arrow. Once Start_rot launches it, the arrow leaves its holder, draws a trail,
 * turns to face its velocity every physics step, and removes itself after 2.5 s unless it has
 * stuck. Its first trigger contact with a collider named after one of the eight listed body parts
 * puts the rigidbody to sleep and marks the arrow as stuck. That stops later hits and cancels the
 * timed removal. Any arrow is destroyed while Status_Scene reports status_delete_strels.
 */
using Assets.All_Scripts;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Strela_Controller : MonoBehaviour
{

    bool isFollowTrajectory;

    GameObject hit_obj;

    Rigidbody2D rig;

    private static Dictionary<string, int> wr;
    bool stat_live = true;
    bool one_hit = true;
    Tween delayed_destroy;

    void Start()
    {
        // rig is set only here, so OnTriggerEnter2D depends on Start having run before the first
        // contact.
        rig = GetComponent<Rigidbody2D>();
    }
    void Update()
    {
        if (Status_Scene.Inst.status_delete_strels)
        {
            Destroy(gameObject);
        }
    }
    public void Start_rot()
    {
        // The guard allows only one launch, so a second call does not restart the 2.5 s timer.
        if (!isFollowTrajectory)
        {
            gameObject.GetComponent<TrailRenderer>().enabled = true;
            gameObject.transform.parent = null;
            isFollowTrajectory = true;
            // The callback checks stat_live, so an arrow that has hit a body part stays in place.
            delayed_destroy = DOVirtual.DelayedCall(2.5f, () => Destroy_This_obj());
        }
    }
    void Destroy_This_obj()
    {
        if (stat_live)
        {
            Destroy(gameObject);
        }
    }
    void OnDestroy()
    {
        delayed_destroy.Kill();
    }
    private void FixedUpdate()
    {
        if (isFollowTrajectory)
        {
            // A zero velocity has no direction, so the last rotation is kept. For example, a
            // velocity of (3, 3) gives an angle of 45 degrees.
            if (gameObject.GetComponent<Rigidbody2D>().velocity.magnitude != 0)
            {
                float angle = Mathf.Atan2(gameObject.GetComponent<Rigidbody2D>().velocity.y, gameObject.GetComponent<Rigidbody2D>().velocity.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

            }
        }

    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // one_hit limits the arrow to its first matching contact; colliders with names not listed
        // leave it flying.
        if (isFollowTrajectory && one_hit)
        {

            switch (other.name)
            {
                case "golovaE":
                    // Sleep stops the body where it touched, and with stat_live false the delayed
                    // removal skips it.
                    rig.Sleep();
                    stat_live = false;
                    one_hit = false;
                    hit_obj = other.gameObject;
                    break;

                case "bodyE":
                    rig.Sleep();
                    stat_live = false;
                    one_hit = false;
                    hit_obj = other.gameObject;
                    break;




                case "noga_LE":
                    rig.Sleep();
                    stat_live = false;
                    one_hit = false;
                    hit_obj = other.gameObject;
                    break;



                case "noga_RE":
                    rig.Sleep();
                    stat_live = false;
                    one_hit = false;
                    hit_obj = other.gameObject;
                    break;


                case "golova":

                    rig.Sleep();
                    stat_live = false;
                    one_hit = false;
                    hit_obj = other.gameObject;
                    break;



                case "body":

                    rig.Sleep();
                    stat_live = false;
                    one_hit = false;
                    hit_obj = other.gameObject;
                    break;



                case "noga_L":
                    rig.Sleep();
                    stat_live = false;
                    one_hit = false;
                    hit_obj = other.gameObject;
                    break;


                case "noga_R":
                    rig.Sleep();
                    stat_live = false;
                    one_hit = false;
                    hit_obj = other.gameObject;
                    break;




            }
        }
    }

}
