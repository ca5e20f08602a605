/*
 * Marks one hit zone on an enemy. TakeHit applies this zone's damage and sound type to the shared
 * ME_HP, then spawns a blood effect at the arrow's blade and parents it to this zone.
 */
using UnityEngine;

public class ME_CriticalPoint : MonoBehaviour
{
    public ME_HP hp;
    public float damage;
    public int sound_type;
    public GameObject blood_particle;

    void Start()
    {
        
    }

    public void TakeHit(Transform blade, float arrow_z)
    {
        hp.TakeDamage(damage);
        hp.PlayImpactSound(sound_type);
        SpawnBlood(blade, arrow_z);
    }

    public void SpawnBlood( Transform blade, float arrow_z)
    {
        GameObject go = Instantiate(blood_particle, blade.position, transform.rotation);
        // Builds the rotation from the arrow's angle as the x Euler angle with a fixed -90 on y,
        // replacing the rotation used at instantiation.
        go.transform.rotation = Quaternion.Euler(new Vector3(arrow_z, -90, 0));
        go.transform.SetParent(transform);
    }

}
