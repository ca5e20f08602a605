using UnityEngine;

/// <summary>
/// Two-player mode: keeps both archers' hearts (at most 7).
/// </summary>
public class PlayerSpawner_TwoPlayers : MonoBehaviour
{
    public int player_1_hearts_count;
    public int player_2_hearts_count;
}
