/*
 * Spawns one enemy at each side of the scene, at x -18 and x 18 with y -9.75. The prefab pair
 * depends on the current helmet id: id 35 uses indices 2 and 3, and any other id uses 0 and 1.
 * ME_HP calls SpawnNewEnemy through the static instance, and a replacement then appears on the
 * same side two seconds later.
 */
using UnityEngine;
using DG.Tweening;

public class ME_Spawner : MonoBehaviour
{
    public GameObject[] enemies;

    /// <summary>
    /// Holds the last ME_Spawner to run Awake; callers need one spawner in the scene.
    /// </summary>
    public static ME_Spawner instance { get; private set; }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (PlayerInventory.current_helmet_id == 35)
        {
            Instantiate(enemies[2], new Vector3(-18, -9.75f, 0), transform.rotation);
            Instantiate(enemies[3], new Vector3(18, -9.75f, 0), transform.rotation);
        }
        else
        {
            Instantiate(enemies[0], new Vector3(-18, -9.75f, 0), transform.rotation);
            Instantiate(enemies[1], new Vector3(18, -9.75f, 0), transform.rotation);
        }
        
    }

    public void SpawnNewEnemy(bool is_left_enemy)
    {
        // A DOTween delayed call runs Spawn after two seconds.
        DOVirtual.DelayedCall(2f, () =>
        {
            Spawn(is_left_enemy);
        });
    }

    /// <summary>
    /// Uses the same helmet check and side positions as Start, but creates only the enemy for the
    /// given side.
    /// </summary>
    void Spawn(bool is_left_enemy)
    {
        if (PlayerInventory.current_helmet_id == 35)
        {
            if (is_left_enemy)
            {
                Instantiate(enemies[2], new Vector3(-18, -9.75f, 0), transform.rotation);
            }
            else
            {
                Instantiate(enemies[3], new Vector3(18, -9.75f, 0), transform.rotation);
            }
        }
        else
        {
            if (is_left_enemy)
            {
                Instantiate(enemies[0], new Vector3(-18, -9.75f, 0), transform.rotation);
            }
            else
            {
                Instantiate(enemies[1], new Vector3(18, -9.75f, 0), transform.rotation);
            }
        }
    }
}
