using UnityEngine;

/// <summary>
/// On the remote opponent: turns its arm and fires its arrows as the opponent's messages say.
/// </summary>
public class Game_EnemyReceiver : MonoBehaviour
{
    public Ruka_Controller_Enemy ruka;

    public static Game_EnemyReceiver Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void SetHands(float angle, float distance)
    {
        ruka.Set_Rotation_INET(angle);
    }

    public void SetLanchArrow(float angle, float distance, float forceX, float forceY)
    {
        ruka.Start_Fire_INET(new Vector2(forceX, forceY).magnitude, angle);
        Game_Controller.Instance.Start_Turn(true);
    }

    // Противник убит: рука больше не двигается
    public void KillEnemy()
    {
        ruka.enabled = false;
    }
}
