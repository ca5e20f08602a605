/*
 * Per-body-part hit receiver that forwards hits and poison to the shared E_HP_K. It passes its own
 * transform, whose name drives the impact sound and head-shot check, along with its own damage
 * value.
 */
using UnityEngine;
using DG.Tweening;

public class E_criticalPoint_K : MonoBehaviour {

    public E_HP_K hp;
    public float damage;



    

    public void TakeHit(Transform blade, float arrow_z, int damage_type)
    {
        
        hp.TakeDamage(transform, blade, arrow_z, damage, damage_type);
       
    }
    public void TakeExplosionDamage()
    {
        hp.TakeExplosionDamage();
   
        // Destroy joint
        Invoke("TearBodyPart", Random.Range(0.05f, 0.1f));
    }

    private void TearBodyPart()
    {
		// After the 0.05 to 0.1 second delay, a part with a hinge has an even chance of breaking
		// off and detaching to the scene root.
		if (Random.value > 0.5f && GetComponent<HingeJoint2D>() != null) {
			GetComponent<HingeJoint2D> ().enabled = false;
			this.transform.parent = null;
		}
    }

    public void TakeExplosionDamageToArms()
    {
        //Destroy joint
        Invoke("TearBodyPart", Random.Range(0.05f, 0.1f));
    }

   public void PoisonEnemy()
    {
        hp.PoisonEnemy();
    }

	


}
