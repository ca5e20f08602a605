using Assets.All_Scripts;
using UnityEngine;

/// <summary>
/// The online match ("MainGame_2"): my turn order, the turn bar, and the match's messages to the opponent.
/// </summary>
public class Game_Controller : MonoBehaviour
{
    public static Game_Controller Instance { get; private set; }

    public byte A_my_number_order_goog_mas;   // мой номер очереди 0/1 (по id участников комнаты)
    public GameObject prefab_sh_wa_obj;       // полоса "Fire"/"Wait" (Game_Sh_Wa_Obj)

    void Awake()
    {
        Instance = this;
    }

    // Противник убит на моем экране
    public void Send_Dead_Enemy()
    {
    }

    // Противник покинул комнату
    public void Leave_Game_happened(string participantId)
    {
    }

    // Гугл подтвердил выход из комнаты
    public void LeftRoomConfirmed()
    {
    }
}
