using UnityEngine;
using UnityEngine.UI;

public class BowsPanel : MonoBehaviour 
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
		SetCostText ();
		CheckEquipment ();
		CheckEquipBow (PlayerInventory.current_bow_id);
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
		for (int i = 0; i < PlayerInventory.bows.Count; i++)
		{
			if (PlayerInventory.bows[i] == 1)
			{
				slots[i].transform.GetChild(3).gameObject.SetActive(false); //прячет ценник
				slots[i].transform.GetChild(4).gameObject.SetActive(true); //включает кнопку
			}
			else
            {
				slots[i].transform.GetChild(3).gameObject.SetActive(true);
				slots[i].transform.GetChild(4).gameObject.SetActive(false);
			}
		}
	}
	
	//вызывается при нажатии на иконки оружия
	public void Buy (Button button)
	{
		int id = int.Parse (button.transform.parent.name.Substring (5)); //сокращает полное название и определяет id

		if (PlayerInventory.money_count >= prices[id])
        {
			BuyBow (id);
		}
		else
        {
            this.Broadcast(Message.NoMoney);
		}
	}

	void BuyBow (int id)
	{
		//звук
		if (GlobalVariables.Sound)
        {
			AudioSource.PlayClipAtPoint (buy_sound, Vector3.zero);
		}
		
		//делает отметку в памяти, что юнит был куплен
		PlayerInventory.money_count -= prices[id];
		PlayerInventory.bows[id] = 1;
		PlayerPrefs.SetInt ("bow_" + id, 1);

		//убирает ценник из слота и включает кнопку
		slots[id].transform.GetChild(3).gameObject.SetActive(false);
		slots[id].transform.GetChild(4).gameObject.SetActive(true);

		//автоматически одевает
		EquipBow (id);
	}

	//запускается при нажатии на иконку оружия
	public void EquipBow (int id)
	{
		//если оружие не было куплено, оно просто заспавнит лук на руке
		if (PlayerInventory.bows [id] == 0)
        {
			equip_on_player.SpawnBow ();
			return;
		}

		//выбирает вреда лк и красит кнопку в зеленый
		CheckEquipButtons (id);

		//записывает в инвентарь
		PlayerInventory.current_bow_id = id;
		PlayerPrefs.SetInt ("current_bow_id", id);

		equip_on_player.SpawnBow ();
	}
	
	//публичный метод для одевания тола на специализированных кнопках
	public void EquipBow (Button button)
	{
		int id = int.Parse (button.transform.parent.name.Substring (5)); //сокращает полное название и определяет id
		
		//если оружие не было куплено, оно просто заспавнит лук на руке
		if (PlayerInventory.bows [id] == 0)
        {
			equip_on_player.SpawnBow ();
			return;
		}

		//выбирает вреда лк и красит кнопку в зеленый
		CheckEquipButtons (id);
		
		//записывает в инвентарь
		PlayerInventory.current_bow_id = id;
		PlayerPrefs.SetInt ("current_bow_id", id);

		equip_on_player.SpawnBow ();
		
		//звук
		if (GlobalVariables.Sound)
        {
			AudioSource.PlayClipAtPoint (button_click_sound, Vector3.zero);
		}
	}

	//проверяет все слоты. Если есть уже выбранный, перекрашивает его, а остальные слоты красит в белый
	void CheckEquipButtons (int id)
	{
		for (int i = 0; i < slots.Length; i++)
		{
			if (i == id)
			{
				//выбранный предмет
				slots[id].transform.GetChild(4).gameObject.SetActive(false);
				slots[id].GetComponent<Image>().color = new Color32(189, 255, 195, 255);
			}

			//если был куплен и не выбран, красит в белый и включает кнопку
			else if (PlayerInventory.bows[i] == 1)
            {
				slots[i].transform.GetChild(4).gameObject.SetActive(true);
				slots[i].GetComponent<Image>().color = Color.white;
			}
		}
	}

	//перезагружает панель, тоже проверяет все слоты. Если есть уже выбранный, перекрашивает его, а остальные слоты красит в белый
	void CheckEquipBow (int id)
	{
		if (PlayerInventory.bows[id] == 0)
        {

			//выключить кнопки
			CheckEquipButtons (0);
			
			//записывает в инвентарь
			PlayerInventory.current_bow_id = 0;
			PlayerPrefs.SetInt ("current_bow_id", 0);

			return; //если лука нет, возвращает к луку
		}

		EquipBow (id);
	}



	//проверка разблокировки по макс. счету для скинов лука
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
		int target_id = ExtensionMethods.CleanInt(lock_bestscore_slots[id].gameObject.name);

		if (PlayerPrefs.GetInt ("bow_" + target_id) == 1)
        {
			UnLock_best_score (id);
			return;
		}

		lock_bestscore_slots[id].transform.GetChild(6).gameObject.SetActive(true);
		lock_bestscore_slots[id].transform.GetChild(5).gameObject.SetActive(true);
		lock_bestscore_slots[id].transform.GetChild(5).GetComponent<Text>().text = "Best score: " + Player_statistics.best_score + "/" + target_bestscore_values[id];
		lock_bestscore_slots[id].transform.GetChild(2).gameObject.SetActive(false);
		lock_bestscore_slots[id].transform.GetChild(3).gameObject.SetActive(false);
	}
	
	void UnLock_best_score (int id)
	{
		lock_bestscore_slots[id].transform.GetChild(6).gameObject.SetActive(false);
		lock_bestscore_slots[id].transform.GetChild(5).gameObject.SetActive(false);
	}
}
