using System;
using UnityEngine;

/// <summary>
/// The apple on an archer's head ("archer_with_apple", spawned while the player is hurt), tagged
/// "bonusHP". A player's arrow knocks it off: OnHit heals the player (PlayerHPD.DoHeal), the apple
/// counts in the statistics and falls away.
/// </summary>
public class BonusHP : MonoBehaviour
{
    public static event Action OnHit;

    private bool is_hit;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (is_hit || !other.CompareTag("Arrow"))
        {
            return;
        }
        is_hit = true;

        Player_statistics.apples_count++;
        SoundEffects.instance.PlayBonusHPSound();

        if (OnHit != null)
            OnHit();

        transform.SetParent(null);
        Rigidbody2D rgb = GetComponent<Rigidbody2D>();
        if (rgb != null)
        {
            rgb.isKinematic = false;
        }
        Destroy(gameObject, 4f);
    }
}
