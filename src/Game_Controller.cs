using Assets.All_Scripts;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// The online match ("MainGame_2"): my turn order, the turn bar, and the match's messages to the opponent.
/// The match ends 3 s after either archer dies: we leave the room and go back to the lobby.
/// </summary>
public class Game_Controller : MonoBehaviour
{
    public static Game_Controller Instance { get; private set; }

    public byte A_my_number_order_goog_mas;   // мой номер очереди 0/1 (место моего id среди участников комнаты)
    public GameObject prefab_sh_wa_obj;       // полоса "Fire"/"Wait" (Game_Sh_Wa_Obj)
    public Transform canvas;

    private GameObject sh_wa_obj;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Start()
    {
        Status_Scene.Inst.what_is_this_scene = "MainGame_2";

        // Участники комнаты отсортированы по id, первый ходит первым
        A_my_number_order_goog_mas = (byte)Mathf.Max(0, MultiplayerController.Instance.GetAllPlayers().IndexOf(PlayGamesPlatform.Instance.RealTime.GetSelf()));

        MultiplayerController.Instance.UPDATE_FOR_FUTURE();
        Ruka_Controller.Instance.Create_new_Strela();
        Start_Turn(A_my_number_order_goog_mas == 0);
    }

    // Новая полоса хода: мой ход ("Fire") или ход противника ("Wait", противнику сообщаем, что ходит он)
    public void Start_Turn(bool my_turn)
    {
        if (sh_wa_obj != null) Destroy(sh_wa_obj);
        sh_wa_obj = Instantiate(prefab_sh_wa_obj, canvas);
        sh_wa_obj.GetComponent<Game_Sh_Wa_Obj>().Start_Status(my_turn);

        if (!my_turn)
        {
            MultiplayerController.Instance.Multi_Send_Massage_Over_Wait((byte)(1 - A_my_number_order_goog_mas));
        }
    }

    // Противник убит на моем экране
    public void Send_Dead_Enemy()
    {
        MultiplayerController.Instance.Send_Dead_Enemy_inet();
        Match_Over();
    }

    public void Match_Over()
    {
        Invoke("Leave_Room", 3f);
    }

    void Leave_Room()
    {
        MultiplayerController.Instance.LeaveGame();
    }

    // Противник покинул комнату
    public void Leave_Game_happened(string participantId)
    {
        Game_UI_Button_Controller.Instance.Open_Massage_Panel(true);
    }

    // Гугл подтвердил выход из комнаты: назад в лобби
    public void LeftRoomConfirmed()
    {
        SELNONO_ScenesLoader.Instance.Load_Scene("Main", false);
    }
}
