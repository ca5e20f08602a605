// "[3]MainScene": the main menu.
using UnityEngine;

public static partial class Scenes
{
    public static void MainScene()
    {
        Build.MainCamera();
        var canvas = Build.Ui("Canvas");
        canvas.AddComponent<Canvas>();
        var main = Build.Ui("Main_Panel", canvas.transform);
        main.SetActive(false);
        var shop = Build.Ui("Shop_Panel", canvas.transform);
        shop.SetActive(false);
        var sc = Build.Add<Scene0Controller>("Scene0Controller");
        sc.main_Panel = main;
        sc.shop_panel = shop;
    }
}
