/*
 * Keeps the player's money, owned item IDs, upgrade values and the equipped weapon, helmet, armor
 * and skin, and saves them through Storage. Init reads the saved money and purchases first. For
 * each category it then loads the Outfit assets from Resources into a static dictionary keyed by
 * ID and picks the equipped item, which also marks that item owned. It grants the first item of
 * every category as owned, restores upgrades and hooks Save to focus changes before OnInitComplete
 * lets the next manager start. The static getters and Save depend on Init having run first.
 */
namespace UniArmy
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using Managers;

    public class ItemsManager : Manager
    {
        private const int checksum = 98621545;

        /// <summary>
        /// Wraps the owned IDs in an object so JsonUtility, which serializes object fields, can
        /// write and read them; the constructor gives an empty list when nothing is saved yet.
        /// </summary>
        [System.Serializable]
        private class PurchasesSave
        {
            public List<string> ids;
            public PurchasesSave() { ids = new List<string>(); }
        }

        /// <summary>
        /// Item catalogs keyed by Outfit.ID and filled once by Init; the first enumerated entry of
        /// each acts as that category's default item.
        /// </summary>
        public static Dictionary<string, Outfit> weapons = new Dictionary<string, Outfit>();

        public static Dictionary<string, Outfit> helmets = new Dictionary<string, Outfit>();

        public static Dictionary<string, Outfit> armors = new Dictionary<string, Outfit>();

        public static Dictionary<string, Outfit> skins = new Dictionary<string, Outfit>();

        /// <summary>
        /// Upgrade values by name; the whole dictionary is replaced from Storage when an "upgrades"
        /// key exists, and Save writes it back.
        /// </summary>
        public static Dictionary<string, float> upgrades = new Dictionary<string, float>();

        private static PurchasesSave purchased = new PurchasesSave();

        /// <summary>
        /// _money holds (value + checksum) * 7 and the getter reverses it; for example, setting 10
        /// stores 690350885, and reading divides that to 98621555 and subtracts checksum to return
        /// 10.
        /// </summary>
        public static int money
        {
            get { return _money / 7 - checksum; }
            set { _money = (value + checksum) * 7; }
        }

        private static int _money = 0;

        /// <summary>
        /// Only one set of equipped items is kept, so the player arguments of the select handlers
        /// and getters are not used.
        /// </summary>
        private static Outfit _currentWeaponP0, _currentHelmetP0, _currentArmorP0, _currentSkinP0;

        public override void Init()
        {
            base.Init();

            // Resetting first leaves _money valid when neither key exists. "bablos" holds _money
            // in its stored form and takes precedence; otherwise the "money" value, minus
            // checksum, goes through the setter.
            money = 0;
            if (Storage.HasKey("bablos"))
            {
                _money = Storage.GetInt("bablos");
            }
            else if (Storage.HasKey("money"))
            {
                money = Storage.GetInt("money") - checksum;
            }

            if (Storage.HasKey("purchased"))
            {
                purchased = UnityEngine.JsonUtility.FromJson<PurchasesSave>(Storage.GetString("purchased"));
            }

            var weaponsArray = Resources.LoadAll<Outfit>("Items/Weapons");
            foreach (var weapon in weaponsArray)
            {
                // Dictionary.Add throws if two weapon assets share an ID, which would stop Init
                // before OnInitComplete; the same holds for the other categories.
                weapons.Add(weapon.ID, weapon);
            }

            // Must come after the weapons dictionary is filled, because the fallback takes its
            // first entry; an empty category makes First throw.
            _currentWeaponP0 = LoadCurrentWeapon("wpn0");

            var helmetsArray = Resources.LoadAll<Outfit>("Items/Helmets");
            foreach (var helmet in helmetsArray)
            {
                helmets.Add(helmet.ID, helmet);
            }

            _currentHelmetP0 = LoadCurrentHelmet("hlm0");

            var armorsArray = Resources.LoadAll<Outfit>("Items/Armor");
            foreach (var armor in armorsArray)
            {
                armors.Add(armor.ID, armor);
            }

            _currentArmorP0 = LoadCurrentArmor("ar0");

            var skinsArray = Resources.LoadAll<Outfit>("Items/Skins");
            foreach (var skin in skinsArray)
            {
                skins.Add(skin.ID, skin);
            }

            _currentSkinP0 = LoadCurrentSkin("skn0");

            // Ensures the player owns at least the first item of each category even on a fresh
            // save.
            if (!purchased.ids.Contains(weapons.First().Value.ID))
            {
                purchased.ids.Add(weapons.First().Value.ID);
            }
            if (!purchased.ids.Contains(helmets.First().Value.ID))
            {
                purchased.ids.Add(helmets.First().Value.ID);
            }
            if (!purchased.ids.Contains(armors.First().Value.ID))
            {
                purchased.ids.Add(armors.First().Value.ID);
            }
            if (!purchased.ids.Contains(skins.First().Value.ID))
            {
                purchased.ids.Add(skins.First().Value.ID);
            }

            if (Storage.HasKey("upgrades"))
            {
                upgrades = LoadDictionary<string, float>("upgrades");
            }

            // Saves on every focus change, whether focus is gained or lost.
            FocusManager.onFocusChanged += (focus) => Save();

            // Lets ManagersHolderSingleton start the next manager in its chain.
            OnInitComplete();
        }

        /// <summary>
        /// Uses the saved ID unless the key is missing or the ID matches no loaded weapon; in
        /// either case it uses the first weapon, so a saved "x" absent from weapons yields that
        /// entry. The result is added to purchased so an equipped item always counts as owned. The
        /// helmet, armor and skin loaders below follow the same steps.
        /// </summary>
        private Outfit LoadCurrentWeapon(string key)
        {
            string id = string.Empty;
            id = Storage.HasKey(key) ? Storage.GetString(key) : weapons.First().Value.ID;
            if (!weapons.ContainsKey(id))
            {
                id = weapons.First().Value.ID;
            }
            if (!purchased.ids.Contains(weapons[id].ID))
            {
                purchased.ids.Add(weapons[id].ID);
            }
            return weapons[id];
        }

        private Outfit LoadCurrentHelmet(string key)
        {
            string id = string.Empty;
            id = Storage.HasKey(key) ? Storage.GetString(key) : helmets.First().Value.ID;
            if (!helmets.ContainsKey(id))
            {
                id = helmets.First().Value.ID;
            }
            if (!purchased.ids.Contains(helmets[id].ID))
            {
                purchased.ids.Add(helmets[id].ID);
            }
            return helmets[id];
        }

        private Outfit LoadCurrentArmor(string key)
        {
            string id = string.Empty;
            id = Storage.HasKey(key) ? Storage.GetString(key) : armors.First().Value.ID;
            if (!armors.ContainsKey(id))
            {
                id = armors.First().Value.ID;
            }
            if (!purchased.ids.Contains(armors[id].ID))
            {
                purchased.ids.Add(armors[id].ID);
            }
            return armors[id];
        }

        private Outfit LoadCurrentSkin(string key)
        {
            string id = string.Empty;
            id = Storage.HasKey(key) ? Storage.GetString(key) : skins.First().Value.ID;
            if (!skins.ContainsKey(id))
            {
                id = skins.First().Value.ID;
            }
            if (!purchased.ids.Contains(skins[id].ID))
            {
                purchased.ids.Add(skins[id].ID);
            }
            return skins[id];
        }

        /// <summary>
        /// Returns on null or an already owned outfit so an item is never charged twice; otherwise
        /// it deducts the price, records ownership and saves at once. Analytics get only items with
        /// a positive price.
        /// </summary>
        private void ItemBoughtHandler(Outfit outfit)
        {
            if (outfit == null) return;
            if (purchased.ids.IndexOf(outfit.ID) >= 0) return;
            money -= outfit.Price;
            purchased.ids.Add(outfit.ID);
            Save();
            if (outfit.Price > 0)
            {
                AnalyticsManager.ItemBought(outfit);
            }
        }

        public static bool IsItemBought(Outfit outfit)
        {
            return purchased.ids.IndexOf(outfit.ID) >= 0;
        }

        private void WeaponSelectHandler(Outfit outfit, string player)
        {
            _currentWeaponP0 = outfit;
            Save();
        }

        private void HelmetSelectHandler(Outfit outfit, string player)
        {
            _currentHelmetP0 = outfit;
            Save();
        }

        private void ArmorSelectHandler(Outfit outfit, string player)
        {
            _currentArmorP0 = outfit;
            Save();
        }

        private void SkinSelectHandler(Outfit outfit, string player)
        {
            _currentSkinP0 = outfit;
            Save();
        }

        [System.Serializable]
        private class UpgradeSaves
        {
            public string Data;

            public UpgradeSaves(string data)
            {
                Data = data;
            }
        }

        /// <summary>
        /// Stores the serialized dictionary as the Data string of an UpgradeSaves object so
        /// JsonUtility can write it; LoadDictionary undoes both layers in reverse order.
        /// </summary>
        private static void SaveDictionary<T0, T1>(string name, Dictionary<T0, T1> dictionary)
        {
            Storage.SetString(name, JsonUtility.ToJson(new UpgradeSaves(Storage.SerializeDictionary(dictionary))));
        }

        private static Dictionary<T0, T1> LoadDictionary<T0, T1>(string name)
        {
            return Storage.DeserializeDictionary<T0, T1>(JsonUtility.FromJson<UpgradeSaves>(Storage.GetString(name)).Data);
        }

        public static void Save()
        {
            // Writes nothing until Init has set the equipped weapon, so a focus change before then
            // leaves stored data untouched. Money goes out in its stored form under both keys, and
            // Init reads "bablos" first.
            if (_currentWeaponP0 == null) return;
            SaveDictionary("upgrades", upgrades);
            Storage.SetString("wpn0", _currentWeaponP0.ID);
            Storage.SetString("hlm0", _currentHelmetP0.ID);
            Storage.SetString("ar0", _currentArmorP0.ID);
            Storage.SetString("skn0", _currentSkinP0.ID);
            Storage.SetString("purchased", JsonUtility.ToJson(purchased));
            Storage.SetInt("money", _money);
            Storage.SetInt("bablos", _money);
        }

        public static Outfit GetCurrentWeapon(string player)
        {
            return _currentWeaponP0;
        }

        public static Outfit GetCurrentHelmet(string player)
        {
            return _currentHelmetP0;
        }

        public static Outfit GetCurrentArmor(string player)
        {
            return _currentArmorP0;
        }

        public static Outfit GetCurrentSkin(string player)
        {
            return _currentSkinP0;
        }

        /// <summary>
        /// Picks from all helmets regardless of ownership.
        /// </summary>
        public static Outfit GetRandomHelmet()
        {
            return helmets.ToArray().RandomArrayValue(1).Value;
        }

        /// <summary>
        /// Keeps the helmets whose key is found in purchased; with fewer than two matches it
        /// returns the entry at index 1 of the full array, so at least two helmets must exist. The
        /// armor and weapon variants below do the same.
        /// </summary>
        public static Outfit GetRandomBoughtHelmet()
        {
            var helms = helmets.ToArray();
            var bhelms = helms.Where(item => purchased.ids.IndexOf(item.Key) > 0).ToArray();
            if (bhelms.Length > 1)
            {
                return bhelms.RandomArrayValue(1).Value;
            }
            return helms[1].Value;
        }

        public static Outfit GetRandomArmor()
        {
            return armors.ToArray().RandomArrayValue(1).Value;
        }

        public static Outfit GetRandomBoughtArmor()
        {
            var arms = armors.ToArray();
            var barms = arms.Where(item => purchased.ids.IndexOf(item.Key) > 0).ToArray();
            if (barms.Length > 1)
            {
                return barms.RandomArrayValue(1).Value;
            }
            return arms[1].Value;
        }

        public static Outfit GetRandomBoughtWeapon()
        {
            var wpns = weapons.ToArray();
            var bwpns = wpns.Where(item => purchased.ids.IndexOf(item.Key) > 0).ToArray();
            if (bwpns.Length > 1)
            {
                return bwpns.RandomArrayValue(1).Value;
            }
            return wpns[1].Value;
        }
    }
}
