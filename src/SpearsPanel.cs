/*
 * Shop panel for spears, using player_second_weapon value 1 for the spear. In each slot, child 3
 * is the buy group with its price text at child 1, and child 4 is the equip button. Ownership and
 * the current spear live in PlayerInventory and PlayerPrefs. OnEnable rebuilds the view, while Buy
 * and EquipSpear update the state, highlight the chosen slot, restore the previous one and make
 * EquipOnPlayer respawn the spear.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpearsPanel : MonoBehaviour
{

    public EquipOnPlayer equip_on_player;
    public GameObject[] slots;
    public int[] prices;

	[Header("Kills_lock")]
	public GameObject[] lock_bestscore_slots;
	public int[] target_bestscore_values;

	[Header("Sounds")]
	public AudioClip buy_sound; 	
	public AudioClip button_click_sound; 		



	void OnEnable ()
	{
		// UnEquipButton runs first to clear a stale highlight. EquipSpear must follow
		// CheckEquipment, which re-shows the equip button of every owned slot, including the
		// current one.
		UnEquipButton();
		SetCostText();
		CheckEquipment ();
		CheckLock_kills();

        if (PlayerInventory.player_second_weapon == 1)
        {
            EquipSpear(PlayerInventory.current_spear_id);
        }
	}



	void Start ()
	{
	}



	void SetCostText ()
	{
		for (int i = 0; i < prices.Length; i++) 
		{
			slots[i].transform.GetChild(3).transform.GetChild(1).GetComponent<Text>().text = "" + prices[i];
		}
	}


	void CheckEquipment ()
	{
		for (int i = 0; i < PlayerInventory.spears.Count; i++)
		{
			if(PlayerInventory.spears[i] == 1)
			{			
				slots[i].transform.GetChild(3).gameObject.SetActive(false);
				EquipButton(i,true);
			}	
			else
			{
				slots[i].transform.GetChild(3).gameObject.SetActive(true);
				EquipButton(i,false);
			}
		}
	}



	public void Buy (Button button)
	{
		// The slot index is parsed from the button parent's name after its fifth character, e.g.
		// "Spear07" gives 7.
		int id = int.Parse(button.transform.parent.name.Substring(5));

		if(PlayerInventory.money_count >= prices[id]) 
		{
			BuySpear(id);
		}
		else
		{
			MonobehaviourIntegration.Broadcast(this,Message.NoMoney);
		}
	}


	void BuySpear (int id)
	{
		if(GlobalVariables.Sound)
		{
			AudioSource.PlayClipAtPoint(buy_sound, Vector3.zero);
		}

		PlayerInventory.money_count -= prices[id];
		PlayerInventory.spears [id] = 1; 		
		PlayerPrefs.SetInt("spear_" + id, 1);						
		slots [id].transform.GetChild (3).gameObject.SetActive (false); 
		EquipButton(id,true);			
		// EquipSpear calls SpawnSpear before the weapon type becomes 1, which is why SpawnSpear is
		// called again after the switch.
		EquipSpear (id);		


        if (PlayerInventory.player_second_weapon != 1)
        {		
            PlayerInventory.player_second_weapon = 1; 										
            PlayerPrefs.SetInt("player_second_weapon",PlayerInventory.player_second_weapon);			
        }	
        equip_on_player.SpawnSpear();		
	}



	public void EquipSpear (int id)
	{		
		EquipButton(id, false);
		slots[id].GetComponent<Image>().color = new Color32(189, 255, 195, 255);

        // Re-equipping the current id skips this step, so its slot stays green. Otherwise the
        // previous spear turns white and gets its equip button back.
        if (id != PlayerInventory.current_spear_id)
		{
			slots[PlayerInventory.current_spear_id].GetComponent<Image>().color = Color.white;
			EquipButton(PlayerInventory.current_spear_id, true);
		}


		PlayerInventory.current_spear_id = id;	
		PlayerPrefs.SetInt("current_spear_id",id);
        equip_on_player.SpawnSpear();
	}


	public void EquipSpear (Button button)
	{
        int id = int.Parse(button.transform.parent.name.Substring(5));

		EquipButton(id,false);
		slots[id].GetComponent<Image>().color = new Color32(189,255,195,255); 

        if (PlayerInventory.player_second_weapon != 1)
        {
            PlayerInventory.player_second_weapon = 1;
            PlayerPrefs.SetInt("player_second_weapon", 1);
        }

        if(PlayerInventory.player_second_weapon == 1 && id != PlayerInventory.current_spear_id)
		{
			slots[PlayerInventory.current_spear_id].GetComponent<Image>().color = Color.white; 
			EquipButton(PlayerInventory.current_spear_id, true);
		}


		PlayerInventory.current_spear_id = id;	
		PlayerPrefs.SetInt("current_spear_id",id);
        equip_on_player.SpawnSpear();	

		if(GlobalVariables.Sound)
		{
			AudioSource.PlayClipAtPoint(button_click_sound, Vector3.zero);
		}	
	}



	void UnEquipButton()
	{
        // With another weapon type active, the stored spear slot loses its highlight and regains
        // its equip button.
        if (PlayerInventory.player_second_weapon != 1)
        {		
            slots[PlayerInventory.current_spear_id].GetComponent<Image>().color = Color.white;			
			EquipButton(PlayerInventory.current_spear_id, true);			
        }
	}	



	void CheckLock_kills ()
	{
		for (int i = 0; i < target_bestscore_values.Length; i++) 
		{
			// Each lock slot pairs with target_bestscore_values by index, and IsDebug unlocks them
			// all.
			if(Player_statistics.best_score >= target_bestscore_values[i] || GlobalVariables.IsDebug)
				UnLock_best_score(i);
			else
			{
				Lock_best_score(i); 
			}		
		}
	}

	void Lock_best_score (int id)
	{
        // A bought spear stays unlocked below its target score. CleanInt reads the lock slot's
        // name as a spear index, which is checked against its purchase flag in PlayerPrefs; a
        // missing key reads as 0 and counts as locked. Spear index 0 takes the locked branch even
        // when bought.
        int spear_id = lock_bestscore_slots[id].name.CleanInt();
        if (PlayerPrefs.GetInt("spear_" + spear_id) == 1 && spear_id != 0)
        {
            UnLock_best_score(id);
        }
        else
        {
            lock_bestscore_slots[id].transform.GetChild(6).gameObject.SetActive(true);
            lock_bestscore_slots[id].transform.GetChild(5).gameObject.SetActive(true);
            // Example: a best score of 40 and a target of 100 show "Best score: 40/100" while
            // children 2 and 3 are hidden.
            lock_bestscore_slots[id].transform.GetChild(5).GetComponent<Text>().text = "Best score: " + Player_statistics.best_score + "/" + target_bestscore_values[id];
            lock_bestscore_slots[id].transform.GetChild(2).gameObject.SetActive(false);
            lock_bestscore_slots[id].transform.GetChild(3).gameObject.SetActive(false); 
        }
	}

	void UnLock_best_score (int id)
	{
		lock_bestscore_slots[id].transform.GetChild(6).gameObject.SetActive(false);
		lock_bestscore_slots[id].transform.GetChild(5).gameObject.SetActive(false);	
	}	


	void EquipButton (int id, bool value)
	{
		// Disabling the image, button and label hides and blocks the equip button while its object
		// stays active.
		GameObject button = slots[id].transform.GetChild (4).gameObject;		
		button.GetComponent<Image> ().enabled = value;
		button.GetComponent<Button> ().enabled = value;
		button.transform.GetChild (0).GetComponent<Text> ().enabled = value;
	}
	
	
}
