/*
 * Tests the daily reward window. Each test launches into the menu and claims with the ClaimButton
 * tap. Between claims it lowers the "rdt" value in Storage by one, so the next launch offers the
 * following day. The tests check coins, items, the stored "rd" day and each day's header.
 */
using UnityEngine;
using Xunit;

public class DailyRewardTests : GameTest
{
    void Menu(bool relaunch = true)
    {
        // The first launch of a test has no running game to quit, so it passes false.
        if (relaunch) Run("quit");
        Launch();
        // 3.2 s is enough for the loading scene to hand over to the menu.
        Run("wait 3.2");
    }

    /// <summary>
    /// The header is the Text on the first child of the "Day&lt;n&gt;" object, for example "Day2"
    /// for day 2.
    /// </summary>
    static string Header(int day) { return Find("Day" + day).transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text; }

    [Fact]
    public void ClaimingTodayGivesItsCoinsAndTheWindowStaysShutUntilTheNextDay()
    {
        Menu(false);
        Assert.Equal("Today", Header(1));
        Assert.Equal("Day 2", Header(2));
        Run("tap ClaimButton");
        Assert.Equal(100, PlayerInventory.money_count);
        Assert.Null(Find("ClaimButton"));
        Menu();
        Assert.Null(Find("ClaimButton"));
        // Lowering "rdt" by one is what lets the relaunch below offer day 2.
        Storage.SetInt("rdt", Storage.GetInt("rdt") - 1);
        Menu();
        Assert.Equal("Claimed", Header(1));
        Assert.Equal("Today", Header(2));
        Run("tap ClaimButton");
        // Day 2 pays 200, since 300 − 100 from day 1 = 200.
        Assert.Equal(300, PlayerInventory.money_count);
        // After days 1 and 2 are claimed, "rd" reads 3, the day the next claim pays.
        Assert.Equal(3, Storage.GetInt("rd"));
    }

    [Fact]
    public void AnItemDayGrantsAndEquipsTheItemAndStillShowsItOnceClaimed()
    {
        Menu(false);
        Storage.SetInt("rd", 3);
        Menu();
        Run("tap ClaimButton");
        Assert.Equal(1, PlayerPrefs.GetInt("helmet_4"));
        Assert.Equal(4, PlayerInventory.current_helmet_id);
        // The item day pays no coins.
        Assert.Equal(0, PlayerInventory.money_count);
        Storage.SetInt("rdt", Storage.GetInt("rdt") - 1);
        Menu();
        Assert.Equal("Claimed", Header(3));
        Assert.True(Find("Day3").transform.Find("ItemReward").gameObject.activeSelf);
    }
}
