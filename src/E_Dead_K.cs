/*
 * Handles a body's death. On spawn it locks limb rotation and resets the owning player's weapon
 * and arrow count. Dead turns the body into a loose ragdoll, scores for the opponent, kills
 * aiming, drops the helmet and asks the spawner to respawn the same player. FireDead, FrozenDead
 * and PoisonDead, called from E_HP_K, run Dead and then add their own visual.
 */
using UnityEngine;
using DG.Tweening;

public class E_Dead_K : MonoBehaviour {

    private Rigidbody2D[] rgd_bodies;
    public Rigidbody2D body_rgd;
    private Player_Aiming_K enemy_aiming;
	private Player_Two_Aiming_K enemy_two_aiming;
	public HelmetController helmet;

    private E_HP_K hp;

	// Use this for initialization
	void Start () {

        hp = transform.GetComponent<E_HP_K>();

        if (hp.enemy_type == E_HP_K.types_of_enemies.archer && transform.GetComponent<Player_Aiming_K>() )
        {
            enemy_aiming = transform.GetComponent<Player_Aiming_K>();
        }else if (hp.enemy_type == E_HP_K.types_of_enemies.archer && transform.GetComponent<Player_Two_Aiming_K>())
        {
            enemy_two_aiming = transform.GetComponent<Player_Two_Aiming_K>();
        }

        // The array is collected once here; Dead and FrozenDead loop over this same array, so
        // Start must have run before any death.
        rgd_bodies = body_rgd.GetComponentsInChildren<Rigidbody2D>();

        // ----> Here we freeze the body rotation so we dont have ragdoll physics on the body.
        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].freezeRotation = true;
        }
        if (transform.GetComponent<Player_Aiming_K>())
		{
			Current_Weapon_Player_One_K.instance.ChangeCurrentWeapon (0);
			transform.GetComponent<Player_Aiming_K>().countArrow = 0;
		}
		else if (transform.GetComponent<Player_Two_Aiming_K>())
		{
			Current_Weapon_Player_Two_K.instance.ChangeCurrentWeapon (0);
			transform.GetComponent<Player_Two_Aiming_K>().countArrow = 0;
		}

	}


    public void Dead()
    {
        
        // Setting isDead stops E_HP_K's Update and makes later hits skip damage.
        hp.isDead = true;

        // Lets enable the physics on the Enemy body
        body_rgd.isKinematic = false;

        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].freezeRotation = false;
        }

		// The point goes to the opposite player: a Player_Aiming_K body scores for "two", and a
		// Player_Two_Aiming_K body scores for "one".
		if(transform.GetComponent<Player_Aiming_K>())
			Score_Controller_K.instance.AddPoint("two");
			
		else
		if(transform.GetComponent<Player_Two_Aiming_K>())
			Score_Controller_K.instance.AddPoint("one");

		// The +1 effect appears 6 units above this object's origin.
		Vector2 pos = new Vector2(transform.position.x, transform.position.y + 6);

        Effects.instance.SpawnPlusOne(pos);

        SoundEffects.instance.PlayDeadSounds();

		if (hp.enemy_type == E_HP_K.types_of_enemies.archer && transform.GetComponent<Player_Aiming_K>()) {
			enemy_aiming.KillPlayer ();
		} else if (hp.enemy_type == E_HP_K.types_of_enemies.archer && transform.GetComponent<Player_Two_Aiming_K>()) {
			enemy_two_aiming.KillPlayer ();
		}
		KillHelmet();


		if(transform.GetComponent<Player_Aiming_K>())
			Player_Spawner_K.Instance.SpawnPlayer("one");
		else
		if(transform.GetComponent<Player_Two_Aiming_K>())
			Player_Spawner_K.Instance.SpawnPlayer("two");


        }

	public void DeadFromExplosion()
    {
        Dead();
    }

    public void FireDead()
    {
        Dead();
        // Burning Texture
        Effects.instance.BurnDeadEffect(hp.body_trs);
    }

    public void FrozenDead()
    {
        Dead();

        // Disabling every hinge joint and reparenting each limb rigidbody directly under this
        // object splits the frozen body into separate pieces.
        HingeJoint2D[] hj = body_rgd.GetComponentsInChildren<HingeJoint2D>();



        for (int i = 0; i < hj.Length; i++)
        {
            hj[i].enabled = false;
            hj[i].gameObject.layer = 12; // No colision
        }

        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].transform.SetParent(transform);
        }

    }

    public void PoisonDead()
    {
        Dead();
        Effects.instance.PoisonDeadEffect(hp.body_trs);
    }

    public void DestroyEnemy()
    {
        Destroy(gameObject);
    }

    public void DestroyAfterTime()
    {
        // Leaves the body in the scene for 4 seconds before removing it.
        Destroy(gameObject, 4);
    }

	private void KillHelmet ()
	{
		if (helmet != null) {

			helmet.ReleseHelmet ();

            // The released helmet stays for 6 seconds before it is destroyed.
            Destroy(helmet.gameObject, 6);
        }
	}
}
