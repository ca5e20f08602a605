// Part 5's services that live across scenes: ads, store, purchase status, billing, the banner plate, and the managers
// of packs, popups and rewarded videos (with the sound player they use).
using System.Collections.Generic;
using UniArmy;
using UnityEngine;

public static partial class Scenes
{
    static partial void Services5()
    {
        Build.Add<Start_Admob>("Start_Admob");
        Build.Add<Unity_PurchaiseIAP>("Unity_PurchaiseIAP");
        Build.Add<Status_Purchase>("Status_Purchase");
        Build.Add<My_BillingManager_Controller>("My_BillingManager_Controller");
        var plashka = Build.Add<Plashka_Controller>("Plashka_Controller");
        Build.Set(plashka, "Plashka", Build.Image("Plashka", plashka.transform));

        // The holder gathers its managers when it wakes, so they come first.
        var holder = Build.Obj("ManagersHolder");
        Build.Set(Build.Add<PacksManager>("PacksManager", holder.transform), "Packs", new List<PackInfo>
        {
            new PackInfo { Name = "Hunter pack", ID = "pack_hunter", HelmetID = "helmet_5", WeaponID = "bow_3", Coins = 1000 },
            new PackInfo { Name = "Warrior pack", ID = "pack_warrior", HelmetID = "helmet_8", WeaponID = "spear_4", Coins = 2000 },
        });
        var popups = Build.Add<PopupsManager>("PopupsManager", holder.transform);
        Build.Set(popups, "CoinsPopup", Engine.Prefab("CoinsPopup"));
        Build.Set(popups, "HeadshotPopup", Engine.Prefab("HeadshotPopup"));
        Build.Add<Managers.Interstitial>("Interstitial", holder.transform);
        var sound = Build.Obj("PlaySound", holder.transform);
        sound.AddComponent<AudioSource>();
        sound.AddComponent<PlaySound>();
        holder.AddComponent<ManagersHolderSingleton>();
    }
}
