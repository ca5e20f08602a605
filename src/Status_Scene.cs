/*
 * Holds flags and references that scripts in different scenes read and write through Inst. The
 * first instance survives scene loads and any later copy is destroyed in Awake, so values set
 * earlier persist. MainCamera_orientation and status_visible_small_banner start true and the other
 * bools false.
 */
using UnityEngine;

namespace Assets.All_Scripts
{
    /// <summary>
    /// Flags shared between scenes; one instance lives across scenes.
    /// </summary>
    public class Status_Scene : MonoBehaviour
    {
        public static Status_Scene Inst
        {
            get;
            private set;
        }

        // true = the camera is not flipped.
        public bool MainCamera_orientation = true;

        public bool Status_localUser_authenticated;

        public bool status_Close_mMatch;
        public bool status_MatchMaking;
        public bool status_create_inv_native_rezult;
        public bool status_order_invitation;
        public string what_is_this_scene;

        public bool status_delete_strels;
        public bool status_first_shot_after_dead;

        public bool status_timer_shows_after_dead;
        public bool status_visible_small_banner = true;
        public float count_load_level1_scene;

        public GameObject new_enemy_gameObj;
        public GameObject new_player_gameObj;

        // Consent to personalised ads.
        public bool acces_GDPR;

        private void Awake()
        {
            // Unity's object test treats a destroyed Inst as absent, so a new instance can take
            // over.
            if (!Inst)
            {
                Inst = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// A plain setter: nothing else happens when consent changes.
        /// </summary>
        public void SetAcces_GDPR(bool acces)
        {
            acces_GDPR = acces;
        }
    }
}
