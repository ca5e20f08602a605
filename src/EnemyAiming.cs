using DG.Tweening;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;
using Vector2 = UnityEngine.Vector2;

public class EnemyAiming : MonoBehaviour
{
    //HEAD
    public Transform R_arm; //Основная Рука босса (верхняя)
    public Transform L_arm; //Вторичная Рука босса (нижняя)
    public Transform R_arm_part; //Ссылка на правую руку боса которая тянит тетиву
    public Transform head; //голова босса
    public Transform L_arm_part; //Ссылка на левую руку боса которая попадает под удар при попадании стрелы
    public Transform bow; //Ссылка на лук
    public Transform bow_point; //Ссылка с которой стартует тетива к руке
    private Vector2 pos1;
    private Vector2 pos2;
    private Vector2 directionVector;
    public SpriteRenderer R_arm_spr_rnd; //Рендер правой части для того этого как она упадет от попадания
    public LineRenderer bowstring; //Линия рендер тетивы 
    private float k;
    public GameObject arrow; //Ссылка на стрелу
    public GameObject bullet; //Ссылка на пулю

    private Transform target;
    private float previousAngle; //предыдущий угол голоы для того что бы гладко повернуться
    private float angle; //угол в который смотрит голова после Рандома
    private float power; // выстрела
    private float startTime;
    private float offset;
    private float distance;
    private bool is_Dead;
    void Start()
    {
        //Вычисление Коэффициента (если его не будет то как только конечка правой руки потянеться то левая начнет неестественно повораиваться)
        float hand_distance = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);
        float bow_point_distance = Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);
        k = hand_distance / bow_point_distance;

        target = GameObject.FindGameObjectWithTag("Player").transform;
        angle = 0;
        bowstring.positionCount = 3;
        bowstring.sortingOrder = 3;
        StartShooting();
    }


    void StartShooting()
    {
        if (is_Dead) { return; }
        // Запуск стрельбы через 0,5 с
        Invoke("FindAngleAndPower", 0.5f);
    }

    void FindAngleAndPower()
    {
        if (is_Dead) { return; }
        // Появление наконечника видимым
        arrow.SetActive(true);
        // Поворачиваем руку в предыдущее положение
        previousAngle = angle;
        // Включаем наконечник
        arrow.SetActive(true);
        // Получаем положение игрока
        float targetX = target.position.x;
        float targetY = target.position.y;

        // Получаем положение босса
        float bossX = transform.position.x;
        float bossY = transform.position.y;

        // Вычисление вектора направления
        Vector2 vector = new Vector2(bossX - targetX, bossY - targetY);
        vector.Normalize();

        // Получить градусный угол из vector2
        float maxAngle = Mathf.Asin(vector.y) * Mathf.Rad2Deg;

        // Находит случайный угол от -60 до maxAngle - 5
        angle = Random.Range(-60, maxAngle - 5);

        //Вычисление скорости полета стрелы
        float l = targetX - bossX;
        float t = 2 * (bossY + (targetX - bossX) * Mathf.Tan(angle * Mathf.Deg2Rad) - targetY) / 9.81f;
        float sqr = Mathf.Sqrt(t);
        // запускаем стрелу с помощью найденного случайного уровня
        power = l / sqr / Mathf.Cos(angle * Mathf.Deg2Rad);

        // Дистанция для боезарядов
        distance = power / 6;
        if (distance > 6) { distance = 6; }

        //запускаем поворот
        startTime = Time.time;
        StartCoroutine("Rotate");
    }
    IEnumerator Rotate()
    {
        Debug.Log("IEnumerator Rotate");
        // выход из процедуры, если игрок мертв
        if (is_Dead)
        {
            StopCoroutine("Rotate");
            yield return null;
        }
        float current_angle = -500;
        while (current_angle != angle)
        {
            float t = (Time.time - startTime) / 0.5f;
            if (t > 1) { t = 1; }
            current_angle = t == 1 ? angle : Mathf.Lerp(previousAngle, angle, t);
            float current_distance = Mathf.Lerp(0, distance, t);
            // Вращаем руки и лук
            RotateHandsAndBow(current_angle, current_distance);
            yield return null;
        }
        Invoke("LaunchingArrow", 0.5f);
    }
    void RotateHandsAndBow
    (
    float a, // Угол
    float d // Дистанция Напряжения
    )
    {
        // выход из процедуры, если игрок мертв
        if (is_Dead) { return; }

        // Нормализация угла для выстрела
        if (a < 25 && a > -25)
        {
            head.rotation = Quaternion.AngleAxis(a, Vector3.forward);
        }


        a += -90;

        // Поворачивать правую руку в скрипте
        R_arm.rotation = Quaternion.AngleAxis(a, Vector3.forward);
        a -= -90;

        // РАСЧЕТ ПОВОРОТА ДРУГОЙ РУКИ

        // Вычитание расстояния между руками
        float k_i = k * Mathf.Sin(a * Mathf.Deg2Rad);

        // РАСЧЕТ ПОВОРОТА ДРУГОЙ РУКИ

        // получить угол альфа
        float alpha = Mathf.Asin(k_i) * Mathf.Rad2Deg;

        // Получить угол бета
        float beta = 180 - alpha - a;

        // Задать угол в 90 градусов, чтобы получить правильный угол поворота.
        beta -= 90;

        // Left_arm Вращение
        L_arm.rotation = Quaternion.AngleAxis(-beta, Vector3.forward);

        //////// Поворачиваем переднюю часть руки
        offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2(0, offset - d / 4);

        //////// Если рука боса упала - то ее нужно включить
        if (R_arm_part.localPosition.y > 0.029f)
        {
            R_arm_spr_rnd.enabled = false;
        }
        else
        {
            R_arm_spr_rnd.enabled = true;
        }

        //Лук Вращение
        bow.localRotation = Quaternion.Euler(new Vector3(0, 0, -(90 + alpha)));

        //Натяжение тетивы
        bowstring.SetPosition(1, new Vector3(-0.4f + d / 4, 0.1f, 0));


    }


    void LaunchingArrow()
    {
        if (is_Dead) { return; }

        //Вырубление стрелы в руке
        arrow.SetActive(false);

        //Получение вектора стрелы из вращения лука
        float x_vec = Mathf.Cos(angle * Mathf.Deg2Rad);
        float y_vec = Mathf.Sin(angle * Mathf.Deg2Rad);

        //Создает выстреленную стрелу
        GameObject new_bullet = Instantiate(bullet, arrow.transform.position, arrow.transform.rotation);

        //Создает вектор силы для стрелы
        Vector2 force = new Vector2(x_vec * 195 * power, y_vec * 195 * power);

        //Дает импульс стрелы
        new_bullet.GetComponent<Rigidbody2D>().AddForce(force);

        Reset_R_arm_part();
        ResetBowString();
        StartShooting();

    }
    void ResetBowString()
    {
        Debug.Log("ResetBowString");
        // Перемещение тетивы обратно 
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, 0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));
    }
    void Reset_R_arm_part()
    {
        float offset_k = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2(0, offset_k);
        R_arm_spr_rnd.enabled = true;
    }

    public void KillEnemy()
    {
        Debug.Log("KillEnemy");
        is_Dead = true;
        CancelInvoke("FindAngleAndPower");
        CancelInvoke("LaunchingArrow");
        R_arm_part.GetComponent<Rigidbody2D>().simulated = true;
        R_arm_part.GetComponent<HingeJoint2D>().enabled = true;
        ResetBowString();
        R_arm_part.localPosition = new Vector2(0, -0.76f);
        R_arm_spr_rnd.enabled = true;
        Invoke("ReleaseArrow", Random.Range(0.1f, 0.3f));
        Invoke("ReleaseBow", Random.Range(0.1f, 0.3f));
    }

    void PauseGame()
    {
        Time.timeScale = 0.2f;
    }

    void ReleaseBow()
    {
        // Сделайте лук независимым и включите физику
        bow.transform.SetParent(null);
        bow.GetComponent<Rigidbody2D>().simulated = true;

        // Добавим скорость к луку
        bow.GetComponent<Rigidbody2D>().velocity = L_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    void ReleaseArrow()
    {
        // Отвязать стрелу
        arrow.transform.SetParent(null);
        arrow.GetComponent<Rigidbody2D>().simulated = true;

        // Установите стрелку вниз и добавьте скорость
        arrow.GetComponent<Rigidbody2D>().velocity = R_arm_part.GetComponent<Rigidbody2D>().velocity;

    }

}
