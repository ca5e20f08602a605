/*
 * Keeps one music player alive across scene loads. It reads the music setting on wake, and pauses
 * both the music and game time when focus is lost.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour
{
    public static BackgroundMusic Instance;
    public AudioSource bg_audio_source;
    static bool created = false;

    private void Awake()
    {
        // The static flag survives scene loads, so copies from later scenes are destroyed and
        // Instance keeps pointing at the first player.
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
            Instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        CheckMusic();
      
    }
    //Check Music settings
    void CheckMusic()
    {
        if (!PlayerPrefs.HasKey("music"))
        {
            // Music defaults to on the first time the game runs.
            PlayerPrefs.SetInt("music", 1);
        }

        if (!GlobalVariables.GetBool("music"))
        {
            bg_audio_source.Stop();
        }
    }
    //Воспроизвести музыку после загрузки
    public void PlayMusic()
    {
        bg_audio_source.Play();
    }
    //Остановить воспроизведение музыки
    public void StopMusic()
    {
        bg_audio_source.Stop();
    }
    public void OnBackroundSoundChange(bool hasFocus)
    {
        if (hasFocus)
        {
            Time.timeScale = 1f;

            Debug.Log("<<<<<<<<<<<<    ФОКУС ПОЯВИЛСЯ баннер  >>>>>>>>>>>>>");

            if (GlobalVariables.Music) bg_audio_source.Play();
            else { bg_audio_source.Stop(); }
            GlobalVariables.IsMusicPaused = false;

        }
        else
        {
            Debug.Log("<<<<<<<<<<<<    ФОКУС БЫЛ ПОТЕРЕН Баннерт >>>>>>>>>>>>>");
            bg_audio_source.Pause();
            GlobalVariables.IsMusicPaused = true;

            // A timeScale of 0 freezes scaled time and physics until focus returns and sets it
            // back to 1.
            Time.timeScale = 0f;
        }
    }
}
