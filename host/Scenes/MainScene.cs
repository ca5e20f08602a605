// "[3]MainScene": the main menu.
using UnityEngine;

public static partial class Scenes
{
    public static void MainScene()
    {
        Colours(Build.MainCamera());
        var canvas = Build.Ui("Canvas");
        canvas.AddComponent<Canvas>();
        var main = Build.Ui("Main_Panel", canvas.transform);
        main.SetActive(false);
        var shop = Build.Ui("Shop_Panel", canvas.transform);
        shop.SetActive(false);
        var sc = Build.Add<Scene0Controller>("Scene0Controller");
        sc.main_Panel = main;
        sc.shop_panel = shop;
        Menu3(canvas.transform, main, shop);
        Menu4(canvas.transform, main, shop);
        Menu5(canvas.transform, main, shop);
        Menu6(canvas.transform, main, shop);
        Menu7(canvas.transform, main, shop);
    }

    // The menu's parts: 3 navigation, settings, sound and info; 4 shop and stickman; 5 ads, purchases and coin shop;
    // 6 daily reward, cloud, leaderboard, share; 7 the background battle.
    static partial void Menu3(Transform canvas, GameObject main, GameObject shop);
    static partial void Menu4(Transform canvas, GameObject main, GameObject shop);
    static partial void Menu5(Transform canvas, GameObject main, GameObject shop);
    static partial void Menu6(Transform canvas, GameObject main, GameObject shop);
    static partial void Menu7(Transform canvas, GameObject main, GameObject shop);
}
