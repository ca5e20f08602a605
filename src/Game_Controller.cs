using Assets.All_Scripts;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// The online match ("MainGame_2"): my turn order, the turn bar, the match's messages to the opponent, and the rounds:
/// 3 s after either archer dies, new archers with full health take the field and the scores go on. The match ends when
/// a player leaves the room.
/// </summary>
public class Game_Controller : MonoBehaviour
{
    public static Game_Controller Instance { get; private set; }

    public byte A_my_number_order_goog_mas;   // мой номер очереди 0/1 (место моего id среди участников комнаты)
    public GameObject prefab_sh_wa_obj;       // полоса "Fire"/"Wait" (Game_Sh_Wa_Obj)
    public GameObject prefab_player;          // новые лучники после смерти
    public GameObject prefab_enemy;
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
        Status_Scene.Inst.status_first_shot_after_dead = false;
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
        Round_Over(true);
    }

    // Смерть: смайл (true - я убил, false - убили меня), через 3 с новый раунд
    public void Round_Over(bool i_won)
    {
        Game_Smile_Controller.Instance.Show_smile(i_won);
        Invoke("New_Round", 3f);
    }

    // Новые лучники с полным здоровьем, стрелы убраны, очки остаются, ходы как в начале
    void New_Round()
    {
        Game_Send_Massage_Controller.Instance.Kill_All_Arrow();
        Game_UI_Button_Controller.Instance.Restart_Live_Scrol();
        Destroy(PlayerHP.Instance.gameObject);
        Destroy(EnemyHP.Instance.gameObject);
        Status_Scene.Inst.new_player_gameObj = New_Archer(prefab_player);
        Status_Scene.Inst.new_enemy_gameObj = New_Archer(prefab_enemy);
        Ruka_Controller.Instance.Create_new_Strela();
        Start_Turn(A_my_number_order_goog_mas == 0);
        Status_Scene.Inst.status_first_shot_after_dead = true;
    }

    GameObject New_Archer(GameObject prefab)
    {
        GameObject archer = Instantiate(prefab);
        archer.name = prefab.name;   // свою руку Ruka_Controller узнает по имени лучника
        return archer;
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
