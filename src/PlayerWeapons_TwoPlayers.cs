using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ammo is copied from PlayerInventory at start, so spending arrows here does not change
/// PlayerInventory.weapon_counts.
/// </summary>
public class PlayerWeapons_TwoPlayers : MonoBehaviour
{
	public Sprite[] icons_of_all_weapons; //иконки для каждого оружия из PlayerInventory по порядку
	public List<int> weapon_counts = new List<int>();

    [Header("Weapon slots")]
	public GameObject[] weapon_slots;
	public Image[] weapons_slot_img;
    public Text[] arrows_count_text;

    private int weapon_id;

    public bool player_have_spear;
    public bool player_have_shuriken;
    public bool player_have_axe;

    public CurrentWeapon_TwoPlayers current_weapon;

    private void Start()
    {
        // All three slots are hidden first; only slots that qualify below are shown again.
        for (int i = 0; i < 3; i++)
            weapon_slots[i].SetActive(false);

        LoadWeaponsFromPlayerInventory();

        // Counts are indexed by weapon id, not by slot.
        for (int i = 0; i < PlayerInventory.weapon_counts.Count; i++)
        {
            int val = PlayerInventory.weapon_counts[i];
            weapon_counts.Add(val);
        }
    }

    private void LoadWeaponsFromPlayerInventory() //загрузить массив оружия из PlayerInventory
    {
        // Slots are shown only if a second weapon is owned or at least one arrow slot has ammo.
        bool is_valid_weapon = false;

        if (PlayerInventory.player_second_weapon == 1) //если у игрока копья
        {
            player_have_spear = true;
            is_valid_weapon = true;
        }
        else if (PlayerInventory.player_second_weapon == 2) //если у игрока бластер
        {
            player_have_shuriken = true;
            is_valid_weapon = true;
        } else if (PlayerInventory.player_second_weapon == 3) //если у игрока топоры
        {
            player_have_axe = true;
            is_valid_weapon = true;
        }		

        for (int i = 1; i < 3; i++) //по всем стрелам начиная с id == 1
        {
            // weapon_slots holds a weapon id per slot, with 0 meaning empty, and the count is
            // looked up by that id.
            if (PlayerInventory.weapon_slots[i] != 0 && PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] > 0) //если id стрелы и кол-во не нулевое
            {
                is_valid_weapon = true; //доступна для стрельбы
                break;
            }
        }

        if (!is_valid_weapon) //если нет доступного оружия
            return; //завершаем функцию

        // Slot 0 always holds the base arrow, id 0.
        weapon_slots[0].SetActive(true); //включаем первое оружие
        weapons_slot_img[0].sprite = icons_of_all_weapons[0]; //Загружаем иконку первого оружия			

        for (int i = 1; i < 3; i++) //по всем стрелам начиная с id == 1
        {
            if (PlayerInventory.weapon_slots[i] != 0 && PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] > 0) //если id стрелы и кол-во не нулевое
            {				
                weapon_slots[i].SetActive(true); //активируем стрелу
                weapons_slot_img[i].sprite = icons_of_all_weapons[PlayerInventory.weapon_slots[i]]; //загружаем спрайт стрелы
                // The slot button stores the weapon id it selects.
                weapon_slots[i].GetComponent<SwitchWeapon_TwoPlayers>().weapon_id = PlayerInventory.weapon_slots[i]; //записываем стрелу в ID слота

                arrows_count_text[i].text = string.Empty + PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]];
            }
        }
    }

    public void SpendArrow(int arrow_id) //потратить одну стрелу, если стрел меньше либо равно 0, то сменить оружие		
    {
        // The base arrow in slot 0 is never counted down.
        if (current_weapon.current_weapon_slot == 0) return;

        weapon_counts[arrow_id]--;
        // The text is indexed by slot, the count by weapon id. For example, slot 2 holding id 5
        // shows that id's count.
        arrows_count_text[current_weapon.current_weapon_slot].text = string.Empty + weapon_counts[arrow_id];

        // Once ammo runs out, the selection falls back to the base arrow in slot 0.
        if (weapon_counts [arrow_id] <= 0) {
            current_weapon.ChangeCurrentWeapon (0, 0);
        }
    }
}
