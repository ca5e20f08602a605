/*
 * Drives the settings menu by keeping a local copy of each option in fields, mirroring it into
 * GlobalVariables and persisting it to PlayerPrefs (or Storage for the hand side). Awake either
 * reuses the values already held in GlobalVariables or, on its first run in the process, seeds
 * missing PlayerPrefs keys with defaults, reads them and publishes them. SwitchSetting redraws
 * every label and sprite from those fields and GlobalVariables. Most button handlers flip one
 * option, store it and then call SwitchSetting, so the screen always reflects the stored state.
 */
using UnityEngine;
using Assets.All_Scripts;
using UnityEngine.UI;

public class GameSettings : MonoBehaviour
{
    [Header("Sound")]
    public bool sound = false;
    public Image sound_img;
    public Sprite sound_on;
    public Sprite sound_off;

    [Header("Music")]
    public bool music = false;
    public Image music_img;
    public Sprite music_on;
    public Sprite music_off;

    [Header("Background")]
    public Text background_text;

    [Header("Player_potision")]
    public Text player_potision_text;
    public Image left_img;
    public Image right_img;
    public Sprite player_potision_spr;
    public Sprite player_potision_empty_spr;

    [Header("Invitation")]
    public bool invitation = false;
    public Text invitation_text;
    public Image invitation_img;
    public Sprite invitation_spr_on;
    public Sprite invitation_spr_off;

    [Header("Aiming_tip")]
    public int aiming_tip = 0;
    public Text aiming_tip_text;
    public Image aiming_tip_img;
    public Sprite aiming_tip_spr_1;
    public Sprite aiming_tip_spr_2;

    void Awake()
    {
        // After the else branch has run once, IsFirstLaunch is true, so later loads of this menu
        // copy the in-memory values instead of rereading PlayerPrefs.
        if (GlobalVariables.IsFirstLaunch)
        {
            sound = GlobalVariables.Sound;
            music = GlobalVariables.Music;
            invitation = GlobalVariables.Invitation;
            aiming_tip = GlobalVariables.AimingTip;

            SwitchSetting();
        }
        else
        {
            // Seeding comes before GetBool because GetBool treats a missing key as 0, so a fresh
            // install reads the tutorial as not completed.
            if (!PlayerPrefs.HasKey("tutorial_is_completed")) PlayerPrefs.SetInt("tutorial_is_completed", 0);
            GlobalVariables.TutorialIsCompleted = GlobalVariables.GetBool("tutorial_is_completed");

            // This key is only seeded here; the hand side shown in the menu comes from
            // GlobalVariables.IsScreenFlipped.
            if (!PlayerPrefs.HasKey("player_potision")) PlayerPrefs.SetInt("player_potision", 1);

            // Sound and music default to 1, so GetBool returns true for both on a fresh install.
            if (!PlayerPrefs.HasKey("sound")) PlayerPrefs.SetInt("sound", 1);

            if (!PlayerPrefs.HasKey("music")) PlayerPrefs.SetInt("music", 1);

            sound = GlobalVariables.GetBool("sound");
            music = GlobalVariables.GetBool("music");

            // On a fresh install 0 is stored but the field keeps its inspector value, which is
            // what gets published below.
            if (!PlayerPrefs.HasKey("aiming_tip")) PlayerPrefs.SetInt("aiming_tip", 0); else aiming_tip = PlayerPrefs.GetInt("aiming_tip");

            // No default is seeded for invitation, so a missing key reads as false.
            invitation = GlobalVariables.GetBool("invitation");

            // The integer overload of Random.Range excludes the upper bound, so a new install gets
            // 1 to 4 and never 0, the value SwitchSetting shows as "Background OFF".
            if (!PlayerPrefs.HasKey("background_id")) PlayerPrefs.SetInt("background_id", Random.Range(1, 5));

            GlobalVariables.BackgroundId = PlayerPrefs.GetInt("background_id");

            // The camera flag is the inverse of the flip flag.
            Status_Scene.Inst.MainCamera_orientation = !GlobalVariables.IsScreenFlipped;

            GlobalVariables.Sound = sound;
            GlobalVariables.Music = music;
            GlobalVariables.AimingTip = aiming_tip;
            GlobalVariables.Invitation = invitation;
            SwitchSetting();
            // Set only after the values are published, so the next Awake takes the first branch.
            GlobalVariables.IsFirstLaunch = true;
        }
    }

