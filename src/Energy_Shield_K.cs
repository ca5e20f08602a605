using DG.Tweening;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Energy_Shield_K : MonoBehaviour {

	public const float life_time = 5;

	public int hp;
	public int current_hp;

	public bool is_active = false;
	public ParticleSystem EffectOnCollision;

	public ParticleSystem collition_effect;

	public AudioClip[] impact_sounds;

	public string PlayerName;

	private Tween deactivation;

	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// Hit points are refilled each time the shield is activated. The delayed Deactivate is dropped
	/// if the shield breaks sooner.
	/// </summary>
	public void Activate(float life = life_time)
	{
		current_hp = hp;

		this.transform.DOScale(1f, .3f).SetEase(Ease.OutBounce);
		is_active = true;

		deactivation = DOVirtual.DelayedCall(life, () =>
		{
			Deactivate();

		}, false);
	}

	public void Deactivate()
	{
		deactivation.Kill();
		is_active = false;

		this.transform.DOScale(0, .3f).SetEase(Ease.InBack);
	}

    void OnTriggerEnter2D(Collider2D other)
	{
		// Only arrows (colliders under an Arrrow_Controller_K) meet the shield.
		if (!other.transform.parent || !other.transform.parent.GetComponent<Arrrow_Controller_K>()) return;
        Debug.Log(other.transform.parent.transform.GetComponent<Arrrow_Controller_K>().PlayerName());
		if (other.transform.parent.transform.GetComponent<Arrrow_Controller_K>().PlayerName() == "Two" && PlayerName == "One")
		{
			CollideWithArrow(other);
            GetAngle(other.transform.position);
		}

        if (other.transform.parent.transform.GetComponent<Arrrow_Controller_K>().PlayerName() == "One" && PlayerName == "Two")
        {
            CollideWithArrow(other);
            GetAngle(other.transform.position);
        }

    }

    private void CollideWithArrow(Collider2D other)
	{
		if (GlobalVariables.Sound)
		{
			AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
		}

		Instantiate(collition_effect, other.transform.position, other.transform.rotation);//effect on collision





		// An arrow that hits the shield is always destroyed, but hit points only drop while the
		// shield is active.
		Destroy(other.transform.parent.gameObject);// Destraound the projectile Arrrow_Controller

		if (!is_active)
			return;

		// After hp hits the shield is turned off.
		current_hp--;
		if(current_hp <= 0)
			Deactivate();

	}

    private void GetAngle (Vector3 point) {
        Vector3 localPos = transform.InverseTransformPoint (point);
        float angle = Vector3.Angle (localPos, new Vector3 (1, 0, 0));

        // Vector3.Angle gives 0 to 180 degrees, so the sign is flipped for points above the centre
        // to cover the whole circle.
        if (localPos.y > 0) {
          angle = angle * -1;
        }
        // startRotation is in radians, so Mathf.Deg2Rad turns degrees into radians. For example, 90
        // degrees becomes about 1.571.
        EffectOnCollision.startRotation = angle * Mathf.Deg2Rad;
        Instantiate (EffectOnCollision, transform.position, EffectOnCollision.transform.rotation, transform);
    }


}
