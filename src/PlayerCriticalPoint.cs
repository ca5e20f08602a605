using UnityEngine;

/// <summary>
/// A hit zone of the local player in the online match (the counterpart of EnemyCriticalPoint).
/// </summary>
public class PlayerCriticalPoint : MonoBehaviour
{
    public PlayerHP hp;
    public float damage;

    public void TakeHit(Transform blade, float bulletRotationZ)
    {
        hp.TakeDamage(damage);
    }
}
