/*
 * Shows a turn indicator that reads Fire in green or Wait in red and fills a scrollbar over a
 * fixed time, then destroys its own game object. Start_Status or Set_Task_Wait sets the label and
 * the fire flag and starts the Wait coroutine. Wait grows the scrollbar in 100 small steps, then
 * resets the bar and calls Destroy_this_obj. While enabled, the object also destroys itself when
 * Game_Send_Massage_Controller raises Kill_all_arrow.
 */
using Assets.All_Scripts;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game_Sh_Wa_Obj : MonoBehaviour
{
    [SerializeField]
    private Scrollbar Shoot_or_Wait;
    [SerializeField]
    private Text text_wait;
    [SerializeField]
    private Image image_wait;

    float next_size;
    bool status_access_fire = false;
    public void Start_Status(bool st)
    {
        Debug.Log("Создался новый обект для ожидания ");
        Set_Task_Wait(st);
    }
    public void Set_Task_Wait(bool my_turn)
    {
        if (my_turn) // Прицельный выстрел
        {
            text_wait.text = "Fire";
            image_wait.color = Color.green;
            status_access_fire = true;
        }
        else 
        {
            text_wait.text = "Wait";
            image_wait.color = Color.red;
            status_access_fire = false;
        }
        // Each call starts its own Wait coroutine, so two calls run two timers that both add to
        // the same scrollbar.
        StartCoroutine(Wait(my_turn));
    }
    IEnumerator Wait(bool st)
    {
        float time = 0;

        if (st)
        {
            time = 4f;

        }else 
        {
            time = 5f;
        }

        Debug.Log("hhijtimer" + time);
        // Splits the duration into 100 waits: 4 s gives 0.04 s per step and 5 s gives 0.05 s.
        float coroutine_time = (time) / 100;
        for (int i = 0; i < 100; i++)
        {
            yield return new WaitForSeconds(coroutine_time);

            next_size = Shoot_or_Wait.size;
            if ((next_size += 0.01f) != 1)
            {
                Shoot_or_Wait.size += 0.01f;
            }
            else
            {
                Shoot_or_Wait.size = 1;
                break;
            }
        }
        if (status_access_fire)
        {
            if (Shoot_or_Wait.size >= 0.99f)
            {
                if (Status_Scene.Inst.status_first_shot_after_dead)
                {
                    Debug.Log("Отправил сообщение из обекта который должен будет удален смене");
                }
            }
        }
        next_size = 0;
        Shoot_or_Wait.size = 0;
        status_access_fire = false;
        Destroy_this_obj();
    }
    public void Destroy_this_obj()
    {
        Debug.Log("  ---- 3  ---- Образец удален");
        Destroy(gameObject);
    }
    void OnEnable()
    {
        Game_Send_Massage_Controller.Kill_all_arrow += Kill_arrow;
    }
    void OnDisable()
    {
        Game_Send_Massage_Controller.Kill_all_arrow -= Kill_arrow;
    }
    void Kill_arrow()
    {
        Destroy_this_obj();
    }
}
