using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ArrowPanel : MonoBehaviour
{
	[Header("Weapon slots")]
	public Sprite[]     icons_of_all_weapons;
	public Sprite       empty_slot_img;
	public Image[]      weapons_slots_icons;
	public GameObject[] delete_buttons;

	[Header("Arrow panel")]
	public int[]  arrows_cost;
    public Text[] arrows_count_text;

	[Header("Sounds")]
	public AudioClip buy_sound;
	public AudioClip button_click_sound;

	void Start ()
	{
		LoadWeaponSlots ();
		LoadArrowPanel ();
	}

	//загрузка слотов для стрел
	void LoadWeaponSlots ()
	{
		//делает активным первый слот со стрелами
		weapons_slots_icons[0].sprite = icons_of_all_weapons[0];

		//для других слотов
		for (int i = 1; i < 3; i++)
		{
			//проверяет есть ли в слоте стрелы. Если да, загружает в слот
			if (PlayerInventory.weapon_slots[i] != 0 && PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] > 0)
            {
				weapons_slots_icons[i].sprite = icons_of_all_weapons[PlayerInventory.weapon_slots[i]];
				delete_buttons [i].SetActive (true);
			}
			else
            {
				weapons_slots_icons[i].sprite = empty_slot_img;
				delete_buttons [i].SetActive (false);
				PlayerInventory.weapon_slots[i] = 0;
			}
		}
	}

	//загрузка количества стрел и надписей. Ставит количество стрел
	void LoadArrowPanel ()
	{
		for (int i = 0; i < 6; i++)
		{

			arrows_count_text[i].text = "x " + PlayerInventory.weapon_counts[(i + 1)];
			
		}
	}

    public void Buy(int id)
    {
        if (PlayerInventory.money_count >= arrows_cost[id])
            BuyArrow(id);
        else
            this.Broadcast(Message.NoMoney);
    }
	//публичный метод для покупки стрелы при нажатии на кнопку
	void BuyArrow (int id)
	{
		if (GlobalVariables.Sound)
        {
			AudioSource.PlayClipAtPoint (buy_sound, Vector3.zero);
		}
		
		//списание денег
		PlayerInventory.money_count -= arrows_cost[id];
		
		//добавление стрел
		PlayerInventory.weapon_counts[id] += 5;

		//увеличение количества стрел в UI
		arrows_count_text[(id - 1)].text = "x " + PlayerInventory.weapon_counts[id];

		//запись в playerpref
		PlayerPrefs.SetInt ("weapon_count_" + id, PlayerInventory.weapon_counts[id]);

		//запуск метода для выбора слота под стрелы, куда сразу же их покладет
		EquipArrow (id);
	}

	//вставляет стрелу в слоты
	public void EquipArrow (int id)
	{
		if (PlayerInventory.weapon_counts[id] <= 0)
        {
			return; //если стрел ноль, ничего не делает. Сработает в случае если нажали на картинку а не на кнопку
		}

		//проверяет нет ли уже такого типа стрел в слоте
		for (int i = 1; i < 3; i++)
		{
			if (PlayerInventory.weapon_slots[i] == id)
            {
				return; //если есть, ничего не делает
			}
		}

		//проверка на заполненность слотов для стрел
		bool empty_slot_is_here = false;
		int  empty_slot_id      = 0;

		for (int i = 1; i < 3; i++)
		{
			if (PlayerInventory.weapon_slots[i] == 0)
			{
				empty_slot_is_here = true; //отмечает, что есть пустой слот
				empty_slot_id      = i; //определяет его номер
				break;
			}
		}

		//если все слоты заполнены, ничего не делает
		if (empty_slot_is_here == false)
        {
			return;
		}

		//загружает иконку в пустой слот
		weapons_slots_icons[empty_slot_id].sprite = icons_of_all_weapons[id];

		//активирует кнопку удаления
		delete_buttons[empty_slot_id].SetActive(true);

		//в инветарь вносится id стрелы
		PlayerInventory.weapon_slots[empty_slot_id] = id;
		PlayerPrefs.SetInt ("weapon_slots_"+empty_slot_id, id);

		//звук
		if (GlobalVariables.Sound)
        {
			AudioSource.PlayClipAtPoint (button_click_sound, Vector3.zero);
		}
	}

	//убирает стрелу, которая находится в одном их слотов
	public void UnEquipArrow (int slot_id)
	{
		if (PlayerInventory.weapon_slots[slot_id] == 0)
        {
			return; //если ячейка пустая, ничего не делает
		}

		//загружает пустую иконку
		weapons_slots_icons[slot_id].sprite = empty_slot_img;

		//выключает кнопку удаления
		delete_buttons[slot_id].SetActive(false);

		//удаляет id стрелы из инвентаря
		PlayerInventory.weapon_slots[slot_id] = 0;

		//записывает удаление в playerprefs
		PlayerPrefs.SetInt ("weapon_slots_"+slot_id, 0);
	}
}
