using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-player mode: keeps both archers' hearts (their health, at most 7) on the panels, and ends the round when an
/// archer dies: the result is shown with the reload and exit buttons.
/// </summary>
public class PlayerSpawner_TwoPlayers : MonoBehaviour
{
    public int player_1_hearts_count;
    public int player_2_hearts_count;

    public PlayerHPD player_1_hp;
    public PlayerHPD player_2_hp;
    public Text player_1_hearts_text;
    public Text player_2_hearts_text;

    public GameObject round_over_panel;
    public Text result_text;
    private bool round_is_over;

    private void Start()
    {
        // A new round takes the reload and exit buttons again.
        GlobalVariables.IsExitOrReload = false;
    }

    private void Update()
    {
        if (round_is_over)
            return;

        player_1_hearts_count = Mathf.Clamp(Mathf.CeilToInt(player_1_hp.hp), 0, 7);
        player_2_hearts_count = Mathf.Clamp(Mathf.CeilToInt(player_2_hp.hp), 0, 7);
        player_1_hearts_text.text = string.Empty + player_1_hearts_count;
        player_2_hearts_text.text = string.Empty + player_2_hearts_count;

        if (!player_1_hp.isDead && !player_2_hp.isDead)
            return;

        round_is_over = true;
        if (player_1_hp.isDead && player_2_hp.isDead)
            result_text.text = "DRAW!";
        else
            result_text.text = player_2_hp.isDead ? "PLAYER 1 WINS!" : "PLAYER 2 WINS!";
        round_over_panel.SetActive(true);
    }
}
