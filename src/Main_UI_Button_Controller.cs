/*
 * Drives the main menu's multiplayer UI. Button handlers toggle panels, swap the connect panel's
 * background sprite and call into MultiplayerController, while flags on Status_Scene.Inst record
 * whether a matchmaking or invitation flow is running. Open_Multiplaer_Panel is the one switch
 * that sets each panel layout. OK and Close read the flags to decide whether to leave the game
 * before clearing the panel. Regaining app focus briefly shows the invitation canvas's waiting
 * plaque.
 */
using Assets.All_Scripts;
using Assets.All_Scripts.Options;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class Main_UI_Button_Controller : MonoBehaviour {

    [SerializeField] private GameObject Panel_Connect;
    [SerializeField] private GameObject Button_Find_Friend;
    [SerializeField] private GameObject Progress_Prog;
    [SerializeField] private GameObject Text_Connec_failed;
    [SerializeField] private GameObject Button_OK;
    [SerializeField] private GameObject Pane_Wait;
    [SerializeField] private GameObject Button_Show_invi;
    [SerializeField] private GameObject Button_Create_inv;
    [SerializeField] private GameObject Settings_panel;
    [SerializeField] private Image Panel_background;

    [Header("--- panels sprites ---")]
    [SerializeField] private Sprite sp_panel_3_button;
    [SerializeField] private Sprite sp_panel_waite_connect;
    [SerializeField] private Sprite sp_panel_faild_ok;


    /// <summary>
    /// Assigned in Awake, so other scripts can reach the controller from their Start methods
    /// onward.
    /// </summary>
    public static Main_UI_Button_Controller Instance { get; private set; }

    void Awake ()
    {
        // Each Awake overwrites this, so the last component to wake is the one Instance returns.
        Instance = this;
    }

    // Use this for initialization
    private void Start ()
    {
        Status_Scene.Inst.what_is_this_scene = "Main";

        Settings_panel.SetActive(true);

        // With the flag false both invitation buttons are drawn at alpha 127 of 255, about half
        // opacity. The Create and Show handlers below then do nothing when clicked.
        if (GlobalVariables.Invitation)
        {
            Button_Show_invi.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            Button_Create_inv.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }
        else
        {
            Button_Show_invi.GetComponent<Image>().color = new Color32(255, 255, 255, 127);
            Button_Create_inv.GetComponent<Image>().color = new Color32(255, 255, 255, 127);
        }

    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            Debug.Log("<<<<<<<<<<<<    ФОКУС ПОЯВИЛСЯ >>>>>>>>>>>>>");
            // Runs on every focus regain; losing focus only logs.
            StartCoroutine(Is_Active_Waiting_Panel_After());
        }
        else
        {
            Debug.Log("<<<<<<<<<<<<    ФОКУС БЫЛ ПОТЕРЕН >>>>>>>>>>>>>");
        }
    }
