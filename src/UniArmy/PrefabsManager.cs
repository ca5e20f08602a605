/*
 * Holds effect and UI prefabs assigned in the Inspector and exposes them through static properties
 * once Init has stored the instance.
 */
using UnityEngine;

namespace UniArmy
{
    public class PrefabsManager : Manager
    {
        [SerializeField]
        private GameObject BloodSplash = null;

        [SerializeField]
        private GameObject BloodFontain = null;

        [SerializeField]
        private GameObject Sparks = null;

        [SerializeField]
        private GameObject Explosion = null;

        [SerializeField]
        private GameObject WoodBreak = null;

        [SerializeField]
        private GameObject AidkitOpen = null;

        [SerializeField]
        private GameObject PlayerHeal = null;

        [SerializeField]
        private GameObject BigPoof = null;

        [SerializeField]
        private GameObject SmallPoof = null;

        [SerializeField]
        private GameObject Resurrect = null;

        [SerializeField]
        private GameObject Mannequin = null;

        [SerializeField]
        private GameObject Roulette = null;

        [SerializeField]
        private GameObject NoInternetCanvas = null;

        [SerializeField]
        private GameObject QuestsCanvas = null;

        [SerializeField]
        private GameObject AimingPoint = null;


        /// <summary>
        /// Assigned in Init; reading any property before that throws, because _this is still null.
        /// </summary>
        private static PrefabsManager _this;


        /// <summary>
        /// Some property names differ from their fields: fountain returns BloodFontain, noInternet
        /// returns NoInternetCanvas, quests returns QuestsCanvas and aimingLine returns
        /// AimingPoint.
        /// </summary>
        public static GameObject splash { get { return _this.BloodSplash; } }
        public static GameObject fountain { get { return _this.BloodFontain; } }
        public static GameObject sparks { get { return _this.Sparks; } }
        public static GameObject explosion { get { return _this.Explosion; } }
        public static GameObject woodBreak { get { return _this.WoodBreak; } }
        public static GameObject aidkitOpen { get { return _this.AidkitOpen; } }
        public static GameObject playerHeal { get { return _this.PlayerHeal; } }
        public static GameObject bigPoof { get { return _this.BigPoof; } }
        public static GameObject smallPoof { get { return _this.SmallPoof; } }
        public static GameObject resurrect { get { return _this.Resurrect; } }
        public static GameObject mannequin { get { return _this.Mannequin; } }
        public static GameObject roulette { get { return _this.Roulette; } }
        public static GameObject noInternet { get { return _this.NoInternetCanvas; } }
        public static GameObject quests { get { return _this.QuestsCanvas; } }
        public static GameObject aimingLine { get { return _this.AimingPoint; } }

        public override void Init()
        {
            base.Init();
            _this = this;
            OnInitComplete();
        }
    }
}
