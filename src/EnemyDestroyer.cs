/*
 * Kills the linked EnemyPlatform when this trigger meets a collider named EnemyDestroyer, provided
 * a platform is linked.
 */
using UnityEngine;

public class EnemyDestroyer : MonoBehaviour
{
    public EnemyPlatform enemy_platform;
    void Start()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other){
        if(other.name == "EnemyDestroyer" && enemy_platform != null){
            enemy_platform.Kill();
        }
    }

    
}
