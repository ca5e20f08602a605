/*
 * Swaps in a random obstacle whenever the combined score of both players reaches a multiple of
 * ten.
 */
using UnityEngine;

public class Spawn_Obstacle_K : MonoBehaviour
{
    public GameObject[] Obstacles;
    public int allScore;
    public GameObject LastObstacle;

    private static Spawn_Obstacle_K instance;
    public static Spawn_Obstacle_K Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    public void SpawnObstacles(int[] scoresPlayer)
    {
        allScore = scoresPlayer[0] + scoresPlayer[1];

        // E.g. scores 4 and 6 sum to 10, so the previous obstacle is destroyed and a new one is
        // made; a sum of 11 leaves it in place.
        if (allScore % 10 == 0)
        {
            Destroy(LastObstacle);
            // Indexes 0 to 12, so Obstacles needs at least 13 entries.
            int randomIndex = Random.Range(0, 13);
            LastObstacle = Instantiate(Obstacles[randomIndex]);
        }
    }
}
