/*
 * Manages cross-promotion buttons. On start it records in PlayerPrefs which promoted apps are
 * already installed, then shows at most one button, the first whose hide flag is false. Opening an
 * app from its button records it, hides the button and credits coins through PlayerInventory. The
 * remaining buttons open external store and social pages.
 */
using UnityEngine;

public class SocialButtons : MonoBehaviour
{
    public GameObject app1_bt;
    public GameObject app2_bt;
    public GameObject app3_bt;
    public GameObject app4_bt;
    bool hide_app1_icon;
    bool hide_app2_icon;
    bool hide_app3_icon;
    bool hide_app4_icon;

    void Start ()
    {
        // Unity objects test false when unassigned or destroyed, so a scene without any of the
        // four buttons skips all checks.
        if (!app1_bt && !app2_bt && !app3_bt && !app4_bt) return;
        // Only apps whose key is still 0 are queried, so once a key is 1 the installation check is
        // not repeated.
        if (PlayerPrefs.GetInt("TheVikings") == 0 && IsAppInstalled("com.selnono.TheVikings"))
            PlayerPrefs.SetInt("TheVikings", 1);
        if (PlayerPrefs.GetInt("TheCatapult") == 0 && IsAppInstalled("com.selnono.TheCatapult"))
            PlayerPrefs.SetInt("TheCatapult", 1);
        if (PlayerPrefs.GetInt("TheSpearman") == 0 && IsAppInstalled("com.selnono.TheSpearman"))
            PlayerPrefs.SetInt("TheSpearman", 1);
        if (PlayerPrefs.GetInt("TheNinja") == 0 && IsAppInstalled("com.selnono.TheNinja"))
            PlayerPrefs.SetInt("TheNinja", 1);
        hide_app1_icon  = GlobalVariables.GetBool("TheVikings");
        hide_app2_icon = GlobalVariables.GetBool("TheCatapult");
        hide_app3_icon  = GlobalVariables.GetBool("TheSpearman");
        hide_app4_icon = GlobalVariables.GetBool("TheNinja");

        // Buttons are tried in order 1 to 4 and only the first with a false hide flag is shown,
        // e.g. with app 1 hidden and app 2 not, only app2_bt is active.
        if (!hide_app1_icon && !hide_app2_icon && !hide_app3_icon && !hide_app4_icon)
        {
                app1_bt.SetActive(true);
                app2_bt.SetActive(false);
                app3_bt.SetActive(false);
                app4_bt.SetActive(false);
            
        }
        else if (!hide_app1_icon)
        {
                app1_bt.SetActive(true);
                app2_bt.SetActive(false);
                app3_bt.SetActive(false);
                app4_bt.SetActive(false);
            
        }
        else if (!hide_app2_icon)
        {
                app1_bt.SetActive(false);
                app2_bt.SetActive(true);
                app3_bt.SetActive(false);
                app4_bt.SetActive(false);
            
        }
        else if (!hide_app3_icon)
        {
                app1_bt.SetActive(false);
                app2_bt.SetActive(false);
                app3_bt.SetActive(true);
                app4_bt.SetActive(false);
            
        }
        else if (!hide_app4_icon)
        {
                app1_bt.SetActive(false);
                app2_bt.SetActive(false);
                app3_bt.SetActive(false);
                app4_bt.SetActive(true);

        }
        else
        {
            // All four hide flags are set, so no promotion button remains.
            app1_bt.SetActive(false);
            app2_bt.SetActive(false);
            app3_bt.SetActive(false);
            app4_bt.SetActive(false);
        }
    }

    public void OpenApp1()
    {
        Application.OpenURL("market://details?id=com.selnono.TheVikings");
        PlayerPrefs.SetInt("TheVikings", 1);
        app1_bt.SetActive(false);
        // App 1 pays 999 coins and the other three pay 499 each, added through the money property
        // so the total is saved and shown.
        PlayerInventory.money_count += 999;
    }

    public void OpenApp2()
    {
        Application.OpenURL("market://details?id=com.selnono.TheCatapult");
        PlayerPrefs.SetInt("TheCatapult", 1);
        app2_bt.SetActive(false);
        PlayerInventory.money_count += 499;
    }
    public void OpenApp3()
    {
        Application.OpenURL("market://details?id=com.selnono.TheSpearman");
        PlayerPrefs.SetInt("TheSpearman", 1);
        app3_bt.SetActive(false);
        PlayerInventory.money_count += 499;
    }
    public void OpenApp4()
    {
        Application.OpenURL("market://details?id=com.selnono.TheNinja");
        PlayerPrefs.SetInt("TheNinja", 1);
        app4_bt.SetActive(false);
        PlayerInventory.money_count += 499;
    }

    /// <summary>
    /// Asks the Android package manager through JNI for the package's launch intent; a null intent
    /// or a thrown exception counts as not installed.
    /// </summary>
    bool IsAppInstalled(string bundleID) {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject> ("getPackageManager");
  
        Debug.Log(" ********LaunchOtherApp ");
        AndroidJavaObject launchIntent = null;
        try{  
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleID);
        } catch (System.Exception e){    
            Debug.Log("exception"+e.Message);
  
        }
  
        if (launchIntent == null)
        {
            return false;
  
        }
        else
        {
            return true;
        }



    }

    /// <summary>
    /// These handlers only open external pages and change no saved state.
    /// </summary>
    public void bt_MoreApp()
    {   Application.OpenURL("market://search?q=pub:SELNONO");}

    public void bt_RateApp()
    {  Application.OpenURL("market://details?id=com.selnono.TheArchers2");}

    public void bt_Facebook()
    {  Application.OpenURL("https://www.facebook.com/TelmeTorGames");}

    public void bt_Twitter()
    {  Application.OpenURL("https://twitter.com/TelmeTorApps");}
    public void bt_Vk()
    {  Application.OpenURL("https://vk.com/telmetorgames");}

    public void bt_G_plus()
    {  Application.OpenURL("https://plus.google.com/u/1/000000000000000000000/posts");}
}
