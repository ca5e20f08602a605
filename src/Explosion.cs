/*
 * Spawns a particle effect, then applies one area effect chosen by the flags and removes itself
 * after 0.1 seconds. The flags are checked in a fixed order (fire, ice, poison, black hole), and
 * the first one set decides the effect, so setting several flags gives only the first. With no
 * type flag set, it does plain damage in a radius of 3 and picks its sound by is_lightning. Every
 * pass queries colliders in a circle and calls methods on E_criticalPoint or PlayerCriticalPointD
 * by tag. Each collider is handled separately, so a target with a body and an arms collider both
 * in range is hit twice.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{


    public GameObject explosion_particle;

    /// <summary>
    /// Read only on the plain path, because the typed effects return before the sound choice.
    /// </summary>
    public bool is_lightning;
    public bool is_fire_explosion;
    public bool is_ice_explosion;
    public bool is_poison_explosion;
    public bool is_black_hole_explosion;


    // Use this for initialization
    void Start()
    {
        Instantiate(explosion_particle, transform.position, transform.rotation);
        // Destroy is delayed, so the damage calls below still run in this Start.
        Destroy(this.gameObject, 0.1f);

        if (is_fire_explosion)
        {
            DoFireExplosionDamage(5f);
            return;
        }
        else if (is_ice_explosion)
        {
            DoIceExplosionDamage(8f);
            return;
        }
        else if (is_poison_explosion)
        {
            DoPoisonExplosionDamage(5f);
            return;
        }
        else if (is_black_hole_explosion)
        {
            DoBlackHoleExplosionDamage(6f);
            return;
        }

        // Reached only when no type flag is set; the typed branches play their own sounds instead.
        DoExplosionDamage(3f);

        if (is_lightning)
        {
            SoundEffects.instance.PlayExplosionSound_lightning();
        }
        else
        {
            SoundEffects.instance.PlayExplosionSound();
        }

        

    }

    private void DoExplosionDamage(float radius)
    {

        // Circle of world-space radius around this object; colliders that are not tagged Enemy,
        // e_arms, Player or p_arms are ignored.
        Collider2D[] collider2DArray = Physics2D.OverlapCircleAll(transform.position, radius);


        foreach (Collider2D c in collider2DArray)
        {
            // Any collider with one of these tags must carry the matching component; otherwise
            // GetComponent returns null and the call throws, which stops the loop.
            if (c.tag == "Enemy" || c.tag == "e_arms")
            {
                c.GetComponent<E_criticalPoint>().TakeExplosionDamage();
            }else if (c.tag == "Player" || c.tag == "p_arms")
            {
                c.GetComponent<PlayerCriticalPointD>().TakeExplosionDamage();
            }

           
        }

    }

    private void DoFireExplosionDamage(float radius)
    {

        // A small blast plus a wide burn: an enemy 0.5 units away is damaged and burned, while one
        // 3 units away is only burned.
        DoExplosionDamage(1f);

        Collider2D[] collider2DArray = Physics2D.OverlapCircleAll(transform.position, radius);

        foreach (Collider2D c in collider2DArray)
        {
            // Burning affects enemy tags only; players in range are skipped.
            if (c.tag == "Enemy" || c.tag == "e_arms")
            {
                c.GetComponent<E_criticalPoint>().BurnEnemy();
            }
        }

        SoundEffects.instance.PlayFireballSound();

    }

    private void DoIceExplosionDamage(float radius)
    {

        Collider2D[] collider2DArray = Physics2D.OverlapCircleAll(transform.position, radius);

        foreach (Collider2D c in collider2DArray)
        {
            if (c.tag == "Enemy" || c.tag == "e_arms")
            {
                c.GetComponent<E_criticalPoint>().FreezeEnemy();
            }
            else if(c.tag == "Player" || c.tag == "p_arms")
            {
                // The player side also uses FreezeEnemy, so the freeze reaches both sides within
                // radius 8.
                c.GetComponent<PlayerCriticalPointD>().FreezeEnemy();
            }

        }

        SoundEffects.instance.PlayFreezeAreaSound();
        // Adds black-hole damage in radius 1 after the freeze, so the ice path also plays the
        // black-hole sound.
        DoBlackHoleExplosionDamage(1f);

    }

    private void DoPoisonExplosionDamage(float radius)
    {

        // As with fire, radius 1 takes plain damage, while radius 5 gets the status effect. Here,
        // though, the effect also reaches the player.
        DoExplosionDamage(1f);

        Collider2D[] collider2DArray = Physics2D.OverlapCircleAll(transform.position, radius);

        foreach (Collider2D c in collider2DArray)
        {
            if (c.tag == "Enemy" || c.tag == "e_arms")
            {
                c.GetComponent<E_criticalPoint>().PoisonEnemy();
            }else if (c.tag == "Player" || c.tag == "p_arms")
            {
                c.GetComponent<PlayerCriticalPointD>().PoisonEnemy();
            }
        }

        SoundEffects.instance.PlayPoisonSound();

    }

    /// <summary>
    /// Uses TakeExplosionDamage2 on both sides. It serves as the whole black-hole effect with
    /// radius 6, and as the add-on to ice with radius 1.
    /// </summary>
    private void DoBlackHoleExplosionDamage(float radius)
    {

        Collider2D[] collider2DArray = Physics2D.OverlapCircleAll(transform.position, radius);

        foreach (Collider2D c in collider2DArray)
        {
            if (c.tag == "Enemy" || c.tag == "e_arms")
            {
                c.GetComponent<E_criticalPoint>().TakeExplosionDamage2();
            }
            else if (c.tag == "Player" || c.tag == "p_arms")
            {
                c.GetComponent<PlayerCriticalPointD>().TakeExplosionDamage2();
            }
        }

        SoundEffects.instance.BlackHoleSound();

    }
}
