/*
 * Shop panel for protective skills, using parallel arrays of slot images, buy buttons, equip
 * buttons and costs indexed by skill id. A skill is owned when protective_skills[i] is 1, and the
 * equipped skill is current_protective_skill, where -1 means none; both are kept in
 * PlayerInventory and PlayerPrefs. The view is built once in Start, and later changes come only
 * through Buy and EquipSkill on this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillsPanel : MonoBehaviour 
{ 
    public EquipOnPlayer equip_on_player;    
    public Image[] slots_images;
    public Button[] buy_buttons_for_skills;
    public Button[] equip_buttons_for_skills;

    public int[] skills_cost;

    [Header("Sounds")]
    public AudioClip buy_sound;
    public AudioClip button_click_sound;



    // Use this for initialization
    void Start()
    {
        CheckEquipment();
        CheckEquipSkill(PlayerInventory.current_protective_skill);
    }

    void CheckEquipment()
    {
        for (int i = 0; i < PlayerInventory.protective_skills.Count; i++)
        {
            if (PlayerInventory.protective_skills[i] == 1)
            {
                buy_buttons_for_skills[i].gameObject.SetActive(false);
                equip_buttons_for_skills[i].gameObject.SetActive(true);
            }
            else
            {
                buy_buttons_for_skills[i].gameObject.SetActive(true);
                equip_buttons_for_skills[i].gameObject.SetActive(false);
            }
        }
    }





    public void Buy(int id)
    {
        if (PlayerInventory.money_count >= skills_cost[id])
        {
            BuySkill(id);
        }
        else
        {
            MonobehaviourIntegration.Broadcast(this, Message.NoMoney);
        }
    }


    void BuySkill(int id)
    {
        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(buy_sound, Vector3.zero);
        }

        PlayerInventory.money_count -= skills_cost[id];
        PlayerInventory.protective_skills[id] = 1;
        PlayerPrefs.SetInt("protective_skill_" + id, 1);
        buy_buttons_for_skills[id].gameObject.SetActive(false);
        equip_buttons_for_skills[id].gameObject.SetActive(true);
        // The skill is marked owned before EquipSkill is called, since EquipSkill would otherwise
        // return early; as a result a purchase plays both the buy sound and the click sound.
        EquipSkill(id);
    }



    public void EquipSkill(int id)
    {
        // Unowned ids are ignored, and state and buttons stay unchanged.
        if (PlayerInventory.protective_skills[id] == 0)
        { 
            return;
        }


        CheckEquipButtons(id);      
        PlayerInventory.current_protective_skill = id;
        PlayerPrefs.SetInt("current_protective_skill", id);
        equip_on_player.EquipSkill();


        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(button_click_sound, Vector3.zero);
        }
    }



    void CheckEquipButtons(int id)
    {
        for (int i = 0; i < equip_buttons_for_skills.Length; i++)
        {
            // Example: with owned [1,1,0] and id 1, slot 1 turns green with its equip button
            // hidden and slot 0 turns white with its button shown. Slot 2 is untouched, so its buy
            // button stays.
            if (i == id)
            {
                equip_buttons_for_skills[id].gameObject.SetActive(false);
                slots_images[id].color = new Color32(189, 255, 195, 255);
            }
            else if (PlayerInventory.protective_skills[i] == 1)
            {
                equip_buttons_for_skills[i].gameObject.SetActive(true);
                slots_images[i].color = Color.white;
            }
        }
    }


    void CheckEquipSkill(int id)
    {
        // The -1 guard has to come first, since indexing protective_skills with -1 would throw.
        if (PlayerInventory.current_protective_skill == -1)
        {
            return;
        }


        if (PlayerInventory.protective_skills[id] != 0)
            CheckEquipButtons(id);
        
    }





}
