/*
 * Loads the saved inventory from PlayerPrefs into the static PlayerInventory lists and ids when
 * the scene starts, then initializes statistics and floating text. Each category's owned flags go
 * into a list indexed by item id. Item 0 of each category is forced to owned first, so ids later
 * equipped through PlayerInventory.EquipItem and read by PlayerEquipment find their entries.
 */
using UnityEngine;

public class LoadInventory : MonoBehaviour 
{
    public bool DeleteAllPlayerPrefs;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        LoadPlayerGoods();
        Player_statistics.Initialize();
        FloatingTextController.Initialize();
    }

    void LoadPlayerGoods()
    {
        // Missing keys read as 0, so a first run starts with no money; assigning through the
        // property also refreshes its check value and fires OnMoneyChange.
        PlayerInventory.money_count = PlayerPrefs.GetInt("money_count");
        // Read afresh each time the menu loads.
        foreach (var list in new[] { PlayerInventory.weapon_slots, PlayerInventory.weapon_counts, PlayerInventory.helmets, PlayerInventory.bows,
            PlayerInventory.spears, PlayerInventory.shurikens, PlayerInventory.axes, PlayerInventory.protective_skills })
            list.Clear();

        // Each loop runs to a fixed count from 0, so index i in a list equals item id i, e.g.
        // helmets[5] holds key "helmet_5".
        for (int i = 0; i < 3; i++)
        {
            PlayerInventory.weapon_slots.Add(PlayerPrefs.GetInt ("weapon_slots_"+i));
        }
        for (int i = 0; i < 7; i++)
        {
            PlayerInventory.weapon_counts.Add(PlayerPrefs.GetInt("weapon_count_" + i));
        }
        PlayerInventory.current_helmet_id = PlayerPrefs.GetInt("current_helmet_id");
        // Item 0 is marked owned before the read, so the default current id 0 is always owned; the
        // same step repeats for each category below.
        PlayerPrefs.SetInt("helmet_0", 1);
        for (int i = 0; i < 36; i++)
        {
            PlayerInventory.helmets.Add(PlayerPrefs.GetInt("helmet_" + i));
        }
        
        PlayerInventory.current_bow_id = PlayerPrefs.GetInt("current_bow_id");
        PlayerPrefs.SetInt("bow_0", 1);
        for (int i = 0; i < 11; i++)
        {
            PlayerInventory.bows.Add(PlayerPrefs.GetInt("bow_" + i));
        }

        PlayerInventory.current_spear_id = PlayerPrefs.GetInt("current_spear_id");
        PlayerPrefs.SetInt("spear_0", 1);
        for (int i = 0; i < 14; i++)
        {
            PlayerInventory.spears.Add(PlayerPrefs.GetInt("spear_" + i));
        }

        PlayerInventory.current_shuriken_id = PlayerPrefs.GetInt("current_shuriken_id");
        PlayerPrefs.SetInt("shuriken_0", 1);
        for (int i = 0; i < 10; i++)
        {
            PlayerInventory.shurikens.Add(PlayerPrefs.GetInt("shuriken_" + i));
        }

        PlayerInventory.current_axe_id = PlayerPrefs.GetInt("current_axe_id");
        PlayerPrefs.SetInt("axe_0", 1);
        for (int i = 0; i < 5; i++)
        {
            PlayerInventory.axes.Add(PlayerPrefs.GetInt("axe_" + i));
        }

        PlayerInventory.player_second_weapon = PlayerPrefs.GetInt("player_second_weapon");

        // On first run the current skill starts at -1 rather than the 0 GetInt would return, so it
        // differs from skill index 0.
        if (!PlayerPrefs.HasKey("current_protective_skill"))
            PlayerPrefs.SetInt("current_protective_skill", -1);
        PlayerInventory.current_protective_skill = PlayerPrefs.GetInt("current_protective_skill");
        for (int i = 0; i < 6; i++)
            PlayerInventory.protective_skills.Add(PlayerPrefs.GetInt("protective_skill_" + i));
    }
}
