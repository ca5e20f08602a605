/*
 * A timed 2D shield animated with DOTween. Activate restores hit points, scales the shield in,
 * turns on the collider and is_active only when the grow-in ends, and schedules Deactivate after
 * life_time seconds. Arrows that reach it by trigger or collision spawn effects and are reversed
 * or destroyed. Each hit while active costs one hit point, and reaching zero ends the shield
 * early. SetLifeTime must run before Activate, which reads life_time when it schedules the timer.
 */
using UnityEngine;
using DG.Tweening;

public class E_EnergyShield : MonoBehaviour
{
	private float life_time;
	public int hp;
	public int current_hp;
	public bool is_active;
	public ParticleSystem EffectOnCollision;
	public ParticleSystem EffectOnCollision_2;
	public ParticleSystem collition_effect;
	public AudioClip[] impact_sounds;

	public Collider2D shield_coll; 

	public bool is_reflects_arrows;
	public Sprite reflecting_sprite;
	private Tween deactivation;


    void Start()
    {
        Debug.Log("isStack = " + isStack);
    }


	public void MakeReflecting ()
	{
        GetComponent<SpriteRenderer>().sprite = reflecting_sprite;
        is_reflects_arrows = true;
	}


	public void SetLifeTime (float value)
	{
		life_time = value;
	}


	public void Activate ()
	{
		current_hp = hp;
		transform.DOScale (1f, 0.1f).SetEase(Ease.OutBounce).OnComplete(()=> 
			{
				is_active = true;
				shield_coll.enabled =true;
			});

		// The false argument makes the delay follow scaled time, so it pauses while Time.timeScale
		// is 0.
		deactivation = DOVirtual.DelayedCall(life_time,delegate 
		{
			Deactivate();
        }, false);
	}



	public void Deactivate ()
	{
		// Killing the pending timer stops it from running Deactivate a second time after an early,
		// hit-point driven deactivation.
		deactivation.Kill();
		shield_coll.enabled =false;
		transform.DOScale (0f, 0.3f).SetEase (Ease.InBack).OnComplete (() => 
			{
				is_active = false;
            });
	}



	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Arrow" || other.tag == "e_arrow") 
		{
            if (other.name == "p_s_blade") return;

            // GetAngle can still read the arrow's position after CollideWithArrow destroys it,
            // because Unity defers Destroy until the end of the frame.
            CollideWithArrow(other.transform);
            GetAngle(other.transform.position);
			return;
		}			
	}


    private bool isStack = false;
	private void CollideWithArrow (Transform other)
    {
        Debug.Log("111111111111111111111");
        Debug.Log("isStack = " + isStack);
        Debug.Log("22222222222222222222");


		if(GlobalVariables.Sound)
		{
			// impact_sounds needs at least one clip, because Random.Range(0, n) on ints yields 0
			// to n-1.
			AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0,impact_sounds.Length)], Vector3.zero);
		}

		Instantiate(collition_effect, other.position, other.rotation);		


            // Reflecting or destroying happens before the is_active check, so arrows are handled
            // this way even when is_active is false.
            if (is_reflects_arrows)
            {
                if (other.tag == "Arrow")
                {
                    other.tag = "e_arrow";
                }
                // The Rigidbody2D is taken from the parent when there is one, so the whole arrow
                // reverses. Negating both components sends it back along its incoming path, e.g.
                // (5,-2) becomes (-5,2).
                Transform arrow = other.parent != null ? other.parent : other;
                arrow.GetComponent<Rigidbody2D>().velocity = new Vector2(-arrow.GetComponent<Rigidbody2D>().velocity.x,
                                                                                -arrow.GetComponent<Rigidbody2D>().velocity.y);
            }
            else
            {
                Debug.Log("1111111111");
                if (other.parent == null)
                {
                    Destroy(other.gameObject);
                }
                else
                {
                    Destroy(other.parent.gameObject);
                }
			
		    }
		if(!is_active)
		{
			return;
		}
		


		// Example: with hp 3, the third hit while active brings current_hp to 0 and starts
		// Deactivate.
		current_hp --;
		if(current_hp <=0)
		{

			Deactivate();
		}
	}


	void GetAngle (Vector3 a)
	{
        Vector3 v_local = transform.InverseTransformPoint(a);
		// Vector3.Angle is unsigned, so the sign comes from the impact's local y. A point at local
		// (0,1) gives 90°, which is flipped to -90° and becomes -π/2 radians for startRotation.
		float angle = Vector3.Angle(v_local, new Vector3(1,0,0));
		if(v_local.y > 0)
			angle *= -1;

        if (is_reflects_arrows)
        {
            var main = EffectOnCollision_2.main;
            main.startRotation = angle * Mathf.Deg2Rad;
            Instantiate(EffectOnCollision_2, transform.position, EffectOnCollision_2.transform.rotation, transform);
        }
        else
        {
            var main = EffectOnCollision.main;
            main.startRotation = angle * Mathf.Deg2Rad;
            Instantiate(EffectOnCollision, transform.position, EffectOnCollision.transform.rotation, transform);
        }
	}


	void OnCollisionEnter2D (Collision2D coll)
	{
		if (coll.collider.tag == "Arrow") 
		{
		    CollideWithArrow(coll.transform);
            GetAngle(coll.transform.position);
			return;
		}			
	}



}