    /// <summary>
    /// Only updates the UI; nothing is written to storage here.
    /// </summary>
    void SwitchSetting()
    {
        if (invitation)
        {
            invitation_text.text = "Invitation";
            invitation_img.sprite = invitation_spr_on;
        }
        else
        {
            invitation_text.text = "Invitation";
            invitation_img.sprite = invitation_spr_off;
        }


        // Not flipped shows "Left hand" with the marker sprite on the left image and the empty
        // sprite on the right.
        if (!GlobalVariables.IsScreenFlipped)
        {
            player_potision_text.text = "Left hand";
            left_img.sprite = player_potision_spr;
            right_img.sprite = player_potision_empty_spr;
        }
        else
        {
            player_potision_text.text = "Right hand";
            left_img.sprite = player_potision_empty_spr;
            right_img.sprite = player_potision_spr;
        }


        if (sound)
        {
            sound_img.sprite = sound_on;
        }
        else
        {
            sound_img.sprite = sound_off;
        }


        if (music)
        {
            music_img.sprite = music_on;
        }
        else
        {
            music_img.sprite = music_off;
        }


        // aiming_tip cycles through 0, 1 and 2; any other value leaves the label and sprite as
        // they were. Off reuses the empty hand-marker sprite.
        if (aiming_tip == 0)
        {
            aiming_tip_text.text = "Aiming Tip OFF";
            aiming_tip_img.sprite = player_potision_empty_spr;
        }
        else if (aiming_tip == 1)
        {
            aiming_tip_text.text = "Aiming Tip";
            aiming_tip_img.sprite = aiming_tip_spr_1;
        }
        else if (aiming_tip == 2)
        {
            aiming_tip_text.text = "Aiming Tip";
            aiming_tip_img.sprite = aiming_tip_spr_2;
        }

        if (GlobalVariables.BackgroundId == 0)
        {
            background_text.text = "Background OFF";
        }
        else
        {
            background_text.text = "Background " + GlobalVariables.BackgroundId;
        }
    }

    /// <summary>
    /// Toggles the option, stores it as 1 or 0, mirrors it globally and redraws.
    /// </summary>
    public void Button_Invitation()
    {
        if (invitation) invitation = false;
        else invitation = true;

        GlobalVariables.SetBool("invitation", invitation);
        GlobalVariables.Invitation = invitation;

        SwitchSetting();
    }

    public void PlayerPotision()
    {
        // The flag is flipped first so the broadcast, the camera and SwitchSetting all see the new
        // value.
        GlobalVariables.IsScreenFlipped = !GlobalVariables.IsScreenFlipped;
        MonobehaviourIntegration.Broadcast(this, Message.FlipScreen, GlobalVariables.IsScreenFlipped);
        Status_Scene.Inst.MainCamera_orientation = !GlobalVariables.IsScreenFlipped;
        SwitchSetting();
    }

    /// <summary>
    /// The sprite set in each branch is set again by SwitchSetting from the same field.
    /// </summary>
    public void Sound()
    {
        if (sound)
        {
            sound_img.sprite = sound_off;
            sound = false;
            GlobalVariables.SetBool("sound", false);
        }
        else
        {
            sound_img.sprite = sound_on;
            sound = true;
            GlobalVariables.SetBool("sound", true);
        }

        GlobalVariables.Sound = sound;
        SwitchSetting();
    }

    /// <summary>
    /// Besides storing the flag, starts or stops playback through the BackgroundMusic singleton.
    /// </summary>
    public void Music()
    {
        if (music)
        {
            music = false;
            GlobalVariables.SetBool("music", false);
            BackgroundMusic.Instance.StopMusic();
        }
        else
        {
            music = true;
            GlobalVariables.SetBool("music", true);
            BackgroundMusic.Instance.PlayMusic();
        }

        GlobalVariables.Music = music;
        SwitchSetting();
    }


    /// <summary>
    /// Per-instance flag, so the analytics event fires at most once per component lifetime.
    /// </summary>
    bool is_aiming_tip_button_pressed = false;

    public void AimingTip()
    {
        if (!is_aiming_tip_button_pressed)
        {
            is_aiming_tip_button_pressed = true;
            My_GoogleAnalytics.Instance.Aming_Tip();
        }

        // Wraps around, for example 2 becomes 3 and then 0.
        aiming_tip += 1;
        if (aiming_tip > 2) aiming_tip = 0;

        PlayerPrefs.SetInt("aiming_tip", aiming_tip);
        GlobalVariables.AimingTip = aiming_tip;
        SwitchSetting();
    }

    /// <summary>
    /// The label is read after the call, so it shows whatever BackgroundId holds once Background
    /// has handled the change.
    /// </summary>
    public void ChangeBackground()
    {
        Background.instance.ChangeBackground();

        if (GlobalVariables.BackgroundId == 0)
        {
            background_text.text = "Background OFF";
        }
        else
        {
            background_text.text = "Background " + GlobalVariables.BackgroundId;
        }
    }
}
