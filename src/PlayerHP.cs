using Assets.All_Scripts;
using UnityEngine;

/// <summary>
/// The local player's health in the online match (the counterpart of EnemyHP).
/// </summary>
public class PlayerHP : MonoBehaviour
{
    public Rigidbody2D body_rgd;
    public float hp;

    private Rigidbody2D[] rgd_bodies;
    private bool status_dead_one = true;

    public static PlayerHP Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        rgd_bodies = GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].freezeRotation = true;
        }
    }

    // Попадание стрелы противника на моем экране
    public void TakeDamage(float damage)
    {
        if (status_dead_one)
        {
            hp -= damage;
            Game_UI_Button_Controller.Instance.Change_Live_Scrol(false, damage / 4);
            if (hp <= 0)
            {
                MultiplayerController.Instance.M_Send_Confirmation_Dead();
                Dead();
            }
        }
    }

    // Противник сообщил, что убил меня на своем экране
    public void Call_Dead_INET()
    {
        if (status_dead_one)
        {
            Game_UI_Button_Controller.Instance.Change_Live_Scrol(false, 1f);
            Dead();
        }
    }

    // Рэгдолл, очко противнику, конец раунда
    private void Dead()
    {
        status_dead_one = false;
        hp = 0;
        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].freezeRotation = false;
        }
        body_rgd.isKinematic = false;
        Ruka_Controller.Instance.enabled = false;
        Game_UI_Button_Controller.Instance.Set_Scores(!Status_Scene.Inst.MainCamera_orientation);
        Game_Controller.Instance.Round_Over(false);
    }
}
