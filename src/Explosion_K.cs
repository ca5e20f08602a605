/*
 * One-shot blast. On Start it damages every tagged body part within a 3-unit circle, spawns the
 * particle effect and removes itself 0.1 seconds later.
 */
using UnityEngine;
using DG.Tweening;

public class Explosion_K : MonoBehaviour {

    public GameObject explosion_particle;

	// Use this for initialization
	void Start () {

        DoDamage();
        Instantiate(explosion_particle, transform.position, transform.rotation);

        Destroy(gameObject, 0.1f);
        
	}

    private void DoDamage()
    {
        Debug.Log("DoDamage");
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, 3f);

        foreach(Collider2D col in cols)
        {
            // Enemy and player parts are handled alike; each collider with these tags must carry
            // an E_criticalPoint_K, which kills its body and may tear off the part.
            if(col.tag == "Enemy" || col.tag == "e_arms") 
            {               
                col.GetComponent<E_criticalPoint_K>().TakeExplosionDamage();
            }else if (col.tag == "Player" || col.tag == "p_arms")
            {
                Debug.Log("Explosion hit Player");
                col.GetComponent<E_criticalPoint_K>().TakeExplosionDamage();
            }
        }

    }



}
