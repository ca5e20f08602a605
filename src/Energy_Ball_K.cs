/*
 * Arrow-blocking object with no activation step. Each enemy arrow touching it is destroyed with a
 * particle burst, a short opaque flash of the sprite and an optional random impact sound.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Energy_Ball_K : MonoBehaviour
{


	public ParticleSystem collition_effect;

	public AudioClip[] impact_sounds;
	private SpriteRenderer spr;
	public string PlayerName;

	// Use this for initialization
	void Start()
	{
		spr = GetComponent<SpriteRenderer>();
	}


	void OnTriggerEnter2D(Collider2D other)
	{

		
		// Only the other player's arrows are stopped: colliders under an Arrrow_Controller_K.
		if (!other.transform.parent || !other.transform.parent.GetComponent<Arrrow_Controller_K>()) return;
		// Owner names are compared as the strings "One" and "Two"; an arrow from this object's own
		// player matches neither branch and flies on.
		if (other.transform.parent.transform.GetComponent<Arrrow_Controller_K>().PlayerName() == "Two" && PlayerName == "One")
		{
			CollideWithArrow(other);
		}

        if (other.transform.parent.transform.GetComponent<Arrrow_Controller_K>().PlayerName() == "One" && PlayerName == "Two")
        {
           CollideWithArrow(other);
        }

	}

	private void CollideWithArrow(Collider2D other)
	{
		Instantiate(collition_effect, other.transform.position, other.transform.rotation);//effect on collision


		

		Debug.Log("spr = " + spr.sprite.name);
		spr.color = new Color32(255, 255, 255, 255);
		Destroy(other.transform.parent.gameObject);// Destraound the projectile Arrrow_Controller

       


		// Test, invoked by name after 0.2 seconds, drops the alpha back to 168 of 255.
		Invoke("Test", 0.2f);



		if (GlobalVariables.Sound)
		{
			AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
		}

        



	}

    private void Test()
    {
		
		spr.color = new Color32(255, 255, 255, 168);

    }

}