////////////////////////////   крутит плашку подмены ждя >>>>>>>>>>
    IEnumerator Is_Active_Waiting_Panel_After()
    {
        // The plaque is shown at once, then hidden after the first one-second wait when the
        // coroutine exits, so it stays up for about one second.
        Canvas_Invitation_Controller.Instance.Show_plashka_waiting(true);

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(1f);
            if(!Progress_Prog.activeSelf && !Text_Connec_failed.activeSelf && Settings_panel.activeSelf)
            {
                
            }
            Canvas_Invitation_Controller.Instance.Show_plashka_waiting(false);
            yield break;
        }
    }

    /////////////////>>>////////// ---- Нажата кнопка "Multiplaer" ---- //////////////<<<////////////
    public void Button_Click_Multiplaer()
    {
        // The wait pane stays up until a later Open_Multiplaer_Panel call, since every case of
        // that method hides it first.
        Open_Multiplaer_Panel("open_panel_wait");
        MultiplayerController.Instance.SignInAndStartMPGame();
    }
    
    public void Button_Click_Find_Opponent()
    {
        Status_Scene.Inst.status_order_invitation = true;

        Pane_Wait.SetActive(false);
        // False marks matchmaking as running. Button_Click_Close reads this to call LeaveGame, and
        // Button_Click_OK sets it back to true.
        Status_Scene.Inst.status_MatchMaking = false;
        Status_Scene.Inst.status_Close_mMatch = true;

        // The settings panel is hidden before the connect panel with its progress indicator is
        // shown.
        Open_Multiplaer_Panel("hide_settings_panel");
        Open_Multiplaer_Panel("open_connect_panel_and_progres_wite");
        MultiplayerController.Instance.StartMatchMaking();
    }

    public void Button_Click_OK()
    {
        // Only the invitation handlers set this flag, so the game is left here only for those
        // flows. The flag is then cleared, so a later OK does not leave again.
        if (Status_Scene.Inst.status_create_inv_native_rezult)
        {
            MultiplayerController.Instance.LeaveGame();
        }
        Status_Scene.Inst.status_create_inv_native_rezult = false;

        // Hides every connect-panel element regardless of which case of Open_Multiplaer_Panel
        // showed it.
        Button_Show_invi.SetActive(false);
        Button_Create_inv.SetActive(false);

        Button_Find_Friend.SetActive(false);
        Progress_Prog.SetActive(false);
        Text_Connec_failed.SetActive(false);
        Button_OK.SetActive(false);
        Panel_Connect.SetActive(false);


        Status_Scene.Inst.status_MatchMaking = true;
    }

    public void Button_Click_Close()
    {
        // For an invitation flow, the invitation is cancelled and the game left, and the
        // invitation order flag is cleared.
        if (Status_Scene.Inst.status_create_inv_native_rezult)
        {
            MultiplayerController.Instance.AcceptInvitation_Click_Cancel();
            MultiplayerController.Instance.LeaveGame();
            Status_Scene.Inst.status_order_invitation = false;
        }
        Status_Scene.Inst.status_create_inv_native_rezult = false;
        // Still false only while a Find Opponent matchmaking runs, because Button_Click_OK resets
        // it to true.
        if (!Status_Scene.Inst.status_MatchMaking)
        {
            Status_Scene.Inst.status_Close_mMatch = false;
            MultiplayerController.Instance.LeaveGame();
        }
        My_GoogleAnalytics.Instance.Close_Multiplaer_Connection();
        // The invitation flag is already false at this point, so OK's own LeaveGame branch is
        // skipped and OK only resets the panel and the matchmaking flag.
        Button_Click_OK();     
    }

    public void Open_Multiplaer_Panel(string status)
    {
        // Runs for every status, including unknown strings, which then only hide the wait pane.
        // "open_panel_wait" turns it back on.
        Pane_Wait.SetActive(false);
        switch (status)
        {
            case "open_connect_panel":
                Panel_background.sprite = sp_panel_3_button;
                Panel_Connect.SetActive(true);
                Button_Show_invi.SetActive(true);
                Button_Create_inv.SetActive(true);
                Button_Find_Friend.SetActive(true);
                break;

            case "open_connect_panel_and_progres_wite":
                Panel_background.sprite = sp_panel_waite_connect;
                Panel_Connect.SetActive(true);
                Button_Show_invi.SetActive(false);
                Button_Create_inv.SetActive(false);

                Button_Find_Friend.SetActive(false);
                Progress_Prog.SetActive(true);
                Canvas_Invitation_Controller.Instance.Show_plashka_waiting(false);
                break;

            case "open_connect_panel_hide_settings_panel_and_Text_Connec_failed":
                Panel_background.sprite = sp_panel_faild_ok;
                Hide_Settings_panel();
                Panel_Connect.SetActive(true);
                Button_Show_invi.SetActive(false);
                Button_Create_inv.SetActive(false);

                Button_Find_Friend.SetActive(false);
                Progress_Prog.SetActive(false);
                Text_Connec_failed.SetActive(true);
                // Invitation flows get the short message. Matchmaking and sign-in failures get the
                // message about checking the connection.
                if (Status_Scene.Inst.status_create_inv_native_rezult)
                {
                    Text_Connec_failed.GetComponent<Text>().text = "Failed :(";
                }
                else
                {
                    Text_Connec_failed.GetComponent<Text>().text = "Connection failed...\nCheck your internet connection :(";
                }
                Button_OK.SetActive(true);
                break;

            case "open_panel_wait":
                Pane_Wait.SetActive(true);
                break;
            case "hide_panel_wait":
                Pane_Wait.SetActive(false);
                break;

            case "hide_settings_panel":
                Hide_Settings_panel();
                break;
        }
    }

    public void Hide_Settings_panel()
    {
        Settings_panel.SetActive(false);
    }

    public void Exit_This_Game()
    {
        SELNONO_ScenesLoader.Instance.Load_Scene("[3]MainScene", true);
    }

    //--invit
    public void Button_Click_Create_invitation()
    {
        if (GlobalVariables.Invitation)
        {
            // Both flags are set so that OK and Close treat the current flow as an invitation and
            // leave the game.
            Status_Scene.Inst.status_order_invitation = true;
            Status_Scene.Inst.status_create_inv_native_rezult = true;
            Open_Multiplaer_Panel("hide_settings_panel");
            Open_Multiplaer_Panel("open_connect_panel_and_progres_wite");

            MultiplayerController.Instance.StartMatchMaking_Create_invitation();
        }
    }

    public void Button_Click_Show_invitation()
    {
        if (GlobalVariables.Invitation)
        {
            Status_Scene.Inst.status_order_invitation = true;
            // Unlike Create, this leaves the panel layout unchanged and only sets the flags before
            // calling Show_invitation.
            Status_Scene.Inst.status_create_inv_native_rezult = true;
            MultiplayerController.Instance.Show_invitation();
        }
    }

}
