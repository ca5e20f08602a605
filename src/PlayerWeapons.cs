/*
 * Builds the in-level weapon bar from the static PlayerInventory. Slot 0 shows the bow, and slots
 * 1 and 2 show equipped arrow types that still have a positive count; the bar stays hidden when
 * nothing beyond the bow is available. With helmet 17, arrow type 4 gets 20 extra arrows, tracked
 * in bonus_arrow_count. SpendArrow draws that bonus down as type 4 is shot, and SaveWeapons
 * subtracts what is left before writing counts to PlayerPrefs. Which slot is active, and the
 * fall-back to the bow, come from CurrentWeapon.instance.
 */
using UnityEngine;
using UnityEngine.UI;

//Этот скрипт необходимо вешать на объект, в котором находятся все панели с оружием
public class PlayerWeapons : MonoBehaviour {

	public Sprite[] icons_of_all_weapons;

	[Header("Weapon slots")]
	public GameObject[] weapon_slots;
	public Image[] weapons_slot_img;
	public Text[] arrows_count_text;
	int weapon_id=0;

	public RectTransform WeaponsPanel;
	public RectTransform Weapons_slots_canvas;

	/// <summary>
	/// Helmet bonus arrows not yet shot; stays 0 unless AddBonusArrowsFromHelmet placed a bonus.
	/// </summary>
	int bonus_arrow_count;

    //переменные для копья, шурикена и топора
    public bool player_have_spear = false;
    public bool player_have_shuriken = false;
    public bool player_have_axe = false;
    public GameObject hand;
    public bool hand_is_active;


    void Start()
	{
        // Hides all three slots first; LoadWeaponsFromPlayerInventory re-shows only those with
        // content. Assumes weapon_slots has at least three entries.
        for (int i = 0; i < 3; i++)
        {
            weapon_slots[i].SetActive(false);
        }

        LoadWeaponsFromPlayerInventory();
    }

    /// <summary>
    /// Setting "Hand" to 1 stops LoadWeaponsFromPlayerInventory from showing the hand object on
    /// later loads.
    /// </summary>
    public void DisableHend()
    {
        PlayerPrefs.SetInt("Hand", 1);
        hand.SetActive(false);
    }


    //проверка инвентаря и его отрисовка
    void LoadWeaponsFromPlayerInventory ()
	{
        bool PlayerHaveAnyWeapons = false;

        if (PlayerInventory.player_second_weapon == 1)
        {
            player_have_spear = true;
            PlayerHaveAnyWeapons = true;
            // PlayerPrefs.GetInt returns 0 for a missing key, so the hand shows until DisableHend
            // has run once.
            if (PlayerPrefs.GetInt("Hand") == 0)
            {
                hand.SetActive(true);
                hand_is_active = true;
            }
        }
        else if (PlayerInventory.player_second_weapon == 2)
        {
            player_have_shuriken = true;
            PlayerHaveAnyWeapons = true;
            if (PlayerPrefs.GetInt("Hand") == 0)
            {
                hand.SetActive(true);
                hand_is_active = true;
            }
        }
        else if (PlayerInventory.player_second_weapon == 3)
        {
            player_have_axe = true;
            PlayerHaveAnyWeapons = true;
            if (PlayerPrefs.GetInt("Hand") == 0)
            {
                hand.SetActive(true);
                hand_is_active = true;
            }
        }

        // Check other slots

        for (int i = 1; i < 3; i++)
        {
            // A slot counts only if it names a nonzero arrow type and that type still has arrows;
            // a slot holding a type with 0 arrows is treated as empty.
            if (PlayerInventory.weapon_slots[i] != 0 && PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] > 0)
            {
                PlayerHaveAnyWeapons = true;
                break;
            }
        }

		//if player have helmet
		if (PlayerInventory.current_helmet_id == 17)
        {
            // Runs before the early return below, so the helmet can fill a slot and show the bar
            // even when the player had no weapons.
            AddBonusArrowsFromHelmet();
        }

		//если ничего нет в слотах, ничего не делает
		if (PlayerHaveAnyWeapons == false)
        {
			return;
		}

		//если что-то есть, делает видимым первый слот и загружает туда лук
		weapon_slots[0].SetActive(true);
		weapons_slot_img[0].sprite = icons_of_all_weapons[0];

		//проверяет два других слота на наличие чего-либо

