/*
 * Shows player one's arrow slot. RefreshArrow hides the slot at zero count and otherwise shows the
 * sprite for the current weapon with the count.
 */
using UnityEngine;
using UnityEngine.UI;


public class Weapons_Slots_K_One_Player : MonoBehaviour
{
    public static Weapons_Slots_K_One_Player Instance;

    public Sprite[] spr;
    public Current_Weapon_Player_One_K currentWeaponOnePlayer;
    public GameObject ArrowSLot;

    public Text countArrow;

	// Use this for initialization
	void Start () {
        // Instance is assigned only in Start, so it is null for any caller that runs earlier.
        Instance = this;
    }
	
	// Update is called once per frame
	void Update () {

    }

    public void RefreshArrow(int count)
    {
        if (count == 0)
        {
            ArrowSLot.SetActive(false);
        }
        else
        {
            ArrowSLot.SetActive(true);
            // spr must have an entry for every current_weapon_id the player can hold.
            ArrowSLot.transform.GetComponent<Image>().sprite = spr[currentWeaponOnePlayer.current_weapon_id];
            countArrow.text = count.ToString();
        }
    }
}
