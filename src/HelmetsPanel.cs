/*
 * Runs the helmet shop panel. Each time the panel is enabled it refreshes every slot's buy or
 * equip state, its cost label and the locks tied to apples hit, best score and headshots. Buying
 * takes the cost from the money, marks the helmet owned in PlayerInventory and PlayerPrefs, then
 * equips it. Equipping stores current_helmet_id in both places and calls EquipOnPlayer.SpawnHat to
 * redraw the hat. Slot widgets are reached by child index: child 3, with its cost text, shows
 * while a helmet is not owned; child 4 shows for owned helmets that are not equipped; children 5
 * and 6 are the lock text and its overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelmetsPanel : MonoBehaviour
{
    public EquipOnPlayer equip_on_player;



    /// <summary>
    /// Indexed by helmet id: slots[i] belongs to helmet i, and helmets_cost is parallel to it.
    /// </summary>
    public GameObject[] slots;
    public int[] helmets_cost;

    [Header("Apples_lock")]
    public GameObject[] lock_apples_slots;
    public int[] target_apples_values;


    [Header("Kills_lock")]
    public GameObject[] lock_bestscore_slots;
    public int[] target_bestscore_values;

    [Header("Headshots_lock")]
    public GameObject[] lock_headshots_slots;
    public int[] target_headshots_values;

    [Header("Sounds")]
    public AudioClip buy_sound;
    public AudioClip button_click_sound;


    void OnEnable()
    {
          
        // Buy and equip visibility is set first and the equipped slot is marked next; the lock
        // checks run last because they hide children 2 and 3 again on slots that are still locked.
        CheckEquipment();
        CheckEquipHelmet(PlayerInventory.current_helmet_id);
        SetCostText();

        CheckLock_apples();
        CheckLock_kills();
        CheckLock_headshots();
    }   


    void SetCostText ()
    {
        for (int i = 0; i < helmets_cost.Length; i++)
        {
            // The loop runs over helmets_cost, so slots needs at least as many entries.
            slots[i].transform.GetChild(3).transform.GetChild(1).GetComponent<Text>().text = "" + helmets_cost[i];
        }
    }


    void CheckEquipment()
    {
        for (int i = 0; i < PlayerInventory.helmets.Count; i++)
        {
            // In PlayerInventory.helmets, 1 means owned; any other value shows the buy widget.
            if (PlayerInventory.helmets[i] == 1)
            {
                slots[i].transform.GetChild(3).gameObject.SetActive(false);
                slots[i].transform.GetChild(4).gameObject.SetActive(true);
            }
            else
            {
                slots[i].transform.GetChild(3).gameObject.SetActive(true);
                slots[i].transform.GetChild(4).gameObject.SetActive(false);
            }
        }
    }




    public void Buy(Button button)
    {
        // The slot's name, minus its first five characters, must parse as an integer: "slot_12"
        // gives 12. Any other name makes int.Parse throw.
        int id = int.Parse(button.transform.parent.name.Substring(5));

        // Having exactly the price is enough: 100 money and a cost of 100 buys the helmet and
        // leaves 0.
        if (PlayerInventory.money_count >= helmets_cost[id])
        {
            BuyHelmet(id);
        }
        else
        {
           // Without enough money only a NoMoney broadcast is sent, and nothing is bought or
           // changed.
           MonobehaviourIntegration.Broadcast(this, Message.NoMoney);
        }
    }

    void BuyHelmet(int id)
    {
        if(GlobalVariables.Sound)
        AudioSource.PlayClipAtPoint(buy_sound, Vector3.zero);


        // Money changes only in memory here; the ownership flag is the value written to
        // PlayerPrefs.
        PlayerInventory.money_count -= helmets_cost[id];
        PlayerInventory.helmets[id] = 1;
        PlayerPrefs.SetInt("helmet_" + id, 1);



        slots[id].transform.GetChild(3).gameObject.SetActive(false);
        slots[id].transform.GetChild(4).gameObject.SetActive(true);

        EquipHelmet(id);
    }



    public void EquipHelmet (int id)
    {
        Debug.Log("EquipHelmet");

        // An unowned id leaves the selection as it is; SpawnHat just redraws the current hat.
        if (PlayerInventory.helmets[id] == 0)
        {
            equip_on_player.SpawnHat();
            return;
        }

        CheckEquipButtons(id);
        
        PlayerInventory.current_helmet_id = id;
        // Stored in PlayerPrefs as well, so the choice persists beyond the current scene.
        PlayerPrefs.SetInt("current_helmet_id", id);
        equip_on_player.SpawnHat();
    }


    /// <summary>
    /// Same steps as the id overload, but the id comes from the button's parent name and a click
    /// sound plays when sound is on.
    /// </summary>
    public void EquipHelmet(Button button)
    {
        int id = int.Parse(button.transform.parent.name.Substring(5));


        if (PlayerInventory.helmets[id] == 0)
        {
            equip_on_player.SpawnHat();
            return;
        }

        CheckEquipButtons(id);

        PlayerInventory.current_helmet_id = id;
        PlayerPrefs.SetInt("current_helmet_id", id);
        equip_on_player.SpawnHat();



        if (GlobalVariables.Sound)
            AudioSource.PlayClipAtPoint(button_click_sound, Vector3.zero);
    }


    void CheckEquipButtons (int id)
    {
        // The chosen slot hides its equip button and gets the highlight tint. Other owned slots
        // get their button back and a white tint, and unowned slots are left untouched.
        for (int i = 0; i < slots.Length; i++)
        {
            if (i == id)
            {
                slots[id].transform.GetChild(4).gameObject.SetActive(false);

                slots[id].GetComponent<Image>().color = new Color32(189, 255, 195, 255);
            }
            else
            {
                if(PlayerInventory.helmets[i] == 1)
                {
                    slots[i].transform.GetChild(4).gameObject.SetActive(true);

                    slots[i].GetComponent<Image>().color = Color.white;
                } 
            }
        }
    }

    void CheckEquipHelmet (int id)
    {
        // A saved helmet that isn't owned falls back to id 0, no helmet, and that fallback is
        // persisted; this branch doesn't call SpawnHat.
        if (PlayerInventory.helmets[id] == 0)
        {
            CheckEquipButtons(0);

            PlayerInventory.current_helmet_id = 0;
            PlayerPrefs.SetInt("current_helmet_id", 0);
        }
        else
        {
            // An owned helmet goes through EquipHelmet, which also puts the hat on the player.
            EquipHelmet(id);
        }
    }


    void CheckLock_apples()
    {
        for (int i = 0; i < target_apples_values.Length; i++)
        {
            // In debug mode every apples lock opens, whatever the count.
            if(Player_statistics.total_apples_count >= target_apples_values[i] || GlobalVariables.IsDebug)
            {
                UnLock_apples(i);
            }
            else
            {
                Lock_apples(i);
            }
        }
    }

    void Lock_apples(int id)
    {
        int helmet_id = lock_apples_slots[id].gameObject.name.CleanInt();
        // A helmet that is already bought stays unlocked even if the player has since fallen below
        // the threshold.
        if (PlayerPrefs.GetInt("helmet_" + helmet_id) == 1)
        {
            UnLock_apples(id);
        }
        else
        {
            lock_apples_slots[id].transform.GetChild(6).gameObject.SetActive(true);
            lock_apples_slots[id].transform.GetChild(5).gameObject.SetActive(true);
            // Shows progress, e.g. 12 apples hit against a target of 50 gives "Hit 12/50".
            lock_apples_slots[id].transform.GetChild(5).GetComponent<Text>().text = "Hit " + Player_statistics.total_apples_count + "/" + target_apples_values[id];
            // Children 2 and 3 stay hidden while the lock is shown.
            lock_apples_slots[id].transform.GetChild(2).gameObject.SetActive(false);
            lock_apples_slots[id].transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    void UnLock_apples(int id)
    {
        lock_apples_slots[id].transform.GetChild(6).gameObject.SetActive(false);
        lock_apples_slots[id].transform.GetChild(5).gameObject.SetActive(false);
    }


    void CheckLock_kills()
    {
        for (int i = 0; i < target_bestscore_values.Length; i++)
        {
            
            if (Player_statistics.best_score >= target_bestscore_values[i] || GlobalVariables.IsDebug)
            {
                UnLock_best_score(i);
            }
            else if( (i == 0 || i == 1 || i == 2) && PlayerInventory.helmets[i + 2] == 1)
            {
                UnLock_best_score(i);
                Debug.Log("ok i = " + i);
            }
            else
            {
                Lock_best_score(i);
            }
        }
    }

    void Lock_best_score(int id)
    {
        int helmet_id = lock_bestscore_slots[id].gameObject.name.CleanInt();
        if (PlayerPrefs.GetInt("helmet_" + helmet_id) == 1)
        {
            UnLock_best_score(id);
        }
        else
        {
            lock_bestscore_slots[id].transform.GetChild(6).gameObject.SetActive(true);
            lock_bestscore_slots[id].transform.GetChild(5).gameObject.SetActive(true);
            // Shows progress, e.g. a best score of 30 against 100 gives "Best score: 30/100".
            lock_bestscore_slots[id].transform.GetChild(5).GetComponent<Text>().text = "Best score: " + Player_statistics.best_score + "/" + target_bestscore_values[id];
            lock_bestscore_slots[id].transform.GetChild(2).gameObject.SetActive(false);
            lock_bestscore_slots[id].transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    void UnLock_best_score(int id)
    {
        lock_bestscore_slots[id].transform.GetChild(6).gameObject.SetActive(false);
        lock_bestscore_slots[id].transform.GetChild(5).gameObject.SetActive(false);
    }

    void CheckLock_headshots()
    {
        for (int i = 0; i < target_headshots_values.Length; i++)
        {
            if (Player_statistics.total_headshots_count >= target_headshots_values[i] || GlobalVariables.IsDebug)
            {
                UnLock_headshots(i);
            }
            else
            {
                Lock_headshots(i);
            }
        }
    }

    void Lock_headshots(int id)
    {
        int helmet_id = lock_headshots_slots[id].gameObject.name.CleanInt();
        if (PlayerPrefs.GetInt("helmet_" + helmet_id) == 1)
        {
            UnLock_headshots(id);
        }
        else
        {
            lock_headshots_slots[id].transform.GetChild(6).gameObject.SetActive(true);
            lock_headshots_slots[id].transform.GetChild(5).gameObject.SetActive(true);
            // Shows progress, e.g. 4 headshots against 10 gives "Make 4/10".
            lock_headshots_slots[id].transform.GetChild(5).GetComponent<Text>().text = "Make " + Player_statistics.total_headshots_count + "/" + target_headshots_values[id];
            lock_headshots_slots[id].transform.GetChild(2).gameObject.SetActive(false);
            lock_headshots_slots[id].transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    void UnLock_headshots(int id)
    {
        lock_headshots_slots[id].transform.GetChild(6).gameObject.SetActive(false);
        lock_headshots_slots[id].transform.GetChild(5).gameObject.SetActive(false);
    }
}