		for (int i = 1; i < 3; i++)
		{
			// Same test as above; slots that fail it stay hidden from Start.
			if (PlayerInventory.weapon_slots[i] != 0 && PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]]>0)
			{
				weapon_slots[i].SetActive(true);
				weapons_slot_img[i].sprite = icons_of_all_weapons[PlayerInventory.weapon_slots[i]];
				weapon_slots[i].GetComponent<SwitchWeapon>().weapon_id = PlayerInventory.weapon_slots[i];
				arrows_count_text[i].text = "" + PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]];

            }
		}
	}



    //добавляет бонус в колчан или слоты со стрелами при покупке шлема
    public void AddBonusArrowsFromHelmet ()
	{
		//проверяет есть ли слот со стрелами
		for (int i = 1; i < 3; i++)
		{
			// First pass: if a slot already holds type 4 with arrows, the 20 go there and the
			// method stops, e.g. 7 becomes 27 with bonus_arrow_count 20.
			if (PlayerInventory.weapon_slots[i] != 0 && PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] > 0)
            {
				if (PlayerInventory.weapon_slots[i] == 4)
				{
					PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] += 20;
					arrows_count_text[i].text = "" + PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]];
					bonus_arrow_count = 20;
					return;
				}
			}
		}

		//если стрел нет, проверка добавить в свободные слоты
		for (int i = 1; i < 3; i++)
		{
			// Second pass: the first slot that is empty or out of arrows is overwritten with type
			// 4. If both slots hold other types with arrows, nothing is added and
			// bonus_arrow_count stays 0.
			if (PlayerInventory.weapon_slots[i] == 0 || (PlayerInventory.weapon_slots[i] != 0 && PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] <= 0))
            {
				PlayerInventory.weapon_slots[i] = 4;
				PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] += 20;
				weapon_slots[i].SetActive(true);
				weapons_slot_img[i].sprite = icons_of_all_weapons[PlayerInventory.weapon_slots[i]];
				weapon_slots[i].GetComponent<SwitchWeapon>().weapon_id = PlayerInventory.weapon_slots[i];
				arrows_count_text[i].text = "" + PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]];
				bonus_arrow_count = 20;

				weapon_slots[0].SetActive(true);
				weapons_slot_img[0].sprite = icons_of_all_weapons[0];
				weapon_slots[0].GetComponent<SwitchWeapon>().weapon_id = PlayerInventory.weapon_slots[0];
				break;
			}
		}
	}





	//QUICK_DEBUG: добавляет бонус в колчан или слоты со стрелами
	public void AddBonusArrows ()
	{
		// Debug helper: adds 20 to each arrow slot and fills empty ones with a random type from 1
		// to 5, since the int Range upper bound is exclusive. These arrows are not counted in
		// bonus_arrow_count, so SaveWeapons keeps them.
		weapon_slots[0].SetActive (true);
		weapons_slot_img[0].sprite = icons_of_all_weapons[0];
		weapon_slots[0].GetComponent<SwitchWeapon> ().weapon_id = PlayerInventory.weapon_slots[0];

		//проверяет два других слота
		for (int i = 1; i < 3; i++)
		{
			if (PlayerInventory.weapon_slots[i] != 0)
			{	
				PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] += 20;
				weapon_slots[i].SetActive(true);
				weapons_slot_img[i].sprite = icons_of_all_weapons[PlayerInventory.weapon_slots[i]];
				weapon_slots[i].GetComponent<SwitchWeapon>().weapon_id = PlayerInventory.weapon_slots[i];
				arrows_count_text[i].text = "" + PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]];
			}

			//загружает рандомные стрелы в слоты
			else
			{
				PlayerInventory.weapon_slots[i] = UnityEngine.Random.Range (1, 6);
				PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] += 20;
				weapon_slots[i].SetActive(true);
				weapons_slot_img[i].sprite = icons_of_all_weapons[PlayerInventory.weapon_slots[i]];
				weapon_slots[i].GetComponent<SwitchWeapon>().weapon_id = PlayerInventory.weapon_slots[i];
				arrows_count_text[i].text = "" + PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]];

			}
		}
	}


    //вычитает из инвентаря стрелы и меняет слот, если патронов заканчивается
    public void SpendArrow (int arrow_id)
	{
		// Slot 0 is the bow, which uses no inventory.
		if (CurrentWeapon.instance.current_weapon_slot == 0)
        {
			return;
		}

		// Each type 4 shot uses up the bonus first, so only unspent bonus is later removed. For
		// example, 27 arrows with 20 bonus, after 5 shots, leaves 22 arrows with 15 bonus, and 7
		// are saved.
		if (PlayerInventory.current_helmet_id == 17 && bonus_arrow_count > 0 && arrow_id == 4)
        {
			bonus_arrow_count--;
		}

		PlayerInventory.weapon_counts[arrow_id]--;
		arrows_count_text[CurrentWeapon.instance.current_weapon_slot].text = "" + PlayerInventory.weapon_counts[arrow_id];

		// When the type runs out, control returns to the bow in slot 0 with weapon id 0.
		if (PlayerInventory.weapon_counts[arrow_id] <= 0)
        {
            CurrentWeapon.instance.ChangeCurrentWeapon(0, 0);
        }
	}

	//при выходе из уровня сохраняет инвентарь со стрелами без бонусов
	public void SaveWeapons ()
	{
		// Writes each slot's arrow count under "weapon_count_" plus its type id.
		for (int i = 1; i < 3; i++)
		{
			if (PlayerInventory.current_helmet_id == 17 && PlayerInventory.weapon_slots[i] == 4)
			{
				// Removes the unspent helmet bonus so it is not saved.
				PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] -= bonus_arrow_count;

				// If shots took the count below zero, it is clamped to 0 and the slot is cleared.
				if (PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]]<0)
                {
					PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] = 0;
					PlayerPrefs.SetInt("weapon_count_" + PlayerInventory.weapon_slots[i], 0);
					PlayerInventory.weapon_slots[i] = 0;
				}

				PlayerPrefs.SetInt("weapon_count_" + PlayerInventory.weapon_slots[i], PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]]);
			}
			else
            {
				PlayerPrefs.SetInt("weapon_count_" + PlayerInventory.weapon_slots[i], PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]]);
			}


		}
	}

}
