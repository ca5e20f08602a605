/*
 * Drives drag-to-shoot aiming for an archer. Each frame it turns Ruka toward the mouse, and on
 * press it records the drag start point. It shows schit while the drag runs in the wrong
 * direction. On release it waits 0.12 s, then launches the loaded arrow with force proportional to
 * the drag length and reports the shot to MultiplayerController and Game_Controller. A new arrow
 * is loaded 0.3 s later. default_strela holds the loaded arrow, and a release while it is null
 * fires nothing.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class Ruka_Controller : MonoBehaviour
{
    [SerializeField] private GameObject Ruka;

    [SerializeField] private GameObject schit;

    [SerializeField] private GameObject I_am;

    public GameObject prefab_strela;

    public bool stat_two = true;

    private Vector2 direction;
    private Vector2 mousePos;

    public AudioClip fire;



    private float force;

    public float minus_ang;




    public static Ruka_Controller Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
    }

    private GameObject default_strela;

    private Vector3 start_pos_1;
    private float dist_add_force;
    public float angle_fin;
    private bool stat_shit;
    private float gravity_1 = 4;

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Local offset for each new arrow, relative to this object.
    /// </summary>
    private Vector3 default_position = new Vector3(1.86f, 0.01f, 0);

    private bool rotate_stat= true;

    // Update is called once per frame

    private bool stat_clic_ch = true;
    /// <summary>
    /// Time of the last rotation send, which limits sends to one every 0.16 s while the button is
    /// held.
    /// </summary>
    private float time_send_rot;
    private void Update()
    {
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        

        SetRotation(Ruka.transform, mousePos);

        // Поворот руки противнику, пока целимся (не чаще раза в 0.16 с)
        if (Input.GetMouseButton(0) && Time.time - time_send_rot >= 0.16f)
        {
            time_send_rot = Time.time;
            MultiplayerController.Instance.Send_Rot_Ruka(Ruka.transform.localEulerAngles.z, Vector3.Distance(start_pos_1, mousePos));
        }
        if (Input.GetMouseButtonDown(0))
        {
            start_pos_1 = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            rotate_stat = true;
            
            stat_shit = true;

        }

        if (Input.GetMouseButtonUp(0))
        {
            // rotate_stat false freezes the arm during the delay. The null check is repeated
            // inside the callback because an earlier scheduled shot may already have cleared
            // default_strela.
            if (default_strela != null)
            {
                rotate_stat = false;

                DOVirtual.DelayedCall(0.12f, () => {

                    if (default_strela != null) Start_Send_Fire();

                });
            }
            

            stat_shit = false;

            SH_ON_OFF(false);

        }

        // schit is shown in exactly the cases where Start_Send_Fire would refuse to fire. For the
        // left archer that means the mouse is right of the start point, and for any other archer
        // the mouse is left of it.
        if (I_am.name == "Archer_Left_Full")
        {
            if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x > start_pos_1.x)
            {

                if (stat_shit)
                {
                    SH_ON_OFF(true);
                }
            }
            else SH_ON_OFF(false);
        }
        else
        {
            if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x < start_pos_1.x)
            {

                if (stat_shit)
                {
                    SH_ON_OFF(true);
                }
            }
            else SH_ON_OFF(false);
        }

    }

    /// <summary>
    /// stat_clic_ch true means schit is hidden, so SetActive is called only when the state actually
    /// changes.
    /// </summary>
    private void SH_ON_OFF(bool st)
    {
        if (st)
        {
            if (stat_clic_ch)
            {
                stat_clic_ch = false;

                schit.SetActive(true);
            }
        }
        else
        {
            if (!stat_clic_ch)
            {
                stat_clic_ch = true;

                schit.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Direction is checked again with the mouse position at fire time, not at release.
    /// </summary>
    private void Start_Send_Fire()
    {
        if (I_am.name == "Archer_Left_Full")
        {
            if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x > start_pos_1.x)
            {

                return;
            }
        }
        else
        {
            if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x < start_pos_1.x)
            {

                return;
            }
        }    
        

        GetComponent<AudioSource>().PlayOneShot(fire);

        dist_add_force = Vector3.Distance(start_pos_1, Camera.main.ScreenToWorldPoint(Input.mousePosition));

        // For example, a drag of 1.5 world units gives a force of 1500, applied once along
        // transform.right.
        force = dist_add_force * 1000;

        default_strela.GetComponent<Rigidbody2D>().gravityScale = (gravity_1);

        default_strela.GetComponent<Rigidbody2D>().AddForce(transform.right * (force));

        default_strela.GetComponent<Strela_Controller>().Start_rot();

        // Clearing the slot makes any further release a no-op until Create_new_Strela runs.
        default_strela = null;

        Debug.Log(" rotttttt " + angle_fin);

        Vector2 force_vect = transform.right * force;
        // Sends angle_fin, the raw drag length and both force components.
        MultiplayerController.Instance.Fire_strela(angle_fin, dist_add_force, force_vect.x, force_vect.y);
        Game_Controller.Instance.Start_Turn(false);

        rotate_stat = true;

        DOVirtual.DelayedCall(0.3f, () => {

            Create_new_Strela();

        });
    }

   public void Create_new_Strela()
    {
        // The arrow is parented to this object, so it follows the archer until launched.
        default_strela = Instantiate(prefab_strela, gameObject.transform);

        default_strela.transform.localRotation = Quaternion.Euler(0, 0, 0);

        default_strela.transform.localPosition = default_position; 

        default_strela.transform.localScale = new Vector3(0.89f, 0.89f, 0.89f);
    }

    /// <summary>
    /// For minus_ang 0, the mouse up-left at (-1,1) gives 135 and rotates. The mouse at exactly 180
    /// does not rotate, because both bounds are strict. For minus_ang 180, the mouse to the right
    /// gives 0 - 180 = -180, which is inside (-240,-120). Any other minus_ang never rotates.
    /// </summary>
    private void SetRotation(Transform go, Vector2 myPos)
    {
        direction = myPos - (Vector2)go.position;

        direction.Normalize();

        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;


        angle -= minus_ang;

        if (rotate_stat)
        {
            if (minus_ang == 0)
            {
                if (angle > 120 && angle < 180 || angle < -120)
                {
                    // Records this object's z angle, not Ruka's.
                    angle_fin = gameObject.transform.localEulerAngles.z;

                    // A new 0.1 s local-rotation tween is started each frame while the angle is in
                    // range.
                    DG.Tweening.ShortcutExtensions.DOLocalRotate(Ruka.transform, new Vector3(0f, 0f, angle), 0.1f, DG.Tweening.RotateMode.Fast);
                }
            }

            if (minus_ang == 180)
            {
                if (angle > -240 && angle < -120)
                {

                    angle_fin = gameObject.transform.localEulerAngles.z;

                    DG.Tweening.ShortcutExtensions.DOLocalRotate(Ruka.transform, new Vector3(0f, 0f, angle), 0.1f, DG.Tweening.RotateMode.Fast);
                }
            }

        }





    }


}
