/*
 * Loads saved player settings from Storage in Init, with defaults when a key is missing, and
 * exposes them and the inspector values through static properties. Values that come from inspector
 * fields are read through the single instance kept in _this. Each Toggle, Flip or Change method
 * updates the static value and writes it back under the key it is read from: 0 or 1 for flags, and
 * the raw integer for the color index and blood level. Properties that read inspector fields throw
 * until Init has set _this.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniArmy;

public class Settings : Manager
{
    [Header("Разрывать части тела от попадания")]
    [SerializeField]
    private bool _breakBodies;
    [Header("Дебаг ежедневной награды")]
    [SerializeField]
    private bool _fastReward;
    [Header("Показывать FPS")]
    [SerializeField]
    private bool _showFPS;

    public static bool SoundsEnabled { get; private set; }
    public static bool MusicEnabled { get; private set; }
    public static bool ScreenFlipped { get; private set; }
    public static bool BreakBodies { get { return _this._breakBodies; } }
    public static bool DailyRewardDebug { get { return _this._fastReward; } }
    public static bool ShowFPS { get { return _this._showFPS; } }
    [SerializeField]
    private Color[] BackgroundColors;
    public static Color[] backgroundColors { get { return _this.BackgroundColors; } }
    public static bool generateAllMannequins = false;
    private static int _bgColorIndex;
    /// <summary>
    /// With no saved bgcl, the index stays at its default 0, which is the first color.
    /// </summary>
    public static Color BackgroundColor { get { return _this.BackgroundColors[_bgColorIndex]; } }

    public static bool isNotificationsEnabled { get; private set; }

    [Header("Shield Debug")]
    [SerializeField]
    private float Duration;

    [SerializeField]
    private float Recharge;

    public static float shieldDuration { get { return _this.Duration; } }
    public static float shieldRecharge { get { return _this.Recharge; } }

    /// <summary>
    /// Stored as an integer (NORMAL 0, LOW 1, OFF 2), so reordering the members changes what saved
    /// values mean.
    /// </summary>
    public enum BloodLevel { NORMAL, LOW, OFF }
    public static BloodLevel bloodLevel { get; private set; }

    private static Settings _this;

    public static event Action<bool> onScreenFlip;

    public override void Init()
    {
        base.Init();
        // Targets 60 fps and keeps the screen from dimming while the app runs.
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        _this = this;
        SoundsEnabled = true;
        // Each setting first gets its default and is then overridden by the saved 0 or 1 when the
        // key exists: sounds start on, music off, flip off and notifications on.
        if (Storage.HasKey("snd")) SoundsEnabled = Storage.GetInt("snd") != 0;
        MusicEnabled = false;
        if (Storage.HasKey("mus")) MusicEnabled = Storage.GetInt("mus") != 0;
        ScreenFlipped = false;
        if (Storage.HasKey("flip")) ScreenFlipped = Storage.GetInt("flip") != 0;
        isNotificationsEnabled = true;
        if (Storage.HasKey("ntf")) isNotificationsEnabled = Storage.GetInt("ntf") != 0;

        if (Storage.HasKey("bgcl")) _bgColorIndex = Storage.GetInt("bgcl");
        bloodLevel = BloodLevel.NORMAL;
        // Cast straight from the stored integer, so a saved 1 gives LOW.
        if (Storage.HasKey("bld")) bloodLevel = (BloodLevel)Storage.GetInt("bld");

        OnInitComplete();

    }

    public static void ToggleSounds(bool isOn)
    {
        SoundsEnabled = isOn;
        Storage.SetInt("snd", isOn ? 1 : 0);
    }

    public static void ToggleMusic(bool isOn)
    {
        MusicEnabled = isOn;
        Storage.SetInt("mus", isOn ? 1 : 0);
    }

    /// <summary>
    /// Flips by default. The new state is saved first, and then any onScreenFlip subscribers
    /// receive it.
    /// </summary>
    public static void FlipScreen(bool isFlipped = true)
    {
        ScreenFlipped = isFlipped;
        Storage.SetInt("flip", ScreenFlipped ? 1 : 0);

        if (onScreenFlip != null)
            onScreenFlip(ScreenFlipped);
    }

    public static void NextBGColor()
    {
        // Advances and wraps, then saves: with three colors, index 2 becomes 3 and is reset to 0.
        _bgColorIndex++;
        if (_bgColorIndex >= _this.BackgroundColors.Length)
            _bgColorIndex = 0;

        Storage.SetInt("bgcl", _bgColorIndex);
    }

    public static void ChangeNotificationsStatus(bool isOn)
    {
        isNotificationsEnabled = isOn;
        Storage.SetInt("ntf", isOn ? 1 : 0);
    }

    public static void ChangeBloodLevel(BloodLevel level)
    {
        bloodLevel = level;
        Storage.SetInt("bld", (int)level);
    }
}
