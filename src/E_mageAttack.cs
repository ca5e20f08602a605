using UnityEngine;

/// <summary>
/// A mage's attack: every few seconds it casts its fireball(s) (FireballController) toward the player.
/// </summary>
public class E_mageAttack : MonoBehaviour
{
    public bool is_dead;

    public void KillEnemy()
    {
        is_dead = true;
        CancelInvoke();
    }
}
