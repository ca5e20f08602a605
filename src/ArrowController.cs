using Assets.All_Scripts;
using DG.Tweening;
using UnityEngine;

public class ArrowController : MonoBehaviour
{
    public bool isStack;
    public bool isFollowTrajectory;

    public Rigidbody2D bulletRigidbody; //Твердое тело (управляет пулей)
    public Transform blade; //Ссылка на наконечник пули
    public Transform point; //Ссылка на точку которая показывает что пуля попала в монстра
    public SpriteRenderer blade_spr_rnd; //Рендерер спрайта наконечника стрелы
    public GameObject test;
    public GameObject mini_explosion;
    public bool who_shot_this_arrow;
    bool bool_Send_Massage_Opponent_for_him_step = true;
    Tween delayed_destroy;
    void Start()
    {
        delayed_destroy = DOVirtual.DelayedCall(3, () =>
        {
            if (!isStack)
            {
                Send_Massage_Opponent_for_him_step();
                Destroy(gameObject);
            }
        });

    }
    void Update()
    {
        if (isStack) { return; }

        if (isFollowTrajectory)
        {
            if (bulletRigidbody.velocity.magnitude != 0)
            {
                // Получаем тангенс угла стрелы 
                // Превращаем его в Эллерны
                // Ставим стрелу у игрока.
                float angle = Mathf.Atan2(bulletRigidbody.velocity.y, bulletRigidbody.velocity.x) * Mathf.Rad2Deg;
                bulletRigidbody.MoveRotation(angle);
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isStack) { return; }

        if (other.tag == "Ground")
        {
            if (!isStack)
            {
                isStack = true;
                isFollowTrajectory = false;
            }
            //////// Выключает границу пули
            GetComponentInChildren<Collider2D>().enabled = false;
            bulletRigidbody.simulated = false;

            blade_spr_rnd.sortingOrder = -2;
            Send_Massage_Opponent_for_him_step();
        }
        if (other.tag == "Enemy")
        {
            CollideWithEnemy(other);
            Send_Massage_Opponent_for_him_step();
        }
        if (other.tag == "Player")
        {
            CollideWithPlayer(other);
            Send_Massage_Opponent_for_him_step();
        }
        if (other.tag == "Colliders_for_delete_arrow")
        {
            Send_Massage_Opponent_for_him_step();
        }

    }
    void CollideWithPlayer(Collider2D other)
    {
        // Рейкаст что бы правильно воткнуться в голову /тело
        RaycastHit2D[] allRaycastHit = Physics2D.LinecastAll(transform.position, point.position);
        for (int i = 0; i < allRaycastHit.Length; i++)
        {
            if (allRaycastHit[i].collider == null)
            { continue; }

            // Если попали то же спрайт привязывается к "Тело/голова"
            if (allRaycastHit[i].collider.tag == "Player")
            {
                if (!isStack)
                {
                    isStack = true;
                    isFollowTrajectory = false;

                    //////// Выключает границу пули
                    GetComponentInChildren<Collider2D>().enabled = false;
                }
                bulletRigidbody.simulated = false;

                //////// Меняет порядок сортировки для рендеринга
                //////// (движок отрисовывает спрайт наконечника стрелы   за спрайтом   пули (дополнительная анимация для правильной отрисовки))
                blade_spr_rnd.sortingOrder = -2;
                //////// Ставит спрайт к босу боса поэтому он поворачиваеться когда бос поворачиваеться
                transform.SetParent(allRaycastHit[i].collider.transform);

                //////// СРАБОТКА УРОНА
                allRaycastHit[i].collider.GetComponent<PlayerCriticalPoint>().TakeHit(blade, bulletRigidbody.rotation);

                //////// Фигня при ударе
                GameObject part = Instantiate(mini_explosion, allRaycastHit[i].point, transform.rotation);
                Destroy(part, 0.04f);

                break;

            }
        }
    }

    void CollideWithEnemy(Collider2D other)
    {
        // Рейкаст что бы правильно воткнуться в голову /тело
        RaycastHit2D[] allRaycastHit = Physics2D.LinecastAll(transform.position, point.position);
        for (int i = 0; i < allRaycastHit.Length; i++)
        {
            if (allRaycastHit[i].collider == null)
            { continue; }

            // Если попали то же спрайт привязывается к "Тело/голова"
            if (allRaycastHit[i].collider.tag == "Enemy")
            {
                if (!isStack)
                {
                    isStack = true;
                    isFollowTrajectory = false;

                    //////// Выключает границу пули
                    GetComponentInChildren<Collider2D>().enabled = false;
                }
                bulletRigidbody.simulated = false;

                //////// Меняет порядок сортировки для рендеринга
                //////// (движок отрисовывает спрайт наконечника стрелы   за спрайтом   пули (дополнительная анимация для правильной отрисовки))
                blade_spr_rnd.sortingOrder = -2;
                //////// Ставит спрайт к босу боса поэтому он поворачиваеться когда бос поворачиваеться
                transform.SetParent(allRaycastHit[i].collider.transform);

                //////// СРАБОТКА УРОНА
                allRaycastHit[i].collider.GetComponent<EnemyCriticalPoint>().TakeHit(blade, bulletRigidbody.rotation);

                //////// Фигня при ударе
                GameObject part = Instantiate(mini_explosion, allRaycastHit[i].point, transform.rotation);
                Destroy(part, 0.04f);

                break;

            }
        }
    }
    void CollideWithGround()
    {

        //////// СТола о поверхность
        //////// CircleCast круог для определения того стола ли из ряда Рейкастов
        RaycastHit2D hit = Physics2D.CircleCast((Vector2)blade.position, 0.120f, Vector2.zero);
        if (hit.collider == null)
        { // (для неправильно расставленных границ)
            // Если уотрукался в пустоту то остановка и увеличение стрелы 
            // (что бы точно видеть точку стыковки)
            this.transform.localScale *= 2f;
            Time.timeScale = 0f;
            return;
        }
        if (hit.collider.tag == "Ground")
        {
            bulletRigidbody.simulated = false;

            // Меняет порядок сортировки для рендеринга
            //(движок отрисовывает спрайт наконечника стрелы   за спрайтом   пули (дополнительная анимация для правильной отрисовки))
            blade_spr_rnd.sortingOrder = -2;
        }

    }
    void OnEnable()
    {
        Game_Send_Massage_Controller.Kill_all_arrow += Kill_arrow;
    }
    void OnDisable()
    {
        Game_Send_Massage_Controller.Kill_all_arrow -= Kill_arrow;
    }
    void OnDestroy()
    {
        delayed_destroy.Kill();
    }
    void Kill_arrow()
    {
        Destroy(gameObject);
    }
    void Send_Massage_Opponent_for_him_step()
    {
        if (bool_Send_Massage_Opponent_for_him_step)
        {
            if (Status_Scene.Inst.status_first_shot_after_dead)
            {
                if (who_shot_this_arrow)
                {
                    bool_Send_Massage_Opponent_for_him_step = false;
                }
            }
        }
    }
}
