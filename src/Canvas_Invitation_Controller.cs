/*
 * Shows and hides the lobby's invitation panels and passes the player's answer on to
 * MultiplayerController. Awake publishes the object as Instance, so callers reach it only after
 * that Awake has run, and a later copy replaces it. Accepting sets Status_Scene's
 * status_order_invitation flag, closes the invitation and shows the waiting plate before
 * MultiplayerController is told. Cancelling closes the invitation and then declines it.
 */
using Assets.All_Scripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's invitation pop-ups (one inviter, or a count of invitations) and the waiting plate.
/// </summary>
public class Canvas_Invitation_Controller : MonoBehaviour
{
    [SerializeField] private GameObject Canvas_invitation;
    [SerializeField] private Text Text_inviter;
    [SerializeField] private GameObject More_invitation;
    [SerializeField] private Text Text_count;
    [SerializeField] private GameObject plashka_waiting;

    public bool _status_run_panels = true;   // можно ли показывать панели приглашений

    public static Canvas_Invitation_Controller Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void Show_Canvas_invitation(bool st, string inviterName)
    {
        // The name is written even when st hides the panel, so the label keeps the last inviter.
        Text_inviter.text = inviterName;
        Canvas_invitation.SetActive(st);
    }

    public void Show_More_invitation(bool st, int count)
    {
        // The count is written even when st hides the panel.
        Text_count.text = count.ToString();
        More_invitation.SetActive(st);
    }

    public void Show_plashka_waiting(bool st)
    {
        plashka_waiting.SetActive(st);
    }

    // Кнопка "Принять" в окне приглашения
    public void Click_Button_Play()
    {
        Status_Scene.Inst.status_order_invitation = true;
        Canvas_invitation.SetActive(false);
        Show_plashka_waiting(true);
        MultiplayerController.Instance.AcceptInvitation_Click_Play();
    }

    // Кнопка "Закрыть" в окне приглашения: приглашение отклонено
    public void Click_Button_Cancel()
    {
        Canvas_invitation.SetActive(false);
        MultiplayerController.Instance.AcceptInvitation_Click_Cancel();
    }

    /// <summary>
    /// Hides the invitation whatever st is and, unlike Click_Button_Cancel, tells
    /// MultiplayerController nothing.
    /// </summary>
    public void Click_Button_Close(bool st)
    {
        Canvas_invitation.SetActive(false);
    }

    /// <summary>
    /// Hides the count panel whatever st is.
    /// </summary>
    public void Click_Button_Close_Show_Inv(bool st)
    {
        More_invitation.SetActive(false);
    }
}
