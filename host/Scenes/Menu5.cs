// Part 5's share of "[3]MainScene": banners, the coin shop (a prefab the spawner opens), the No-Ads offer and the
// items shown only while ads are on.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void Menu5(Transform canvas, GameObject main, GameObject shop)
    {
        Build.Add<Banners_Controller>("Banners_Controller");

        var coinsShop = Engine.Prefab("CoinsShop");
        var c = coinsShop.AddComponent<CoinsShopController>();
        var t = coinsShop.transform;
        Build.Set(c, "BgImage", Build.Image("Bg", t));
        var weekend = Build.Ui("WeekendOffers", t);
        var weekday = Build.Ui("WeekdayOffers", t);
        Build.Set(c, "Weekends", new[] { weekend });
        Build.Set(c, "NoWeekends", new[] { weekday });
        Build.Set(c, "WatchAdButton", PrefabButton("WatchAd", t, c));
        Build.Set(c, "WatchAdTimer", Build.Text("WatchAdTimer", t));
        Build.Set(c, "YouGotWindow", Build.Text("YouGotWindow", t, "You got").gameObject);
        foreach (var m in new[] { "Buy1000", "Buy5000", "Buy100000", "Buy250000", "Buy5000000", "BuyNoAds", "Close" })
            PrefabButton(m, t, c);
        PrefabButton("Buy15000", weekday.transform, c);
        PrefabButton("Buy50000", weekday.transform, c);
        PrefabButton("Buy15000_Discount", weekend.transform, c);
        PrefabButton("Buy50000_Discount", weekend.transform, c);
        var spawner = Build.Add<CoinsShopSpawner>("CoinsShopSpawner", main.transform);
        Build.Set(spawner, "ShopPrefab", coinsShop);
        Build.Button("CoinsShopButton", main.transform, spawner.OpenShop);
        Build.Ui("WeekendSale", main.transform).AddComponent<ShowInWeekend>();

        var noAds = Build.Add<BuyNoAdsController>("BuyNoAdsController", canvas);
        var holder = Build.Ui("NoAdsWindow", canvas);
        var regular = Build.Ui("RegularPrice", holder.transform);
        var discount = Build.Ui("DiscountPrice", holder.transform);
        Build.Button("BuyRegular", regular.transform, noAds.BuyRegular);
        Build.Button("BuyDiscounted", discount.transform, noAds.BuyDiscounted);
        Build.Button("CloseNoAds", holder.transform, noAds.Close);
        Build.Set(noAds, "Holder", holder);
        Build.Set(noAds, "RegularPrice", regular);
        Build.Set(noAds, "DiscountPrice", discount);
        holder.AddComponent<NoAdsItems>();
        holder.SetActive(false);
        Build.Button("NoAdsButton", main.transform, noAds.ShowRegular).gameObject.AddComponent<NoAdsItems>();
    }

    // A button inside a prefab whose click the prefab file sends to METHOD of its script: on each copy, to that copy's script.
    static GameObject PrefabButton(string method, Transform parent, MonoBehaviour target)
    {
        var b = Build.Button(method, parent);
        Build.Set(b.gameObject.AddComponent<PrefabListener>(), "Target", target);
        return b.gameObject;
    }
}

public class PrefabListener : MonoBehaviour
{
    public MonoBehaviour Target;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => Engine.SendToScripts(Target.gameObject, name));
    }
}
