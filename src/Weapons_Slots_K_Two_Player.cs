using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Mirrors the player-one slot for player two. Despite its name, currentWeaponOnePlayer holds the
/// Current_Weapon_Player_Two_K component.
/// </summary>
public class Weapons_Slots_K_Two_Player : MonoBehaviour
{
    public static Weapons_Slots_K_Two_Player Instance;

    public Sprite[] spr;
    public Current_Weapon_Player_Two_K currentWeaponOnePlayer;
    public GameObject ArrowSLot;

    public Text countArrow;

    // Use this for initialization
    void Start()
    {
        // Instance is null until Start has run.
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {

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
            // The sprite is chosen by the player-two weapon id, so spr must cover all of its ids.
            ArrowSLot.transform.GetComponent<Image>().sprite = spr[currentWeaponOnePlayer.current_weapon_id];
            countArrow.text = count.ToString();
        }
    }
}
