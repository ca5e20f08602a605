// "[3]MainScene": the main menu.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the menu's camera and canvas and the two panels, hands the panels to
    /// Scene0Controller, then runs the five part builders in order.
    /// </summary>
    public static void MainScene()
    {
        Colours(Build.MainCamera());
        var canvas = Build.Ui("Canvas");
        canvas.AddComponent<Canvas>();
        var main = Build.Ui("Main_Panel", canvas.transform);
        // Both panels are created inactive.
        main.SetActive(false);
        var shop = Build.Ui("Shop_Panel", canvas.transform);
        shop.SetActive(false);
        var sc = Build.Add<Scene0Controller>("Scene0Controller");
        sc.main_Panel = main;
        sc.shop_panel = shop;
        MenuNavigationAndSettings(canvas.transform, main, shop);
        MenuShopAndStickman(canvas.transform, main, shop);
        // MenuAdsAndPurchases looks up a MainMenu with FindObjectOfType, so one must exist before
        // this call runs.
        MenuAdsAndPurchases(canvas.transform, main, shop);
        MenuLeaderboardShareAndDailyReward(canvas.transform, main, shop);
        MenuBackgroundBattle(canvas.transform, main, shop);
    }

    // The menu's parts, each built in the file of its name.
    static partial void MenuNavigationAndSettings(Transform canvas, GameObject main, GameObject shop);
    /// <summary>
    /// Each part builder receives the canvas and both panels.
    /// </summary>
    static partial void MenuShopAndStickman(Transform canvas, GameObject main, GameObject shop);
    static partial void MenuAdsAndPurchases(Transform canvas, GameObject main, GameObject shop);
    static partial void MenuLeaderboardShareAndDailyReward(Transform canvas, GameObject main, GameObject shop);
    static partial void MenuBackgroundBattle(Transform canvas, GameObject main, GameObject shop);
}
