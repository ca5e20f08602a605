using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The online match's HUD: both health bars, the score, the message panel and the exit button.
/// </summary>
public class Game_UI_Button_Controller : MonoBehaviour
{
    [SerializeField] private Scrollbar Live_Scrol_Enemy;
    [SerializeField] private Scrollbar Live_Scrol_Player;
    [SerializeField] private Text Text_Score_Left;
    [SerializeField] private Text Text_Score_Right;
    [SerializeField] private GameObject Massage_Panel;
    [SerializeField] private Text Text_Massage;

    private int score_left;
    private int score_right;

    public static Game_UI_Button_Controller Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    // true - полоса противника, false - моя; amount - доля полосы
    public void Change_Live_Scrol(bool enemy, float amount)
    {
        Scrollbar bar = enemy ? Live_Scrol_Enemy : Live_Scrol_Player;
        bar.size = Mathf.Max(0, bar.size - amount);
    }

    // Новый раунд: обе полосы полные
    public void Restart_Live_Scrol()
    {
        Live_Scrol_Enemy.size = 1f;
        Live_Scrol_Player.size = 1f;
    }

    // true - очко левому (камера не перевернута), false - правому
    public void Set_Scores(bool left)
    {
        if (left) Text_Score_Left.text = (++score_left).ToString();
        else Text_Score_Right.text = (++score_right).ToString();
    }

    // false - "обновите приложение", true - противник вышел
    public void Open_Massage_Panel(bool enemy_left)
    {
        Text_Massage.text = enemy_left ? "Opponent left the game" : "Update the app to play online";
        Massage_Panel.SetActive(true);
    }

    // Кнопка выхода из матча
    public void Button_Click_Exit()
    {
        MultiplayerController.Instance.LeaveGame();
    }
}
