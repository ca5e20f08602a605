// Coins, the shop's panels, locks, the weapon slots, skills and the menu stickman ("[3]MainScene", group C).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    // The menu with the shop open and this many coins in the wallet.
    private void Shop(int coins)
    {
        Launch("[3]MainScene");
        Run("wait 0.1");
        PlayerInventory.money_count = coins;
        Run("tap Button_Shop", "wait 0.1");
    }

    private void Relaunch(int coins)
    {
        Run("quit");
        Shop(coins);
    }

    private static EquipOnPlayer Stickman { get { return Object.FindObjectOfType<EquipOnPlayer>(); } }

    // The label follows the wallet and the wallet is saved.
    [Fact]
    public void CoinLabelFollowsTheWalletAcrossARelaunch()
    {
        Shop(1234);
        Assert.Equal("1234", Text("Coins_Text"));
        Run("quit");
        Launch("[3]MainScene");
        Run("wait 0.1");
        Assert.Equal("1234", Text("Coins_Text"));
        Assert.Empty(Engine.Errors);
    }

    // With enough coins: the price is taken once, the bow is owned, equipped and on the stickman.
    [Fact]
    public void BuyingABowTakesItsPriceAndEquipsIt()
    {
        Shop(2200);
        Run("tap Bow_Buy_2", "tap Bow_Buy_2");
        Assert.Equal("1200", Text("Coins_Text"));
        Assert.Equal(1, PlayerPrefs.GetInt("bow_2"));
        Assert.Equal(2, PlayerPrefs.GetInt("current_bow_id"));
        Assert.Null(Find("Bow_Equip_2"));
        Assert.NotNull(Find("Bow_Equip_0"));
        Assert.Same(Stickman.bows[2], Stickman.player_bow_spr_rnd.sprite);
        Assert.Empty(Engine.Errors);
    }

    // With too few coins: nothing is bought and the coin indicator pulses.
    [Fact]
    public void TooFewCoinsBuyNothingAndPulseTheCoins()
    {
        Shop(999);
        Run("tap Bow_Buy_2", "wait 0.2");
        Assert.Equal("999", Text("Coins_Text"));
        Assert.Equal(0, PlayerPrefs.GetInt("bow_2"));
        Assert.True(Find("Coins").transform.localScale.x > 1.01f);
        Run("wait 1.2");
        Assert.Equal(1f, Find("Coins").transform.localScale.x, 2);
        Assert.Empty(Engine.Errors);
    }

    // Second weapon: a bought spear becomes the saved second weapon, with its icon, after a relaunch too.
    [Fact]
    public void ABoughtSpearIsTheSecondWeaponAfterARelaunch()
    {
        Shop(5000);
        Run("tap Spear_Buy_3");
        Assert.Equal(3800, PlayerInventory.money_count);
        Relaunch(3800);
        Assert.Equal(1, PlayerInventory.player_second_weapon);
        Assert.Equal(3, PlayerInventory.current_spear_id);
        Assert.Equal("Prefabs/Spears/Icons/spear_3", Stickman.second_weapon_img.sprite.name);
        Assert.False(Find("Spear_Equip_3").GetComponent<Button>().enabled);
        Assert.Empty(Engine.Errors);
    }

    // Equipping an owned helmet puts it on the stickman's head; helmet 35 brings the snow.
    [Fact]
    public void EquippingAnOwnedHelmetPutsItOnTheHead()
    {
        PlayerPrefs.SetInt("helmet_35", 1);
        Shop(1000);
        Run("tap Helmet_Buy_1");
        var head = Stickman.player_head;
        Assert.True(head.GetComponentInChildren<HelmetController>().is_on_player);
        Run("tap Helmet_Equip_35", "wait 0.1");
        Assert.Equal(35, PlayerPrefs.GetInt("current_helmet_id"));
        Assert.Single(head.GetComponentsInChildren<HelmetController>());
        Assert.NotNull(Find("Snow"));
        Run("tap Helmet_Equip_0", "wait 0.1");
        Assert.Empty(head.GetComponentsInChildren<HelmetController>());
        Assert.Null(Find("Snow"));
        Assert.Empty(Engine.Errors);
    }

    // Equipping one second weapon clears the highlight of the one equipped before.
    [Fact]
    public void EquippingASecondWeaponClearsTheOthersHighlight()
    {
        Shop(0);
        Run("tap Shuriken_Equip_0", "tap Axe_Equip_0");
        Assert.True(Find("Shuriken_Equip_0").GetComponent<Button>().enabled);
        Assert.Equal(Color.white, Find("Shuriken_Equip_0").transform.parent.GetComponent<Image>().color);
        Run("tap Spear_Equip_0");
        Assert.True(Find("Axe_Equip_0").GetComponent<Button>().enabled);
        Assert.Equal(Color.white, Find("Axe_Equip_0").transform.parent.GetComponent<Image>().color);
    }

    // A slot stays locked below its best-score target, unless the item is owned or the score is reached.
    [Fact]
    public void BestScoreLocksOpenAtTheTargetOrForAnOwnedItem()
    {
        PlayerPrefs.SetInt("best_score", 60);
        PlayerPrefs.SetInt("bow_10", 1);
        Shop(0);
        Assert.Null(Find("Bow_Lock_9"));
        Assert.Null(Find("Bow_Lock_10"));
        Assert.Equal("Best score: 60/120", Text("Spear_Lock_Text_13"));
        Assert.Null(Find("Spear_Buy_13"));
        Assert.Equal("Hit 0/10", Text("Helmet_Lock_Text_5"));
        Assert.Equal("Make 0/10", Text("Helmet_Lock_Text_7"));
    }

    // In debug: every lock is open.
    [Fact]
    public void DebugOpensEveryLock()
    {
        Launch("[3]MainScene");
        Run("wait 0.1");
        GlobalVariables.IsDebug = true;
        Run("tap Button_Shop", "wait 0.1");
        Assert.Null(Find("Helmet_Lock_7"));
        Assert.NotNull(Find("Helmet_Buy_7"));
        Assert.Null(Find("Bow_Lock_10"));
    }

    // Bought arrows go into the first empty slot of two; a third kind finds none; a slot empties on delete; the plain
    // arrows' slot has no delete button.
    [Fact]
    public void BoughtArrowsFillTheTwoSlots()
    {
        Shop(1000);
        Run("tap Arrow_Buy_1", "tap Arrow_Buy_2", "tap Arrow_Buy_3");
        Assert.Equal("x 5", Text("Arrow_Count_3"));
        Assert.Equal(550, PlayerInventory.money_count);
        Assert.Equal(5, PlayerPrefs.GetInt("weapon_count_3"));
        Assert.Equal(1, PlayerPrefs.GetInt("weapon_slots_1"));
        Assert.Equal(2, PlayerPrefs.GetInt("weapon_slots_2"));
        Assert.Null(Find("Weapon_Slot_Delete_0"));
        Run("tap Weapon_Slot_Delete_1", "tap Arrow_Equip_3");
        Assert.Equal(3, PlayerPrefs.GetInt("weapon_slots_1"));
        Relaunch(550);
        Assert.Same(Stickman.icons_of_all_weapons[3], Find("Weapon_Slot_1").GetComponent<Image>().sprite);
        Assert.Empty(Engine.Errors);
    }

    // A bought skill is saved as the current one and shown in the menu; none is free.
    [Fact]
    public void ABoughtSkillBecomesTheCurrentOne()
    {
        Shop(1500);
        Run("tap Skill_Buy_1");
        Assert.Equal(500, PlayerInventory.money_count);
        Assert.Equal(1, PlayerPrefs.GetInt("current_protective_skill"));
        Assert.Same(Stickman.skill_sprites[1], Stickman.current_skill.sprite);
        Assert.Null(Find("Skill_Equip_1"));
        Run("tap Skill_Buy_0");
        Assert.Equal(1, PlayerPrefs.GetInt("current_protective_skill"));
        Assert.Equal(0, PlayerPrefs.GetInt("protective_skill_0"));
    }

    // The stickman fires an arrow at a drag, and after switching to the spear throws it.
    [Fact]
    public void TheStickmanShootsAndThrowsTheSpear()
    {
        Shop(400);
        Run("tap Shop_Back", "drag 1300 540 1000 500", "wait 0.1");
        Assert.NotNull(Find("menu_arrow(Clone)"));
        Run("tap Button_Shop", "tap Spear_Buy_1", "tap Spear_Equip_0", "tap Shop_Back", "wait 1");
        Assert.Equal(PlayerWeaponController_0.weapons_type.spear, Object.FindObjectOfType<PlayerWeaponController_0>().current_weapon_type);
        Run("drag 1300 540 1000 500", "wait 0.5");
        Assert.NotNull(Find("spear_0(Clone)"));
        Run("tap Button_Shop", "tap Shuriken_Equip_0", "tap Shop_Back", "wait 1", "drag 1300 540 1000 500", "wait 0.5");
        Assert.NotNull(Find("shuriken_0(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    // Coming back to the menu in the same launch reads the inventory afresh.
    [Fact]
    public void ReturningToTheMenuReadsTheInventoryAfresh()
    {
        Shop(0);
        UnityEngine.SceneManagement.SceneManager.LoadScene("[3]MainScene");
        Run("wait 0.1", "tap Button_Shop", "wait 0.1");
        Assert.Equal(11, PlayerInventory.bows.Count);
        Assert.Equal(36, PlayerInventory.helmets.Count);
        Assert.Empty(Engine.Errors);
    }

    // The second weapon a daily reward or a pack equips is saved with it.
    [Fact]
    public void AnItemEquippedOutsideTheShopKeepsItsSecondWeaponAfterARelaunch()
    {
        Shop(0);
        PlayerInventory.EquipItem("axe_2");
        Relaunch(0);
        Assert.Equal(3, PlayerInventory.player_second_weapon);
        Assert.Equal("Prefabs/Axes/Icons/axe_2", Stickman.second_weapon_img.sprite.name);
    }

    // Bow 7 lengthens the aiming arc; with helmet 33 it turns red.
    [Fact]
    public void Bow7AndHelmet33ChangeTheAimingArc()
    {
        PlayerPrefs.SetInt("bow_7", 1);
        PlayerPrefs.SetInt("helmet_33", 1);
        Shop(0);
        Run("tap Bow_Equip_7");
        Assert.Equal(15, AimTips.instance.numOfTrajectoryPoints);
        Assert.False(AimTips.instance.use_red_line);
        Run("tap Helmet_Equip_33");
        Assert.True(AimTips.instance.use_red_line);
    }

    // A kill's coin reward pops up "+N" over the level's canvas.
    [Fact]
    public void CoinsAddedInTheLevelPopUpAsText()
    {
        Launch("level1");
        Run("wait 0.1");
        GameInventoryPanel.instance.AddCoins(7);
        Assert.Equal("+7", Find("FloatingText(Clone)").GetComponentInChildren<Text>().text);
        Run("wait 1.2");
        Assert.Null(Find("FloatingText(Clone)"));
    }
}
