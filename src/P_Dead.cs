using UnityEngine;

/// <summary>
/// The player's death variants (ragdoll, shatter, blast, burn, poison). Marks PlayerHPD dead, stops
/// the weapon controller and tells the game controller.
/// </summary>
public class P_Dead : MonoBehaviour {

	public void Dead()
	{
	}

	public void DeadFromExplosion()
	{
	}

	public void FireDead()
	{
	}

	public void FrozenDead()
	{
	}

	public void PoisonDead()
	{
	}
}
