using Assets.All_Scripts;
using UnityEngine;

/// <summary>
/// The local player's health in the online match (the counterpart of EnemyHP).
/// </summary>
public class PlayerHP : MonoBehaviour
{
    public Rigidbody2D body_rgd;
    public float hp;

    private Rigidbody2D[] rgd_bodies;
    private bool status_dead_one = true;

    public static PlayerHP Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        rgd_bodies = GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].freezeRotation = true;
        }
    }

    // Попадание стрелы противника на моем экране
    public void TakeDamage(float damage)
    {
    }

    // Противник сообщил, что убил меня на своем экране
    public void Call_Dead_INET()
    {
    }
}
