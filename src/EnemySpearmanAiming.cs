using UnityEngine;

/// <summary>
/// A spearman: aims at the player and throws a spear every few seconds.
/// </summary>
public class EnemySpearmanAiming : MonoBehaviour
{
    public bool is_dead;

    public void KillEnemy()
    {
        is_dead = true;
        CancelInvoke();
    }
}
