// The loading scene: Init_Controller with its slider, and the services that live across scenes.
using Assets.All_Scripts;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Loading()
    {
        Services();
        Build.MainCamera();
        var canvas = Build.Ui("Canvas");
        canvas.AddComponent<Canvas>();
        var slider = Build.Slider("LoadingSlider", canvas.transform, 0f, 100f);
        Build.Set(Build.Add<Init_Controller>("Init_Controller"), "LoadingSlider", slider);
    }

    /// <summary>The objects that live across scenes; each keeps its first instance.</summary>
    public static void Services()
    {
        Build.Add<SELNONO_ScenesLoader>("SELNONO_ScenesLoader");
        Build.Add<Status_Scene>("Status_Scene");
        ServicesAnalyticsMusicBackdropAndManagers();
        ServicesAdsAndStore();
        ServicesCloudSaveAndReminder();
    }

    static partial void ServicesAnalyticsMusicBackdropAndManagers();
    static partial void ServicesAdsAndStore();
    static partial void ServicesCloudSaveAndReminder();
}
