/*
 * Keeps one scene loader alive across scene loads. Load_Scene can first ask Start_Admob for an
 * interstitial, which Start_Admob skips when ads are off or one was shown within InterDelay, then
 * loads the scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes; one instance lives across scenes.
/// </summary>
public class SELNONO_ScenesLoader : MonoBehaviour
{
    public static SELNONO_ScenesLoader Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Load_Scene(string scene, bool showInterstitial)
    {
        if (showInterstitial)
            Start_Admob.Instance.ShowInter_time();
        SceneManager.LoadScene(scene);
    }
}
