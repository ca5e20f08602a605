// The services that live across scenes: ads, store, purchase status, billing, the banner plate; the packs' data.
using System.Collections.Generic;
using UniArmy;
using UnityEngine;

public static partial class Scenes
{
    static partial void ServicesAdsAndStore()
    {
        Build.Add<Start_Admob>("Start_Admob");
        Build.Add<Unity_PurchaiseIAP>("Unity_PurchaiseIAP");
        Build.Add<Status_Purchase>("Status_Purchase");
        Build.Add<My_BillingManager_Controller>("My_BillingManager_Controller");
        var plashka = Build.Add<Plashka_Controller>("Plashka_Controller");
        Build.Set(plashka, "Plashka", Build.Image("Plashka", plashka.transform));
    }

    // The packs the item-pack window offers.
    static partial void PacksManagerData(Transform managers)
    {
        Build.Set(managers.GetComponentsInChildren<PacksManager>(true)[0], "Packs", new List<PackInfo>
        {
            new PackInfo { Name = "Hunter pack", ID = "pack_hunter", HelmetID = "helmet_5", WeaponID = "bow_3", Coins = 1000 },
            new PackInfo { Name = "Warrior pack", ID = "pack_warrior", HelmetID = "helmet_8", WeaponID = "spear_4", Coins = 2000 },
        });
    }
}
