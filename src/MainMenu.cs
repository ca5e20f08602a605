/*
 * Drives the main menu. It shows the no-ads button from the purchase status and restores the ad
 * consent toggle from PlayerPrefs under "visiblToggleAdMob". It also saves that toggle and passes
 * it to Status_Scene, and handles quit and analytics clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {
	public static MainMenu Instance { get; private set; }
	[SerializeField]GameObject No_Ads;
	public Toggle toggle_AdMob;


	private void Awake() {
		// Holds the latest menu so other code can reach Set_Active_No_Ads_Button.
		Instance = this;
		
	}
	private void Start()
	{
		Get_Active_No_Ads_Button();
		StartVisible_toggle_AdMob();
		
		
	}
    
	public void Exit()
	{
		// The analytics session is closed before quitting, while the app is still running.
		My_GoogleAnalytics.Instance.Button_Stop_Session();
		Application.Quit();
		
	}
    
    public void Get_Active_No_Ads_Button()
    {
        if (Unity_PurchaiseIAP.Instance.Status_Admob_Purchase)
        {
            No_Ads.SetActive(true);

        }
        else
        {
            No_Ads.SetActive(false);

        }
    }
    public void Set_Active_No_Ads_Button(bool stat)
    {
        if (stat)
        {
            No_Ads.SetActive(true);

        }
        else
        {
            No_Ads.SetActive(false);

        }
    }
    public void Click_Button_No_Ads()
    {
		My_GoogleAnalytics.Instance.Click_Button_NO_ADS();
    }

    ///-----ADMOB GDPR
    void StartVisible_toggle_AdMob()
    {
        // The stored value is inverted: 0 means toggle on and 1 off. With no key the toggle shows
        // on, but Status_Scene is not told until SubmitButton saves a choice.
        if (!PlayerPrefs.HasKey("visiblToggleAdMob"))
        {
            toggle_AdMob.isOn = true;
		}
        else if (PlayerPrefs.GetInt("visiblToggleAdMob") == 0)
        {
            toggle_AdMob.isOn = true;
            Assets.All_Scripts.Status_Scene.Inst.SetAcces_GDPR(true);

        }
        else
        {
            toggle_AdMob.isOn = false;
            Assets.All_Scripts.Status_Scene.Inst.SetAcces_GDPR(false);
        }
    }
    public void SubmitButton()
    {
        if (toggle_AdMob.isOn)
        {
            PlayerPrefs.SetInt("visiblToggleAdMob", 0);
            Assets.All_Scripts.Status_Scene.Inst.SetAcces_GDPR(true);

        }
        else
        {
            PlayerPrefs.SetInt("visiblToggleAdMob", 1);
            Assets.All_Scripts.Status_Scene.Inst.SetAcces_GDPR(false);
        }
    }
    public void OpenPrivacePolicy()
    {
        Application.OpenURL("http://games-studio.example/private-policy.html");
	}




}
