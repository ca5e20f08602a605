/*
 * Draws an aiming hint while the player drags: either a straight line between two marker objects,
 * or a row of dots along a ballistic arc. GlobalVariables.AimingTip picks which one at start. The
 * drag code calls ShowAimingTip whenever the aim changes, and Update hides whatever is shown when
 * the left mouse button is released. The dots are pooled objects built by CreateTrajectoryPoints.
 * setTrajectoryPoints assumes that pool holds at least numOfTrajectoryPoints entries, so changing
 * that count or the red flag needs a rebuild before the next draw.
 */
using System.Collections.Generic;
using UnityEngine;

public class AimTips : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; whichever AimTips wakes last becomes the instance, since there is no duplicate
    /// check.
    /// </summary>
    public static AimTips instance { get; private set; }

    public GameObject point_1;
    public GameObject point_2;
    public LineRenderer line_rnd;
    [Header("degrees_text")]
    //Объекты
    bool is_line_active = false;


    //Траектория
    public int numOfTrajectoryPoints = 7;
    /// <summary>
    /// Pool of dot objects, only ever replaced as a whole by CreateTrajectoryPoints.
    /// </summary>
    public List<GameObject> trajectoryPoints = new List<GameObject>();
    public GameObject TrajectoryPointPrefeb;
    public GameObject TrajectoryPointPrefeb_red;

    Vector3 start_pos;
    float vDistance;
    float previous_distance = 0;
    bool is_TrajectoryPoints_active=false;
    Vector2 force;
    Vector2 previous_directionVector = Vector2.zero;   

    //Данные для обновления вспомогательного информера
    public bool show_line = false;
    public bool show_trajectory = false;
    public bool use_red_line = false;
    /// <summary>
    /// Holds the index of the Shield layer, whose colliders do not cut the arc short. If that layer
    /// is missing, NameToLayer gives -1, so no collider matches it and any hit cuts the arc.
    /// </summary>
    LayerMask shield_layer;

    private void Awake()
    {
        instance = this;
        


    }
    private void Start()
    {
        //установка слоя для Щита
        shield_layer= LayerMask.NameToLayer("Shield");

        //загрузка подсказки прицеливания
        if (GlobalVariables.AimingTip==1)
        {
            // A setting of 1 selects the arc, 2 the line, and any other value no hint.
            show_trajectory = true;

            show_line = false;

            CreateTrajectoryPoints();           

        }
        //Запуск линии
       else if (GlobalVariables.AimingTip == 2)
        {
            show_trajectory = false;
            show_line = true;

            line_rnd.sortingLayerName = "Backgrond";
           

        }
        else
        {
            show_trajectory = false;

            show_line = false;
        }
       
       


    }
    //________________________________ Методы управления АЙТИМПС из вне___________________________
    //Бонус траектории
    //Активация
    public void BonusTrajectory_Activate(int value)
    {
        show_trajectory = true;
        // Adds to the current count, so activations stack; a value of 3 takes the arc from 7 to 10
        // dots.
        numOfTrajectoryPoints = numOfTrajectoryPoints + value; //добавляем точки
        CreateTrajectoryPoints();
     
    }
    //Деактивация
    public void BonusTrajectory_Dectivate()
    {
        DeactivateTrajectoryPoints();

        // Goes back to the default count however many bonuses were stacked.
        numOfTrajectoryPoints = 7;//возвращаем к начальной дистанции

        if (GlobalVariables.AimingTip == 1)
        {
           
            CreateTrajectoryPoints();//возвращаем к начальной дистанции
           
        }
        else
        {
            show_trajectory = false;
        }

    }
    // ___________________ Методы создания и показа траектории прицеливания_________________________
    //Создание
    public void CreateTrajectoryPoints()
    {
        // Old dots are destroyed first, so repeated calls, such as one per bonus, do not leave
        // stray objects behind.
        foreach (GameObject point in trajectoryPoints) Destroy(point);
        trajectoryPoints.Clear();
        //TrajectoryPoints
        for (int i = 0; i < numOfTrajectoryPoints; i++) //7
        {
            GameObject temp;
            if (use_red_line)
            {
                temp = Instantiate(TrajectoryPointPrefeb_red);
            }
            else
            {
                temp = Instantiate(TrajectoryPointPrefeb);
            }

            // Dots start hidden and appear only once aiming passes the distance threshold.
            temp.SetActive(false);            
            trajectoryPoints.Add(temp);
        }
    }
    //Отображение 
    //Посылается из Dragable, когда происходит прицеливнаие,
    //эта функция обрабтывает выбор пользователем вида прицеливания
    public void ShowAimingTip(Vector2 pos,float distance, Vector2 direction, Vector3 arrow_pos)
    {
        if(show_line)
        ShowLine(pos,distance);
        // The line shows at any distance, but the arc only beyond 4.2; at a distance of 4.0 the
        // dots are hidden on every call.
        if (show_trajectory && distance>4.2f)
            ShowTrajectoryPoints(distance, direction,arrow_pos);
        else
        {
            DeactivateTrajectoryPoints();
        }
    }
   
    private void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // Releasing the left mouse button ends aiming and hides whichever hints are shown.
            if(is_line_active)
            DeactivatePoits();

            if (is_TrajectoryPoints_active)
            DeactivateTrajectoryPoints();
        }

        
    }
    #region Line and Points
    //_______________ Методы отображения линии от мишки_________________

    void ActivatePoits(Vector2 pos)
    {
        is_line_active = true;

        point_1.SetActive(true);
        point_2.SetActive(true);


        Vector2 start_pos = new Vector2(pos.x, pos.y); //преобразуем в двухмерные вектор

      
            // Both ends start at the same spot, so the line has zero length until ShowLine moves
            // the second end; point_1 stays here as the anchor.
            line_rnd.positionCount = 2;

            line_rnd.SetPosition(0, start_pos);
            line_rnd.SetPosition(1, start_pos);

            point_1.transform.position = start_pos;
            point_2.transform.position = start_pos;
        
       
    }
    void ShowLine(Vector2 pos,float distance)
    {
        if (!is_line_active)
            ActivatePoits(pos);

        //Устанавливаем линию
        Vector2 end_pos = new Vector2(pos.x, pos.y);

      
            point_2.transform.position = end_pos;

            line_rnd.SetPosition(1, end_pos);
            // Width shrinks as the drag grows: a distance of 1 gives 0.5, 4 gives 0.25 and 7 gives
            // zero.
            line_rnd.startWidth = (7 - distance) / 12;
            line_rnd.endWidth = (7 - distance) / 12;

        


    }
    void DeactivatePoits()
    {
        point_1.SetActive(false);
        point_2.SetActive(false);

        line_rnd.positionCount = 0;

        is_line_active = false;
    }
    #endregion
    #region Trajectory
    //_____________ Методы отображения Траектории Прицеливания___________________
    /* Работает Ротация точек:*/
    //Вспомогательные методы
    //Активировать точки
    void ActivateTrajectoryPoints()
    {
        for (int i = 0; i < trajectoryPoints.Count; i++)
            trajectoryPoints[i].SetActive(true);

        is_TrajectoryPoints_active = true;
    }
    //Отобразить траекторию
    void ShowTrajectoryPoints(float distance, Vector2 direction, Vector3 arrow_pos)
    {          

        if (!show_trajectory) return;

        // Skips the whole recompute when neither the aim direction nor the distance has changed
        // since the last call.
        if (previous_directionVector == direction && previous_distance == distance) return;

        if (!is_TrajectoryPoints_active) ActivateTrajectoryPoints();

        // The left operand is a Vector2, so 142/202 scales as floats rather than as integer
        // division. A distance of 5 gives 25 * 142 / 202, about 17.6 times direction, so force
        // grows with the square of the drag.
        force = direction * distance * distance * 142/202;

        start_pos = arrow_pos;{
         setTrajectoryPoints(start_pos, force);
      
        }

        previous_directionVector = direction;
        previous_distance = distance;
    }
    //Скрыть точки
    public void DeactivateTrajectoryPoints()
    {
        for (int i = 0; i < trajectoryPoints.Count; i++)
            trajectoryPoints[i].SetActive(false);

        is_TrajectoryPoints_active = false;
    }

    //Траектория Красная
    public void ActivateRedLines()
    {
        // Only sets the flag; the dots switch to the red prefab on the next CreateTrajectoryPoints
        // call.
        use_red_line = true;

    }
    public void DeactivateRedLines()
    {
        use_red_line = false;      

        // Rebuilds at once so the normal prefab replaces the red dots.
        CreateTrajectoryPoints();
    }

    //Методы отображения траектории прыжка через физику
    //устанавление точек траектории
    void setTrajectoryPoints(Vector3 pStartPosition, Vector2 pVelocity)
    {
        // The velocity is split into length and angle here, then recombined with cos and sin in
        // the loop, which yields its x and y components again.
        float velocity = Mathf.Sqrt((pVelocity.x * pVelocity.x) + (pVelocity.y * pVelocity.y));//Длина вектора

        float angle = Mathf.Rad2Deg * (Mathf.Atan2(pVelocity.y, pVelocity.x));

        float fTime = 0;

        // The first dot sits 0.1 s along the arc and each later one 0.05 s after it, so 7 dots
        // cover 0.1 to 0.4 s.
        fTime += 0.1f;

        for (int i = 0; i < numOfTrajectoryPoints; i++) //7
        {
            float dx = velocity * fTime * Mathf.Cos(angle * Mathf.Deg2Rad); //x = v*t * cos(a)
            float dy = velocity * fTime * Mathf.Sin(angle * Mathf.Deg2Rad) - (Physics2D.gravity.magnitude * fTime * fTime / 2.0f); //y = v*t *sin(a) - g*t^2 / 2
            // The z value is fixed at 2, whatever the start z.
            Vector3 pos = new Vector3(pStartPosition.x + dx, pStartPosition.y + dy, 2);
            trajectoryPoints[i].transform.position = pos;

            if (use_red_line)
            {
                // Red dots are turned to face along the arc. The slope is the y speed minus
                // gravity times time, over the unchanged x speed.
                trajectoryPoints[i].transform.eulerAngles = new Vector3(0, 0, (Mathf.Atan2(pVelocity.y - Physics2D.gravity.magnitude * fTime, pVelocity.x)*Mathf.Rad2Deg));
            }
         
            // A raycast with a zero direction only tests for a collider at the dot's own point.
            RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero);
            trajectoryPoints[i].SetActive(true);
            // The first dot inside a non-shield collider, and every dot after it, is hidden and
            // the loop stops, so the arc ends at the obstacle.
            if (hit.collider && hit.collider.gameObject.layer != shield_layer) //при попадании в препятствие - скрываем точки после этой точки
            {
                //Скрыть точки
                for (int j = i; j < numOfTrajectoryPoints; j++)
                {
                    if (trajectoryPoints[j] != null)
                    {
                        trajectoryPoints[j].SetActive(false);
                    }
                }
                break;
            }
            fTime += 0.05f;
        }
    }
    #endregion
}
