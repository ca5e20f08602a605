using UnityEngine;

/// <summary>
/// The player's death variants (ragdoll, shatter, blast, burn, poison). Marks PlayerHPD dead, stops
/// the weapon controller and, in the single-player level, tells SingleGameController_1.
/// </summary>
public class P_Dead : MonoBehaviour {

	public Rigidbody2D body_rgd;

	private Rigidbody2D[] rgd_bodies;
	private PlayerHPD hp;

	void Start () {
		hp = GetComponent<PlayerHPD>();
		rgd_bodies = body_rgd.GetComponentsInChildren<Rigidbody2D>();
	}

	public void Dead()
	{
		hp.isDead = true;

		// The body falls as a ragdoll.
		body_rgd.isKinematic = false;
		for (int i = 0; i < rgd_bodies.Length; i++)
			rgd_bodies[i].freezeRotation = false;

		SoundEffects.instance.PlayDeadSounds();

		if (hp.helmet != null)
			hp.helmet.ReleseHelmet();

		if (hp.use_in_two_players_mode)
		{
			hp.player_weapon_controller_two_players.KillPlayer();
			return;
		}

		hp.player_weapon_controller.KillPlayer();
		SingleGameController_1.instance.PlayerDead();
	}

	public void DeadFromExplosion()
	{
		Dead();
	}

	public void FireDead()
	{
		Dead();
		Effects.instance.BurnDeadEffect(hp.body_trs);
	}

	// The frozen body breaks apart: joints off, parts on the no-collision layer and under the root.
	public void FrozenDead()
	{
		Dead();
		foreach (HingeJoint2D joint in body_rgd.GetComponentsInChildren<HingeJoint2D>())
		{
			joint.enabled = false;
			joint.gameObject.layer = 13;
		}
		for (int i = 0; i < rgd_bodies.Length; i++)
			rgd_bodies[i].transform.SetParent(transform);
	}

	public void PoisonDead()
	{
		Dead();
		Effects.instance.PoisonDeadEffect(hp.body_trs);
	}
}
