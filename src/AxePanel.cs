using UnityEngine;
using UnityEngine.UI;

public class AxePanel : MonoBehaviour 
{
	public EquipOnPlayer equip_on_player;

	public GameObject[] slots;
	public int[] prices; //стоимость закреплена прямо в префабах. Я понимаю, что тут дважды определяется, но мне так легче

	[Header ("Kills_lock")]
	public GameObject[] lock_bestscore_slots;
	public int[] target_bestscore_values;

	[Header ("Sounds")]
	public AudioClip buy_sound;
	public AudioClip button_click_sound;

	void OnEnable ()
	{
		print("EquipOnPlayer was enabled");
		UnEquipButton ();
	}

	void Start ()
	{
		SetCostText ();
		CheckEquipment ();

		//тут рекомендуется ставить топор, если выбран топор в специальном оружии
		if (PlayerInventory.player_second_weapon == 3) {
			EquipAxe (PlayerInventory.current_axe_id);
		}

		CheckLock_kills ();
	}

	//расставляет цены на префабах slot0, 1, 2
	void SetCostText ()
	{
		for (int i = 0; i < prices.Length; i++)
		{
			slots[i].transform.GetChild(3).transform.GetChild(1).GetComponent<Text>().text = "" + prices[i];
		}
	}

	//проверка доступности вооружения для покупки
	void CheckEquipment ()
	{
		for (int i = 0; i < PlayerInventory.axes.Count; i++)
		{
			if (PlayerInventory.axes[i] == 1)
			{
				slots[i].transform.GetChild(3).gameObject.SetActive(false); //прячет ценник
				EquipButton (i, true);
			}
			else
            {
				slots[i].transform.GetChild(3).gameObject.SetActive(true);
				EquipButton (i, false);
			}
		}
	}

	//вызывается при нажатии на иконки оружия
	public void Buy (Button button)
	{
		int id = int.Parse (button.transform.parent.name.Substring (5)); //сокращает полное название и определяет id

		if (PlayerInventory.money_count >= prices[id])
        {
			BuyAxe (id);
		}
		else
        {
            this.Broadcast(Message.NoMoney);
		}
	}

	void BuyAxe (int id)
	{
		//звук
		if (GlobalVariables.Sound)
        {
			AudioSource.PlayClipAtPoint (buy_sound, Vector3.zero);
		}

		//делает отметку в памяти, что юнит был куплен
		PlayerInventory.money_count -= prices[id];
		PlayerInventory.axes[id] = 1;
		PlayerPrefs.SetInt ("axe_" + id, 1);

		//убирает ценник из слота и включает кнопку
		slots[id].transform.GetChild(3).gameObject.SetActive(false);
		EquipButton (id, true);

		//автоматически одевает
		EquipAxe (id);

		//определяет слот оружия и записывает в инвентарь
		if (PlayerInventory.player_second_weapon != 3)
        {
			PlayerInventory.player_second_weapon = 3;
			PlayerPrefs.SetInt ("player_second_weapon", 3);
		}

		equip_on_player.SpawnAxe ();
	}

	//запускается при нажатии на иконку оружия
	public void EquipAxe (int id)
	{
		//красит выбранное оружие в зеленый независимо от того, был куплен ли он
		EquipButton (id, false);

		slots[id].GetComponent<Image> ().color = new Color32 (189, 255, 195, 255);

		//красит оружие, которое было надето ранее, если номер слота был другой
		if (id != PlayerInventory.current_axe_id)
        {
			slots[PlayerInventory.current_axe_id].GetComponent<Image> ().color = Color.white;
			EquipButton (PlayerInventory.current_axe_id, true);
		}

		//записывает в инвентарь
		PlayerInventory.current_axe_id = id;
		PlayerPrefs.SetInt ("current_axe_id", id);

		equip_on_player.SpawnAxe ();
	}

	//публичный метод для одевания тола найспекциализированных кнопках
	public void EquipAxe (Button button)
	{
		int id = int.Parse (button.transform.parent.name.Substring (5)); //сокращает полное название и определяет id

		//красит выбранное оружие в зеленый
		EquipButton (id, false);

		slots[id].GetComponent<Image> ().color = new Color32 (189, 255, 195, 255);

		//определяет слот оружия
		if (PlayerInventory.player_second_weapon != 3)
        {
			PlayerInventory.player_second_weapon = 3;
			PlayerPrefs.SetInt ("player_second_weapon", 3);
		}

		//красит топор, который был надет ранее, если выбран другой
		if (PlayerInventory.player_second_weapon == 3 && id != PlayerInventory.current_axe_id)
        {
			slots[PlayerInventory.current_axe_id].GetComponent<Image> ().color = Color.white;
			EquipButton (PlayerInventory.current_axe_id, true);
		}
		
		//записывает в инвентарь
		PlayerInventory.current_axe_id = id;
		PlayerPrefs.SetInt ("current_axe_id", id);

		equip_on_player.SpawnAxe ();

		//звук
		if (GlobalVariables.Sound)
        {
			AudioSource.PlayClipAtPoint (button_click_sound, Vector3.zero);
		}
	}

	public void UnEquipButton ()
	{
		if (PlayerInventory.player_second_weapon != 3)
        {
			slots[PlayerInventory.current_axe_id].GetComponent<Image> ().color = Color.white;
			EquipButton (PlayerInventory.current_axe_id, true);
		}
	}



	//проверка разблокировки по макс. счету для скинов оружия
	void CheckLock_kills ()
	{
		for (int i=0; i<target_bestscore_values.Length; i++)
		{
			if (Player_statistics.best_score>=target_bestscore_values[i] || GlobalVariables.IsDebug)
			{
				UnLock_best_score (i);
			}
			else
			{
				Lock_best_score (i);
			}
		}
	}


	void Lock_best_score (int id)
	{
		lock_bestscore_slots [id].transform.GetChild (6).gameObject.SetActive (true);
		lock_bestscore_slots [id].transform.GetChild (5).gameObject.SetActive (true);
		lock_bestscore_slots [id].transform.GetChild (5).GetComponent<Text> ().text = "Best score: " + Player_statistics.best_score + "/" + target_bestscore_values [id];
		lock_bestscore_slots [id].transform.GetChild (2).gameObject.SetActive (false);
		lock_bestscore_slots [id].transform.GetChild (3).gameObject.SetActive (false);
	}

	void UnLock_best_score (int id)
	{
		lock_bestscore_slots [id].transform.GetChild (6).gameObject.SetActive (false);
		lock_bestscore_slots [id].transform.GetChild (5).gameObject.SetActive (false);
	}

	void EquipButton (int id, bool value)
	{
		GameObject button = slots [id].transform.GetChild (4).gameObject;
		button.GetComponent<Image> ().enabled = value;
		button.GetComponent<Button> ().enabled = value;
		button.transform.GetChild (0).GetComponent<Text> ().enabled = value;
	}
}
