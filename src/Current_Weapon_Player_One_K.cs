/*
 * Holds the weapon state for the body with Player_Aiming_K, along with the fire, frost and poison
 * rates and durations that E_HP_K reads for that body; ChangeCurrentWeapon also shows the matching
 * arrow effect object.
 */
using UnityEngine;

public class Current_Weapon_Player_One_K : MonoBehaviour
{
	public static Current_Weapon_Player_One_K instance {
		get;set;
	}

	[Header ("Weapon parameters")]
	public float fire_damage_per_second;
	public float fire_damage_duration;

	public float freezing_duration;

	public float poison_damage_per_second;
	public float poison_damage_duration;

	[Header ("Current Weapon ID")]
	public int current_weapon_id;
	public int current_weapon_slot;

	[Header ("Arrow effects")]
	public GameObject[] arrow_effects;




	void Awake ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		current_weapon_id = 0; // Strarting with Simple arrow
	}


	public void ChangeCurrentWeapon (int id)
	{
		// The effect index is the weapon id minus one, so id 3 shows arrow_effects[2]; id 0 maps
		// to -1, which hides every effect and also resets the slot.
		if (id > 0) { 
			SwitchArrowEffects (id - 1);
			current_weapon_id = id;
		} else if (id == 0) {
			SwitchArrowEffects (id - 1);
			current_weapon_id = 0;
			current_weapon_slot = 0;
		}
			
	}

	void SwitchArrowEffects (int effect_id)
	{
		// Skips all toggling when the requested effect is already the current one, including a
		// request for id 0 while already at 0.
		if (effect_id == current_weapon_id - 1)
			return;

		for (int i = 0; i < arrow_effects.Length; i++) {
			arrow_effects [i].SetActive (false);
		}

		if (effect_id == -1)
			return;

		arrow_effects [effect_id].SetActive (true);
	}

}
