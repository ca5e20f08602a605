/*
 * Timed shield that blocks the other player's arrows. Activate turns on its collider and grows it,
 * and a delayed call shrinks it again after life_time seconds. Each blocked arrow is destroyed,
 * and the sprite flashes opaque with a particle burst and an optional random impact sound.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Bow_Shield_K : MonoBehaviour
{
	public float life_time;
	public bool is_active = false;

	public ParticleSystem collition_effect;
	public AudioClip[] impact_sounds;

	private SpriteRenderer spr;

	public string PlayerName;

	// Use this for initialization
	void Start () {

        spr = GetComponent<SpriteRenderer>();
    }

	public void Activate()
       
	{
		this.GetComponent<PolygonCollider2D>().enabled = true;


		this.transform.DOScale(1f, .3f).SetEase(Ease.OutBounce);
		
        is_active = true;

		// The last argument false makes the delay follow Time.timeScale, so a slowed game keeps
		// the shield up longer in real time.
		DOVirtual.DelayedCall(life_time, () =>
		{
			Deactivate();

		}, false);
	}

	public void Deactivate()
	{
		this.GetComponent<PolygonCollider2D>().enabled = false;


		is_active = false;

		this.transform.DOScale(0, .3f).SetEase(Ease.InBack);
		

        
	}

    void OnTriggerEnter2D(Collider2D other)
	{
		// Only arrows from the other player are blocked: colliders under an Arrrow_Controller_K.
		if (!other.transform.parent || !other.transform.parent.GetComponent<Arrrow_Controller_K>()) return;
		// An arrow owned by the same player as the shield falls through both checks and passes
		// untouched.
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

		// The sprite stays at full alpha for 0.2 seconds, then Test, called by name through
		// Invoke, sets alpha back to 168 of 255.
		spr.color = new Color32(255, 255, 255, 255);

        Destroy(other.transform.parent.gameObject);// Destraound the projectile Arrrow_Controller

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
