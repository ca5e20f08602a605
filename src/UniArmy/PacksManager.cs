/*
 * Tracks purchasable packs, each bundling a weapon, a helmet and coins. Init marks packs bought
 * from PlayerPrefs flags. The static methods look up packs, start a purchase and apply a completed
 * one, and they need Init to have stored the instance.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace UniArmy
{
    [System.Serializable]
    public class PackInfo
    {
        public string Name;
        public string ID;
        public string HelmetID;
        public string WeaponID;
        public int Coins;
        public bool IsBought;
    }

    public class PacksManager : Manager
    {
        [SerializeField]
        private List<PackInfo> Packs = null;

        private static PacksManager _instance;
        public override void Init()
        {
            base.Init();
            _instance = this;
            // A pack counts as bought when either its helmet flag or its weapon flag equals 1.
            foreach (var pack in Packs.Where(pack => PlayerPrefs.GetInt(pack.HelmetID) == 1 || PlayerPrefs.GetInt(pack.WeaponID) == 1))
            {
                pack.IsBought = true;
            }
            OnInitComplete();
        }

        /// <summary>
        /// Ignores unknown IDs; otherwise it flags and grants both items, adds the coins and
        /// broadcasts PackBought with the pack.
        /// </summary>
        public static void OnPackBought(string boughtID)
        {
            var pack = _instance.Packs.FirstOrDefault(p => p.ID == boughtID);
            if (pack == null) return;
            pack.IsBought = true;
            PlayerPrefs.SetInt(pack.WeaponID, 1);
            PlayerInventory.BuyItem(pack.WeaponID);
            PlayerPrefs.SetInt(pack.HelmetID, 1);
            PlayerInventory.BuyItem(pack.HelmetID);
            PlayerInventory.money_count += pack.Coins;
            _instance.Broadcast(Message.PackBought, pack);
        }

        public static PackInfo GetPackByID(string id)
        {
            return _instance.Packs.FirstOrDefault(pack => pack.ID == id);
        }

        /// <summary>
        /// Passes only IDs of known packs on to Unity_PurchaiseIAP.
        /// </summary>
        public static void BuyPack(string id)
        {
            var pack = _instance.Packs.FirstOrDefault(p => p.ID == id);
            if (pack == null) return;
            Unity_PurchaiseIAP.Instance.BuyPackByID(id);
        }
    }
}
