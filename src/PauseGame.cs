/*
 * Runs the in-game pause menu. Pause toggles the pause panel, shading and HUD, sets Time.timeScale
 * to 0 or 1, and shows or hides a small banner ad. A TogglePause message toggles a separate
 * coins-shop flag, which freezes time only while the game is not already paused. Reload, Exit and
 * their variants share GlobalVariables.IsExitOrReload as a latch so only the first press acts, and
 * each sets timeScale back to 1; Exit2 also loads the main scene itself. The sound and music
 * buttons flip global flags, refresh their icons and playback, and save both flags.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using Assets.All_Scripts;
using DG.Tweening;


public class PauseGame : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so other scripts can reach the last PauseGame that woke up.
    /// </summary>
    public static PauseGame instance { get; private set; }
    public GameObject pause_panel;
    public GameObject Shading;
    public GameObject score_text;
    public GameObject pause_button;
    public bool isPaused;
    /// <summary>
    /// Flipped on every TogglePause message, so the messages have to come in open and close pairs
    /// to stay in step.
    /// </summary>
    bool isCoinShop;
    bool is_exit_or_reload;

    [Header("Sound")]
    public Image sound_img;
    public Sprite sound_on;
    public Sprite sound_off;

	[Header("Music")]
    public Image music_img;
    public Sprite music_on;
    public Sprite music_off;

    public Text background_text;

    private static TweenCallback lw;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        GlobalVariables.IsExitOrReload = false;
        SetBackgroundText();
        // Applies the saved sound and music flags to the icons and the music player when the scene
        // starts.
        SwitchSetting();

        // Each TogglePause message calls PauseByCoinsShop.
        MonobehaviourIntegration.AddListener(this, Message.TogglePause, PauseByCoinsShop);
     }

    public void Pause()
    {
        // The same button both pauses and resumes, depending on isPaused.
        if (isPaused == false)
        {
            isPaused = true;

            pause_panel.SetActive(true);
            Shading.SetActive(true);
            score_text.SetActive(false);
            pause_button.SetActive(false);

            Time.timeScale = 0;

			// When Press Pause Button, Show Small Banner 
            Start_Admob.Instance.Show_Small_Banner();
        }
        else
        {
            isPaused = false;

            pause_panel.SetActive(false);
            Shading.SetActive(false);
            score_text.SetActive(true);
            pause_button.SetActive(true);

            Time.timeScale = 1;
            Start_Admob.Instance.Hide_Small_Baner();
        }
    }

    void PauseByCoinsShop()
    {
        isCoinShop = !isCoinShop;
        if (isPaused == false)
        {
            // While the pause menu is open, timeScale stays 0 whatever the shop state, so closing
            // the shop leaves the game frozen until Pause resumes it.
            Time.timeScale = isCoinShop ? 0 : 1;
        }
    }

    public void Pause_if_invitation(bool version)
    {
        // true pauses the way Pause does but shows no banner; false resumes without hiding a
        // banner.
        if (version == true)
        {
            isPaused = true;

            pause_panel.SetActive(true);
            Shading.SetActive(true);
            score_text.SetActive(false);
            pause_button.SetActive(false);

            // Time keeps running for one second before it freezes, unless the game is resumed
            // meanwhile. The delayed call uses unscaled time, so it still fires if time is stopped
            // in the meantime.
            Time.timeScale = 1;

            DOVirtual.DelayedCall(1f, () =>
            {
                // Checked again when the delay ends, so a resume within that second keeps time
                // running.
                if (isPaused) Time.timeScale = 0;
            }, true);
            
        }            
        else
        {
            isPaused = false;

            pause_panel.SetActive(false);
            Shading.SetActive(false);
            score_text.SetActive(true);
            pause_button.SetActive(true);

            Time.timeScale = 1;

            Debug.Log("<<<<<<< ------ Сработал 4444 --- >>>>>>> ");
        }
    }

	public void ReloadTwoPlayer ()
	{
		// IsExitOrReload makes repeated presses do nothing until the next scene's
		// PauseGame.Start (or SingleGameController_1.Start) clears it.
		if (GlobalVariables.IsExitOrReload == true) {
			return;
		}

        Debug.Log("ReloadTwoPlayer");

        GlobalVariables.IsExitOrReload = true;
		// Counts level reloads for Status_Scene before the scene changes.
		Status_Scene.Inst.count_load_level1_scene++;
		// Time has to run again after a pause, or the reloaded scene would start frozen.
		Time.timeScale = 1;
    }


	public void ExitTwoPlayer ()
	{
		if (GlobalVariables.IsExitOrReload == true) {
			return;
		}
        
        // Unlike Exit and Reload, this path saves no weapons.
        Debug.Log("ExitTwoPlayer");

        GlobalVariables.IsExitOrReload = true;

        Time.timeScale = 1;
    }

    public void Reload ()
    {
		if (GlobalVariables.IsExitOrReload == true) {
			return;
		}

        Debug.Log("Reload");

        GlobalVariables.IsExitOrReload = true;
		// Weapons are saved while the inventory instance still exists, before the scene is left.
		GameInventoryPanel.instance.player_weapons.SaveWeapons();
		Status_Scene.Inst.count_load_level1_scene++;
		Time.timeScale = 1;
	}

    public void Exit ()
    {
		if (GlobalVariables.IsExitOrReload == true) {
			return;
		}

        Debug.Log("Exit");

        GlobalVariables.IsExitOrReload = true;
		GameInventoryPanel.instance.player_weapons.SaveWeapons();
		Time.timeScale = 1;
	}

    public void Exit2()
    {
		if (GlobalVariables.IsExitOrReload == true) {
			return;
		}

        Debug.Log("Exit2");

        GlobalVariables.IsExitOrReload = true;
		GameInventoryPanel.instance.player_weapons.SaveWeapons();
		Time.timeScale = 1;
		// Loads the main scene directly, after the latch is set and time is running again.
		SELNONO_ScenesLoader.Instance.Load_Scene("[3]MainScene",true);
    }

    void OnApplicationFocus(bool hasFocus)
    {
        // Losing focus pauses a running game; getting focus back does not resume it.
        if (hasFocus == false && isPaused == false)
        {
            Pause();
        }
    }
    //-------------------------------------------

    void SwitchSetting()
    {

        if (GlobalVariables.Sound == true)
        {
            sound_img.sprite = sound_on;
        }
        else
        {
            sound_img.sprite = sound_off;
        }

        if (GlobalVariables.Music == true)
        {
            music_img.sprite = music_on;
            // Starts music only when it is not already playing and has not been paused elsewhere,
            // so a running track is not restarted.
            if (BackgroundMusic.Instance.GetComponent<AudioSource>().isPlaying == false && GlobalVariables.IsMusicPaused == false)
            {
                BackgroundMusic.Instance.PlayMusic();
            }
        }
        else
        {
            music_img.sprite = music_off;
            BackgroundMusic.Instance.StopMusic();
        }
        // Writes both flags on every call, including the one from Start.
        GlobalVariables.SetBool("sound", GlobalVariables.Sound);
        GlobalVariables.SetBool("music", GlobalVariables.Music);
    }

    public void Sound()
    {
        // Each press flips the flag, then SwitchSetting updates the icon and saves the flag.
        GlobalVariables.Sound = !GlobalVariables.Sound;
        SwitchSetting();
    }

    public void Music()
    {
        GlobalVariables.Music = !GlobalVariables.Music;
        SwitchSetting();
    }

    public void ChangeBackGround()
    {
        Background.instance.ChangeBackground();
        SetBackgroundText();
    }

    void SetBackgroundText()
    {
        // An id of 0 shows "bg" over "off"; any other id shows "bg" over the number, e.g. 3 gives
        // "bg" over "3".
        if (GlobalVariables.BackgroundId == 0)
            background_text.text = "bg\noff";
        else
            background_text.text = "bg\n" + GlobalVariables.BackgroundId;
    }
}
