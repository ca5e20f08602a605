// "[3]MainScene": banners, the coin shop (a prefab the spawner opens), the No-Ads offer, the items
// shown only while ads are on, and the item-pack window.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void MenuAdsAndPurchases(Transform canvas, GameObject main, GameObject shop)
    {
        // The coin shop is built on a prefab, not in the scene; CoinsShopSpawner receives it as
        // ShopPrefab and the shop button calls OpenShop.
        Build.Add<Banners_Controller>("Banners_Controller");

        var coinsShop = Engine.Prefab("CoinsShop");
        var c = coinsShop.AddComponent<CoinsShopController>();
        var t = coinsShop.transform;
        Build.Set(c, "BgImage", Build.Image("Bg", t));
        var weekend = Build.Ui("WeekendOffers", t);
        var weekday = Build.Ui("WeekdayOffers", t);
        // Weekend and weekday offers are separate groups, each wrapped in a one-element array.
        Build.Set(c, "Weekends", new[] { weekend });
        Build.Set(c, "NoWeekends", new[] { weekday });
        Build.Set(c, "WatchAdButton", PrefabButton("WatchAd", t, c));
        Build.Set(c, "WatchAdTimer", Build.Text("WatchAdTimer", t));
        Build.Set(c, "YouGotWindow", Build.Text("YouGotWindow", t, "You got").gameObject);
        // These seven buttons sit directly on the shop; the regular and discounted 15000 and 50000
        // offers go under the weekday and weekend groups.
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

        // The No-Ads window starts inactive; NoAdsButton opens it at the regular price.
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
        var noAdsButton = Build.Button("NoAdsButton", main.transform, noAds.ShowRegular);
        noAdsButton.gameObject.AddComponent<NoAdsItems>();
        // The lookup needs an existing MainMenu; the button is stored as its No_Ads field and also
        // calls Click_Button_No_Ads.
        var menu = UnityEngine.Object.FindObjectOfType<MainMenu>();
        Build.Set(menu, "No_Ads", noAdsButton.gameObject);
        noAdsButton.onClick.AddListener(menu.Click_Button_No_Ads);

        var packs = Build.Add<ItemsPacksController>("ItemsPacksController", canvas);
        var packsButton = Build.Button("PacksButton", main.transform, packs.Show);
        Build.Text("PackName", packsButton.transform);
        var packsWindow = Build.Ui("PacksWindow", canvas);
        var tabs = packsWindow.AddComponent<ToggleGroup>();
        // PackViewInfo is a private nested type of ItemsPacksController, so the list type and its
        // items are built and filled through reflection.
        var infoType = typeof(ItemsPacksController).GetNestedType("PackViewInfo", BindingFlags.NonPublic);
        var infos = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(infoType));
        foreach (var id in new[] { "pack_hunter", "pack_warrior" })
        {
            var content = Build.Ui("Pack_" + id, packsWindow.transform);
            content.SetActive(false);
            // Each foreach iteration has its own content variable, so each BuyPack button passes
            // its own pack's content.
            Build.Button("BuyPack", content.transform, () => packs.BuyPack(content));
            // The tab's value change drives SetActive on its content, and the shared ToggleGroup
            // links the tabs of both packs.
            var tab = Build.Toggle("Tab_" + id, packsWindow.transform, false, content.SetActive);
            tab.group = tabs;
            var info = Activator.CreateInstance(infoType, true);
            infoType.GetField("ID").SetValue(info, id);
            infoType.GetField("Icon").SetValue(info, new Sprite { name = id });
            infoType.GetField("ToggleTab").SetValue(info, tab);
            infoType.GetField("Content").SetValue(info, content);
            infos.Add(info);
        }
        Build.Button("ClosePacks", packsWindow.transform, packs.Hide);
        Build.Set(packs, "ContentHolder", packsWindow);
        Build.Set(packs, "PacksButton", packsButton.gameObject);
        // The controller receives the list of both pack infos, one for "pack_hunter" and one for
        // "pack_warrior".
        Build.Set(packs, "Packs", infos);
    }

    // A button inside a prefab whose click the prefab file sends to METHOD of its script: on each copy, to that copy's script.
    static GameObject PrefabButton(string method, Transform parent, MonoBehaviour target)
    {
        var b = Build.Button(method, parent);
        // Only the target is stored on the button; the method name is the button's own name, given
        // as method.
        Build.Set(b.gameObject.AddComponent<PrefabListener>(), "Target", target);
        return b.gameObject;
    }
}

/// <summary>
/// Makes a button inside a prefab call a method by name on its Target's object.
/// </summary>
public class PrefabListener : MonoBehaviour
{
    public MonoBehaviour Target;

    void Awake()
    {
        // Target and name are read when the button is clicked, not in Awake, so the call goes to
        // whatever Target holds at that time.
        GetComponent<Button>().onClick.AddListener(() => Engine.SendToScripts(Target.gameObject, name));
    }
}
