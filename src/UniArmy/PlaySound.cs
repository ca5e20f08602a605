/*
 * Plays short UI sounds through one AudioSource on the same object; the static methods need Init
 * to have stored the instance.
 */
using UnityEngine;

namespace UniArmy
{
    /// <summary>
    /// Guarantees the AudioSource that Init fetches exists.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class PlaySound : Manager
    {
        [SerializeField]
        private AudioClip ClickSound = null;

        [SerializeField]
        private AudioClip CoinsSound = null;

        [SerializeField]
        private AudioClip NoCoinsSound = null;

        private AudioSource _as;

        private static PlaySound _instance;
        public override void Init()
        {
            base.Init();
            _instance = this;
            _as = GetComponent<AudioSource>();
            OnInitComplete();
        }

        public static void Click()
        {
            PlayCustomSound(_instance.ClickSound);
        }

        public static void Coins()
        {
            PlayCustomSound(_instance.CoinsSound);
        }

        public static void NoMoney()
        {
            PlayCustomSound(_instance.NoCoinsSound);
        }

        /// <summary>
        /// Returns when sound is off or a clip is still playing, so rapid calls are dropped rather
        /// than cutting off the current sound.
        /// </summary>
        private static void PlayCustomSound(AudioClip clip)
        {
            if (!GlobalVariables.Sound)
                return;
            if (_instance._as.isPlaying)
                return;
            _instance._as.clip = clip;
            _instance._as.Play();
        }
    }
}
