/*
 * Holds single-player game state and sequences the end of a run. Start clears the exit latch and
 * the session statistics for a new run. PlayerDead marks the player dead, and one second later
 * GameOver opens the score screen, hides the game canvases and inventory, and saves the inventory.
 */
using UnityEngine;

public class SingleGameController_1 : MonoBehaviour 
{
    public bool isPlayerDead;
    public bool isGameOver;
    public static SingleGameController_1 instance { get; private set; }
    public GameObject Canvas;
    public GameObject Skills_Canvas;
    public GameObject PausePanel;
    public GameObject ScoreText;
    public Transform camera_trs;
    public GameObject player;
    public bool is_helmet_on_player;
    public bool use_helmet_with_gold_bonus;
    public bool use_helmet_with_aim;
    public int gold_bonus_count;
    public bool firs_enemy_was_killed;

    private void Awake()
    {
        instance = this;
    }

	void Start ()
    {
        GlobalVariables.IsExitOrReload = false;
        Player_statistics.ResetStatistics();
        FloatingTextController.GetCanvas();
    }

    public void PlayerDead()
    {
        isPlayerDead = true;
        // The one-second delay lets the death play out before the score screen opens.
        Invoke("GameOver", 1f);
    }

    void GameOver()
    {
        isGameOver = true;
        ScoreController.instance.ShowGameOverCanvas();
        Canvas.SetActive(false);
        Skills_Canvas.SetActive(false);
        PausePanel.SetActive(false);
        ScoreText.SetActive(false);
        GameInventoryPanel.instance.Hide();
        GameInventoryPanel.instance.SaveInventory();


        // Counts runs that end before any enemy was killed.
        if (!firs_enemy_was_killed)
        {
            GlobalVariables.DeathsFromFirstEnemyCount++;
        }
    }
}
