/*
 * Tracks which arrow type or weapon is selected in the HUD and keeps the slot highlights, arrow
 * effect objects and first weapon animator in step with it. Awake exposes the single instance.
 * Start resets the selection to slot 0 and picks the second weapon icon. ChangeCurrentWeapon
 * handles each press: it hides the old highlight, updates id and slot, then shows the new one. It
 * calls SwitchArrowEffects before current_weapon_id changes, so that method compares against the
 * old selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentWeapon : MonoBehaviour {

	public static CurrentWeapon instance { get; private set; }

	[Header("Weapon parameters")]
	public float fire_damage_per_second;
	public float fire_damage_duration;
	public float freezing_duration;
	public float poison_damage_per_second;
	public float poison_damage_duration;

	[Header("Current Weapon ID")]
	public int current_weapon_id;
	public int current_weapon_slot;

	[Header("Arrow effects")]
	public GameObject[] arrow_effects;




	public GameObject[] slot_select_imgs;
	public GameObject second_weapon_select_img;

	public PlayerWeaponController player_weapon_controller;
	public PlayerWeapons player_weapons;

	public Image second_weapon_slot_img;
	public Sprite arrow_img;
	public GameObject second_weapon;

	public Animator weapon_1_anim;

	void Awake () {
		
		instance = this;
	}


	// Use this for initialization
	void Start () {
		
		// Only the highlights of slots 1 and 2 are hidden, so slot_select_imgs needs at least
		// three entries.
		for(int i = 1; i < 3; i++)
		{
			slot_select_imgs[i].SetActive(false);
		}

		current_weapon_id = 0;
		current_weapon_slot = 0;

		// 1 loads the spear icon, 2 the shuriken icon and 3 the axe icon, each by its current id;
		// any other value hides the second weapon.
		if(PlayerInventory.player_second_weapon == 1)
		{
			second_weapon_slot_img.sprite = Resources.Load<Sprite>("Prefabs/Spears/Icons/spear_" + PlayerInventory.current_spear_id);
		}
		else if(PlayerInventory.player_second_weapon == 2)
		{
			second_weapon_slot_img.sprite = Resources.Load<Sprite>("Prefabs/Shurikens/Icons/shuriken_" + PlayerInventory.current_shuriken_id);
		}
		else if(PlayerInventory.player_second_weapon == 3)
		{
			second_weapon_slot_img.sprite = Resources.Load<Sprite>("Prefabs/Axes/Icons/axe_" + PlayerInventory.current_axe_id);
		}
		else
		{
			second_weapon.SetActive(false);
		}
	}

	public void ChangeCurrentWeapon(int id, int slot_id)
	{

		if(SingleGameController_1.instance.isPlayerDead)
		{
			return;
		}

		// The old highlight is cleared first. If the new id is neither stocked nor 0, the same
		// slot is shown again at the end and the selection does not change.
		slot_select_imgs[current_weapon_slot].SetActive(false);

		if(current_weapon_slot == 0)
		{
			second_weapon_select_img.SetActive(false);
		}

		// A stocked id selects that arrow type; this branch also wins for id 0 when
		// weapon_counts[0] is above zero.
		if( PlayerInventory.weapon_counts[id] > 0 )
		{

			if(player_weapons.player_have_spear || player_weapons.player_have_shuriken || player_weapons.player_have_axe)
			{
				player_weapon_controller.SaveFirstWeaponType();

				if(player_weapon_controller.current_weapon_type != PlayerWeaponController.WeaponTypes.First)
				{
					player_weapon_controller.ChangeWeaponTypeToBow();
				}
			}
			SwitchArrowEffects(id - 1);
			current_weapon_id = id;
			current_weapon_slot = slot_id;
		}
		else if(id == 0)
		{
			// An unstocked id 0 toggles between first and second weapon when a spear, shuriken or
			// axe is owned. Both triggers are reset before one is set, so a leftover trigger
			// cannot fire a second switch.
			if(player_weapons.player_have_spear || player_weapons.player_have_shuriken || player_weapons.player_have_axe)
			{
				player_weapon_controller.ChangeWeaponType();

				if(player_weapon_controller.current_weapon_type == PlayerWeaponController.WeaponTypes.First)
				{
					weapon_1_anim.ResetTrigger("first_weapon");
					weapon_1_anim.ResetTrigger("second_weapon");
					weapon_1_anim.SetTrigger("first_weapon");
				}			
				else
				{
					weapon_1_anim.ResetTrigger("first_weapon");
					weapon_1_anim.ResetTrigger("second_weapon");
					weapon_1_anim.SetTrigger("second_weapon");
				}

				if(player_weapons.hand_is_active)
				{
					player_weapons.DisableHend();
				}
			}


			SwitchArrowEffects(id - 1);
			current_weapon_id = 0;
			current_weapon_slot = 0;
		}

		slot_select_imgs[current_weapon_slot].SetActive(true);
		
		if(current_weapon_slot == 0)
		{
			second_weapon_select_img.SetActive(true);
		}

	}

	void SwitchArrowEffects(int effect_id)
	{
		// Nothing changes when the effect already matches, e.g. current id 2 and new id 2 give
		// effect 1 both times; id 0 maps to -1, which turns every effect off.
		if (effect_id == current_weapon_id - 1) return;

		for(int i = 0; i < arrow_effects.Length; i++)
		{
			arrow_effects[i].SetActive(false);
		}

		if(effect_id == -1) return;

		arrow_effects[effect_id].SetActive(true);
	}


	public void Test(){

		for(int i = 1; i < 3; i++)
		{
			slot_select_imgs[i].SetActive(false);
		}
		
		slot_select_imgs[0].SetActive(true);

		if(player_weapons.weapon_slots[0].activeInHierarchy)
		{
			weapon_1_anim.ResetTrigger("first_weapon");
			weapon_1_anim.ResetTrigger("second_weapon");
			weapon_1_anim.SetTrigger("first_weapon");
		}


		current_weapon_id = 0;
		current_weapon_slot = 0;
	}


}
