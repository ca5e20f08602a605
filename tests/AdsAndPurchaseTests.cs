/*
 * Drives the game from its menu by scripted taps and waits, then checks coins, saved preferences,
 * which windows exist and how many interstitials were shown. The cases cover the rewarded ad and
 * its five-minute wait, purchases left unpaid, paid coin, no-ads and item packs, the discount
 * offered with the fifth interstitial, the interstitial shown when the duel scene loads and the
 * store query at launch. Paid cases set OpenIAB.TestPaid before tapping buy.
 */
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsAndPurchaseTests : GameTest
{
    /// <summary>
    /// Launch, then wait 3.2 seconds before the first tap. Most tests here start from this point.
    /// </summary>
    void Menu() { Launch(); Run("wait 3.2"); }

    [Fact]
    public void WatchingAnAdGives200CoinsThenAFiveMinuteWait()
    {
        Menu();
        Run("tap CoinsShopButton", "tap WatchAd");
        Assert.Equal(200, PlayerInventory.money_count);
        Assert.NotNull(Find("YouGotWindow"));
        Assert.Null(Find("WatchAd"));
        // Just after watching, the countdown from 05:00 reads 04:5x, so the wait has begun and the
        // watch button is gone.
        Assert.StartsWith("Next Ad in:\n04:5", Text("WatchAdTimer"));
        Run("wait 3.1", "tap Close", "tap CoinsShopButton");
        Assert.Null(Find("YouGotWindow"));
        Assert.Null(Find("WatchAd"));
        // After 3.1 more seconds and reopening the shop, the button stays hidden and the countdown
        // still reads 04:5x.
        Assert.StartsWith("Next Ad in:\n04:5", Text("WatchAdTimer"));
    }

    [Fact]
    public void UnpaidPurchasesLeaveCoinsAndAdsAsTheyWere()
    {
        Menu();
        Run("tap CoinsShopButton", "tap Buy1000", "tap Buy5000000", "tap BuyNoAds", "tap Close", "tap PacksButton", "tap BuyPack");
        Assert.NotNull(Find("BuyPack"));
        Run("tap ClosePacks", "tap NoAdsButton", "tap BuyRegular");
        Assert.Equal(0, PlayerInventory.money_count);
        // Helmets 5 and 8 come with the two item packs, so neither pack was granted.
        Assert.Equal(0, PlayerPrefs.GetInt("helmet_5") + PlayerPrefs.GetInt("helmet_8"));
        Assert.Equal(0, PlayerPrefs.GetFloat("local_savedCoins"));
        Assert.Equal(0, PlayerPrefs.GetInt("AdmobDisabled"));
        Assert.NotNull(Find("NoAdsWindow"));
        Run("tap CloseNoAds");
        Assert.NotNull(Find("NoAdsButton"));
        SELNONO_ScenesLoader.Instance.Load_Scene("[3]MainScene", true);
        // With no-ads unpaid, loading the main scene shows one interstitial.
        Assert.Equal(1, Start_Admob.NumOfIntersShowed);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PaidCoinPackCreditsTheCoinsAndBacksThemUpInTheCloud()
    {
        Menu();
        OpenIAB.TestPaid = true;
        Run("tap CoinsShopButton", "tap Buy5000000");
        Assert.Equal(5000000, PlayerInventory.money_count);
        // The purchased coins are also written to local_savedCoins, while bufLocal_savedCoins
        // stays zero.
        Assert.Equal(5000000f, PlayerPrefs.GetFloat("local_savedCoins"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("bufLocal_savedCoins"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PaidNoAdsTurnsAdsOffForGood()
    {
        Menu();
        OpenIAB.TestPaid = true;
        Run("tap NoAdsButton", "tap BuyRegular");
        Assert.Null(Find("NoAdsButton"));
        Assert.Null(Find("NoAdsWindow"));
        Assert.Equal(1, PlayerPrefs.GetInt("AdmobDisabled"));
        Assert.False(Unity_PurchaiseIAP.Instance.Status_Admob_Purchase);
        SELNONO_ScenesLoader.Instance.Load_Scene("[3]MainScene", true);
        Run("wait 0.1");
        Assert.Equal(0, Start_Admob.NumOfIntersShowed);
        Assert.Null(Find("NoAdsButton"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EveryFifthInterstitialOffersTheDiscount()
    {
        Menu();
        for (int i = 1; i <= 5; i++)
        {
            SELNONO_ScenesLoader.Instance.Load_Scene("[3]MainScene", true);
            Run("wait 0.1");
            // Only the fifth load brings up the discount window.
            Assert.Equal(i == 5, Find("DiscountPrice") != null);
            Run("wait 10");
        }
        Assert.Equal(5, Start_Admob.NumOfIntersShowed);
        OpenIAB.TestPaid = true;
        // With payments on, the discounted no-ads purchase logs the Buy_ADS event, adds 2000 coins
        // and disables ads.
        Assert.Contains("Analytics: Buy_ADS", Logged("tap BuyDiscounted"));
        Assert.Equal(2000, PlayerInventory.money_count);
        Assert.Null(Find("NoAdsWindow"));
        Assert.Equal(1, PlayerPrefs.GetInt("AdmobDisabled"));
    }

    [Fact]
    public void TheDuelNamedByTheBannersControllerOpensWithAnInterstitial()
    {
        Menu();
        Run("wait 11");
        int before = Start_Admob.NumOfIntersShowed;
        SELNONO_ScenesLoader.Instance.Load_Scene("Two_Player_On_A_One_Screen", false);
        Run("wait 0.5");
        // Loading the duel scene adds exactly one interstitial to the count taken before it.
        Assert.Equal(before + 1, Start_Admob.NumOfIntersShowed);
    }

    [Fact]
    public void LaunchQueriesTheStoreOnceAndAdsStayOnWhenNothingWasBought()
    {
        Launch();
        Run("wait 8.5");
        Assert.Equal(1, PlayerPrefs.GetInt("query_inventory"));
        Assert.True(Unity_PurchaiseIAP.Instance.Status_Admob_Purchase);
        Assert.True(Status_Purchase.Instance.Status_Admob_Purchase);
    }

    [Fact]
    public void PaidItemPackGrantsBothItemsAndItsCoinsAndOffersTheOtherPack()
    {
        Menu();
        OpenIAB.TestPaid = true;
        // The pack on offer is read before buying. Hunter gives bow_3, helmet 5 and 1000 coins.
        // Otherwise the purchase gives spear_4, helmet 8 and 2000 coins. Either way, the other
        // pack is offered next.
        var hunter = Text("PackName") == "Hunter pack";
        Run("tap PacksButton", "tap BuyPack");
        Assert.Equal(hunter ? 1000 : 2000, PlayerInventory.money_count);
        Assert.Equal(1, PlayerPrefs.GetInt(hunter ? "bow_3" : "spear_4"));
        Assert.Equal(hunter ? 5 : 8, PlayerInventory.current_helmet_id);
        Assert.Null(Find("BuyPack"));
        Assert.Equal(hunter ? "Warrior pack" : "Hunter pack", Text("PackName"));
        Assert.Empty(Engine.Errors);
    }
}
