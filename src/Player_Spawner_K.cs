/*
 * Respawns a player after timeSpawn seconds. SpawnPlayer("one" or "two") schedules a DOTween
 * delayed call. The call acts only if the active scene is Two_Player_On_A_One_Screen: it
 * instantiates that player's prefab, resets both players' hp and sliders to 4, and calls
 * Activate(1) on the new player's energy shield. Any other string does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Player_Spawner_K : MonoBehaviour
{
    public static Player_Spawner_K Instance { get; set; }

    public GameObject Player_One;
    public GameObject Player_Two;

    public E_HP_K OnePLayer;
    public E_HP_K TwoPlayer;

    public float timeSpawn;

    public void Start()
    {
        Instance = this;
    }

    public void SpawnPlayer(string player)
    {
        if (player == "one")
        {

            // Passing false scales the delay by Time.timeScale, so pausing time also pauses the
            // respawn.
            DOVirtual.DelayedCall(timeSpawn, () => { if (SceneManager.GetActiveScene().name == "Two_Player_On_A_One_Screen") { GameObject spawned_player = Instantiate(Player_One); ResetLifeSlider(); spawned_player.GetComponent<Shield_Translator_K>().Energy_Shield.GetComponent<Energy_Shield_K>().Activate(1); } }, false);

        }
        if (player == "two")
        {
            DOVirtual.DelayedCall(timeSpawn, () => { if (SceneManager.GetActiveScene().name == "Two_Player_On_A_One_Screen") { GameObject spawned_player = Instantiate(Player_Two); ResetLifeSlider(); spawned_player.GetComponent<Shield_Translator_K>().Energy_Shield.GetComponent<Energy_Shield_K>().Activate(1); } }, false);
        }
    }

    public void ResetLifeSlider()
    {
        OnePLayer.slider_life.value = 4;
        OnePLayer.hp = 4;

        TwoPlayer.slider_life.value = 4;
        TwoPlayer.hp = 4;
    }
}
