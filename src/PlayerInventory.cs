/*
 * Holds the player's money and equipment as static state shared across scenes and saves changes to
 * PlayerPrefs. Money is kept with a second copy multiplied by 13, and the getter returns 0 when
 * the two disagree. Setting money notifies OnMoneyChange subscribers and saves. BuyItem and
 * EquipItem choose the category by substrings of the item key and expect the lists to be filled by
 * LoadInventory first.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInventory
{
    /// <summary>
    /// -1 marks not yet loaded; after the first load the setter keeps it at 0 or above.
    /// </summary>
    private static int _money = -1;  // the real amount of player money
    private static int _andMoney; // coded version of the money (player will not be able to "cheat" money value)

    public static int money_count
    {
        get
        {
            if (_money < 0)
            {
                // Assigning through the setter loads the saved value once, which also fires
                // OnMoneyChange and writes the same value back.
                money_count = PlayerPrefs.GetInt("money_count");    // the first reference
            }
            // Trace: setting 40 stores _andMoney 520, and 520/13 is 40, so 40 is returned; if
            // either field changes alone the check fails and 0 is returned.
            return (_money == (_andMoney/13)) ? _money : 0;
        }
        set
        {
            _money = value;
            // The check value is computed before the clamp: setting -5 stores _money 0 and
            // _andMoney -65, so the check fails and the getter returns 0 either way.
            _andMoney = value * 13;

            if (_money < 0)
            {
                _money = 0;
            }

            if (OnMoneyChange != null)
            {
                OnMoneyChange(_money);
            }
            
            PlayerPrefs.SetInt("money_count", _money);
        }
    }

    public static event System.Action<int> OnMoneyChange;

    public static List<int> weapon_slots        = new List<int>();
    public static List<int> weapon_counts       = new List<int>();
    public static int       current_helmet_id   = 0;
    public static List<int> helmets             = new List<int>();
    public static int       current_bow_id      = 0;
    public static List<int> bows                = new List<int>();
    public static int       current_spear_id    = 0;
    public static List<int> spears              = new List<int>();
    public static int       current_shuriken_id = 0;
    public static List<int> shurikens           = new List<int>();
    public static int       current_axe_id      = 0;
    public static List<int> axes                = new List<int>();
    public static int       player_second_weapon = 0;
    public static int       current_protective_skill = 0;
    public static List<int> protective_skills   = new List<int>();

    [RuntimeInitializeOnLoadMethod]
    private static void Init()
    { }

    public static void BuyItem(string fullID)
    {
        // A key such as "helmet_3" is the one LoadInventory reads back, so the purchase survives a
        // reload; the list index must already exist.
        PlayerPrefs.SetInt(fullID, 1);              
        int id = ExtensionMethods.CleanInt(fullID);
        if (fullID.Contains("helmet")) helmets[id] = 1;
        if (fullID.Contains("bow"))    bows[id]    = 1;
        if (fullID.Contains("spear"))  spears[id]  = 1;
        if (fullID.Contains("shur"))   shurikens[id]= 1;
        if (fullID.Contains("axe"))    axes[id]    = 1;
    }
    public static void EquipItem(string fullID)
    {
        int id = fullID.CleanInt();
        if (fullID.Contains("helmet"))
        {
            PlayerPrefs.SetInt("current_helmet_id", id);
            current_helmet_id = id;
        }
        if (fullID.Contains("bow"))
        {
            PlayerPrefs.SetInt("current_bow_id", id);
            current_bow_id = id;
        }
        if (fullID.Contains("spear"))
        {
            current_spear_id = id;
            PlayerPrefs.SetInt("current_spear_id", id);
            // Equipping a spear, shuriken or axe selects it as second weapon 1, 2 or 3; helmets
            // and bows re-save the current value unchanged.
            player_second_weapon = 1;
        }
        if (fullID.Contains("shur"))
        {
            current_shuriken_id = id;
            PlayerPrefs.SetInt("current_shuriken_id", id);
            player_second_weapon = 2;
        }
        if (fullID.Contains("axe"))
        {
            current_axe_id = id;
            PlayerPrefs.SetInt("current_axe_id", id);
            player_second_weapon = 3;
        }
        PlayerPrefs.SetInt("player_second_weapon", player_second_weapon);
    }
}
