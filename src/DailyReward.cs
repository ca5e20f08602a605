/*
 * Drives one tile of a daily reward calendar: each tile knows its day number and either a coin
 * amount or an item id. RewardingDay is the shared, persisted index of the next day to claim, so
 * Init colours a tile as claimed, today or future by comparing against it and records the today
 * tile in Current. Claim advances RewardingDay and grants whatever the tile currently shows,
 * either buying, equipping and spawning the item or adding coins. Init must run before Claim,
 * because it caches the equipper and weapon controller and decides which reward object is active.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UniArmy;

public class DailyReward : MonoBehaviour
{
    public int Reward;
    public string ItemId;

    [SerializeField] private Text HeaderTF;
    [SerializeField] private Color[] TextColors;
    [SerializeField] private Image Circle;
    [SerializeField] private Color[] CircleColors;
    [SerializeField] private bool _isSpear;

    public GameObject MoneyReward;
    public GameObject ItemReward;

    /// <summary>
    /// The tile whose day equals RewardingDay, set by the most recent Init that matched; it keeps
    /// any earlier value if no tile matched.
    /// </summary>
    public static DailyReward Current;

    private static int _rewardingDay = -1;
    /// <summary>
    /// Lazily read from Storage once and cached; a stored 0 is replaced by 1 and written back, so
    /// days are counted from 1.
    /// </summary>
    public static int RewardingDay
    {
        get
        {
            if (_rewardingDay < 0)
            {
                _rewardingDay = Storage.GetInt("rd");

                if (_rewardingDay == 0)
                {
                    _rewardingDay = 1;
                    Storage.SetInt("rd", 1);
                }
            }

            return _rewardingDay;
        }
        set
        {
            // Updates the cache and persists the new value in one step.
            Storage.SetInt("rd", _rewardingDay = value);
        }
    }

    private int _day;

    private static EquipOnPlayer _equipper;
    private static PlayerWeaponController_0 _weaponController;

    /// <summary>
    /// Example with RewardingDay 3: Init(2) shows "Claimed", Init(3) shows "Today" and becomes
    /// Current, Init(4) shows "Day 4".
    /// </summary>
    public void Init(int thisDay)
    {
        if (_equipper == null)
            _equipper = FindObjectOfType<EquipOnPlayer>();

        if (_weaponController == null)
            _weaponController = FindObjectOfType<PlayerWeaponController_0>();

        _day = thisDay;

        var showMoney = true;

        // With an item id, money is shown only while the PlayerPrefs value under that id is 1;
        // otherwise the item is offered.
        if (!string.IsNullOrEmpty(ItemId))
            showMoney = PlayerPrefs.GetInt(ItemId) == 1;

        // TextColors and CircleColors are indexed 0 to 2, for claimed, today and future, so both
        // need at least three entries.
        if (thisDay < RewardingDay)
        {
            HeaderTF.text = "Claimed";
            HeaderTF.color = TextColors[0];
            Circle.color = CircleColors[0];

            // A past day whose item was actually granted keeps showing the item rather than coins,
            // using the flag written by Claim.
            if (!string.IsNullOrEmpty(ItemId) && Storage.GetBool("itemDay_" + _day))
            {
                showMoney = false;
            }
        }
        else if (thisDay > RewardingDay)
        {
            HeaderTF.text = "Day " + thisDay;
            HeaderTF.color = TextColors[2];
            Circle.color = CircleColors[2];
        }
        else
        {
            HeaderTF.text = "Today";
            HeaderTF.color = TextColors[1];
            Circle.color = CircleColors[1];
            Current = this;
        }

        if (showMoney)
        {
            MoneyReward.SetActive(true);
            ItemReward.SetActive(false);
            MoneyReward.GetComponentInChildren<Text>().text = Reward.ToString();
        }
        else
        {
            MoneyReward.SetActive(false);
            ItemReward.SetActive(true);
        }
    }

    /// <summary>
    /// The day counter is advanced before granting, so the grant's type depends only on which
    /// reward object Init activated.
    /// </summary>
    public void Claim()
    {
        RewardingDay++;

        // The itemDay flag stored here is what lets Init show this past day as an item later.
        if (ItemReward.activeSelf)
        {
            Storage.SetBool("itemDay_" + _day, true);
            PlayerInventory.BuyItem(ItemId);
            PlayerInventory.EquipItem(ItemId);

            // The item type is chosen by substring of the id; the weapon type is switched only
            // when the player currently holds the other weapon kind.
            if (ItemId.Contains("bow"))
            {
                _equipper.SpawnBow();

                if (_weaponController.current_weapon_type == PlayerWeaponController_0.weapons_type.spear)
                    _weaponController.ChangeWeaponTypeToBow();
            }
            else if (ItemId.Contains("spear"))
            {
                _equipper.SpawnSpear();

                if (_weaponController.current_weapon_type == PlayerWeaponController_0.weapons_type.bow)
                    _weaponController.ChangeWeaponTypeToSpear();
            }
            else if (ItemId.Contains("helmet"))
            {
                _equipper.SpawnHat();
            }
        }
        else
        {
            PlayerInventory.money_count += Reward;
            PlaySound.Coins();
        }
    }

    /// <summary>
    /// Removes every character that is not a digit, e.g. "1,250 coins" becomes "1250".
    /// </summary>
    public static string CleanNumber(string value)
    {
        return new Regex("[^\\d]").Replace(value, string.Empty);
    }
}
