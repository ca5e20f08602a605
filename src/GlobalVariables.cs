/*
 * Holds process-wide static settings and flags shared across scenes. Boolean options are kept in
 * PlayerPrefs as 1 or 0 through SetBool and GetBool, the screen-flip flag is loaded lazily from
 * Storage and cached, and setting IsDebug broadcasts the change.
 */
using Assets.SimpleAndroidNotifications.Example.Demo;
using UnityEngine;


public class GlobalVariables
{
    // Read at start with the defaults GameSettings seeds, so a scene that runs before the menu's settings keeps them.
    public static bool Sound = PlayerPrefs.GetInt("sound", 1) == 1;
    public static bool Music = PlayerPrefs.GetInt("music", 1) == 1;
    public static bool IsMusicPaused;

    public static bool Invitation = true;

    public static int BackgroundId;

    public static int AimingTip;
    public static bool TutorialIsCompleted;

    public static string NextSceneAfterTutorial;

    public static bool IsFirstLaunch;
    
    /// <summary>
    /// Stores true as 1 and false as 0.
    /// </summary>
    public static void SetBool(string key, bool state)
    {
        PlayerPrefs.SetInt(key, state ? 1 : 0);
    }

    /// <summary>
    /// Any stored value other than 1, including a missing key, which GetInt reads as 0, gives
    /// false.
    /// </summary>
    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key) == 1;
    }

    public static bool StatusShowTutorialScene;

    public static int DeathsFromFirstEnemyCount;

    public static bool IsDebug
    {
        get { return isDebug; }
        // Broadcasts ShowDebug on every assignment, even when the value does not change.
        set
        {
            isDebug = value;
            Messenger.Broadcast(Message.ShowDebug, value);
        }
    }

    private static bool isDebug;

    /// <summary>
    /// The first read loads "scrflp" from Storage once and later reads use the cache; any stored
    /// value other than 1 means not flipped. The setter updates the cache and storage together.
    /// </summary>
    public static bool IsScreenFlipped
    {
        get
        {
            if (_isScreenFlipped < 0)
            {
                _isScreenFlipped = Storage.GetInt("scrflp");
            }

            return _isScreenFlipped == 1;
        }
        set
        {
            _isScreenFlipped = value ? 1 : 0;
            Storage.SetInt("scrflp", _isScreenFlipped);
        }
    }

    /// <summary>
    /// -1 marks a value not yet loaded from Storage.
    /// </summary>
    private static int _isScreenFlipped = -1;

    public static bool IsExitOrReload;
}
