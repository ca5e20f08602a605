/*
 * Loads scenes by name after a short fade, or requests an interstitial instead once ads are
 * allowed.
 */
namespace UniArmy
{
    using UnityEngine.SceneManagement;
    using Managers;

    public static class SceneLoader
    {
        /// <summary>
        /// These are passed to SceneManager.LoadScene, so each must match a scene name in the
        /// build.
        /// </summary>
        public const string MainSceneName = "[2]MainScene";
        public const string EndlessSceneName = "[3]EndlessScene";
        public const string ApplesSceneName = "[8]ApplesScene";
        public const string TwoPlayersSceneName = "[4]HotseatScene";
        public const string TutorialSceneName = "[5]TutorialScene";
        public const string LevelsSelectSceneName = "[6]LevelsMap";
        public const string LevelSceneName = "[7]LevelScene";

        public static string SceneForLoad { get; private set; }
        private static bool _isInterAllowed = false;

        public static void RestartScene(bool statusShowInter = true)
        {
            LoadScene(SceneManager.GetActiveScene().name, statusShowInter);
        }

        public static void LoadScene(string sceneName, bool statusShowInter = true)
        {
            SceneForLoad = sceneName;

            // Loads directly when the caller declines the ad or AllowInterstitial has not been
            // called yet; only when both allow it does Start_Admob show an interstitial instead.
            if (!statusShowInter || !_isInterAllowed)
            {
                ContinueLoadScene();
            }
            else
            {
                Start_Admob.Instance.ShowInter_time();
            }
        }

        private static void ContinueLoadScene()
        {
            // Fades for 0.2 and loads SceneForLoad in the FadeIn callback.
            FadeManager.FadeIn(() => { SceneManager.LoadScene(SceneForLoad); }, 0.2f);
        }

        public static void AllowInterstitial() { _isInterAllowed = true; }
    }
}
