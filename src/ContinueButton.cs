/*
 * Resumes play after a game over. ContinueGame restores the game UI, then uses timed Invoke calls
 * to rebuild the player after 0.2 s and to clear enemies after 0.4 s. RecreatePlayer spawns a
 * fresh player from the prefab where the old one stood. It then points the shared skill,
 * equipment, weapon and spawner objects at the new instance. KillAllEnemies raises the static
 * OnDestroyEnemies event and sets Time.timeScale back to 1.
 */
using UnityEngine;
using DG.Tweening;

public class ContinueButton : MonoBehaviour
{
    public delegate void DestroyEnemies();
    /// <summary>
    /// Static, so every ContinueButton shares one subscriber list; it is raised only from
    /// KillAllEnemies.
    /// </summary>
    public static event DestroyEnemies OnDestroyEnemies;

    public GameObject player;
    public GameObject player_instace;
    public EnemySpawner enemy_spawner;
    public PlayerSkills player_skills;
    public PlayerEquipment player_equipment;
    public GameObject spawn_particles;

    PlayerParts player_parts;

	// Use this for initialization
	void Start () {
		
	}
	
	public void ContinueGame()
    {
        ChangeCanvas();
        // Invoke looks methods up by string, so renaming RecreatePlayer or KillAllEnemies breaks
        // these calls without a compile error. The delays run on scaled time, and time is only
        // reset to 1 in the second call.
        Invoke("RecreatePlayer", 0.2f);        
        Invoke("KillAllEnemies", .4f);

        ScoreController.instance.ok_is_pressed = false;
    }

    void ChangeCanvas()
    {
        SingleGameController_1.instance.Canvas.SetActive(true);
        SingleGameController_1.instance.Skills_Canvas.SetActive(true);
        SingleGameController_1.instance.PausePanel.SetActive(true);
        SingleGameController_1.instance.ScoreText.SetActive(true);

        GameInventoryPanel.instance.Show();

        ScoreController.instance.HideGameOverCanvas();
    }

    void RecreatePlayer()
    {
        Destroy(player);
        SingleGameController_1.instance.isPlayerDead = false;
        SingleGameController_1.instance.isGameOver = false;

        player = Instantiate(player_instace, player.transform.position, Quaternion.identity);
        Instantiate(spawn_particles, player.transform.position, spawn_particles.transform.rotation);

        SingleGameController_1.instance.player = player;

        enemy_spawner.ContinueSpawnAfterResurrectPlayer(player);

        // The skill, equipment and weapon objects still point at parts of the destroyed player.
        // They must be reassigned from the new PlayerParts before their Init calls run.
        player_parts = player.GetComponent<PlayerParts>();

        player_skills.energy_shield = player_parts.energy_shield;
        player_skills.bow_shield = player_parts.bow_shield;
        player_skills.flying_shield = player_parts.flying_shield;
        player_skills.Init();
               

        player_equipment.player_hp = player.GetComponent<PlayerHPD>();
        player_equipment.player_aiming_spear = player.GetComponent<PlayerAimingSpear>();
        player_equipment.player_aiming_shuriken = player.GetComponent<PlayerAimingShuriken>();
        player_equipment.player_bow_spr_rnd = player_parts.player_bow_spr_rnd;
        player_equipment.player_spear_spr_rnd = player_parts.player_spear_spr_rnd;
        player_equipment.player_spears_blade_spr_rnd = player_parts.player_spears_blade_spr_rnd;
        player_equipment.player_shuriken_spr_rnd = player_parts.player_shuriken_spr_rnd;
        player_equipment.player_axe_spr_rnd = player_parts.player_axe_spr_rnd;
        player_equipment.player_head = player_parts.player_head;
        player_equipment.Init();
        // The weapon list is copied into the new controller and the controller is registered back
        // on CurrentWeapon before Test is called.
        player_parts.player_weapon_controller.player_weapons = CurrentWeapon.instance.player_weapons;
        CurrentWeapon.instance.player_weapon_controller = player_parts.player_weapon_controller;
        CurrentWeapon.instance.arrow_effects = player_parts.arrow_effects;
        CurrentWeapon.instance.Test();
    }

    void KillAllEnemies()
    {
        // A C# event is null when nothing has subscribed, so invoking it unchecked would throw.
        if (OnDestroyEnemies != null)
        {
            OnDestroyEnemies();
        }
        RestoreTime();
    }

    void RestoreTime()
    {
        Time.timeScale = 1;
    }
}
