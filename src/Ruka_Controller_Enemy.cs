/*
 * Drives a remotely controlled bow arm. It turns smoothly toward angles given to
 * Set_Rotation_INET, fires the arrow it holds when Start_Fire_INET is called, and reloads a new
 * arrow half a second later. Start creates the first arrow, and default_strela holds the loaded
 * arrow from Create_new_Strela until the next shot. The static Instance holds whichever instance
 * ran Awake last.
 */
using UnityEngine;
using DG.Tweening;
using Assets.All_Scripts;


public class Ruka_Controller_Enemy : MonoBehaviour
{
    public static Ruka_Controller_Enemy Instance { get; private set; }

    private GameObject default_strela;

    public GameObject prefab_strela_red;

    public GameObject schit;

    private UnityEngine.Vector3 default_position = new UnityEngine.Vector3(1.86f, 0.01f, 0);

    public AudioClip fire;

    private float _timePerUpdate = 0.16f;
    private Quaternion _startRot;
    private Quaternion _destinationRot;

    public float lastUpdateTime { get { return _lastUpdateTime; } }
    private float _lastUpdateTime;
    bool Status_update_rot = true;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        Create_new_Strela();
        _startRot = transform.localRotation;
        _destinationRot = _startRot;
        _lastUpdateTime = Time.time;
    }
    void Update()
    {
        if (Status_update_rot)
        {
            // Progress goes from 0 to 1 over 0.16 s after the last Set_Rotation_INET. For example,
            // 0.08 s later it is 0.5, halfway between the two rotations. Past 1, no rotation is
            // written.
            float progress = (Time.time - _lastUpdateTime) / _timePerUpdate;
            if (progress <= 1.0f)
            {
                transform.localRotation = Quaternion.Slerp(_startRot, _destinationRot, progress);
            }
        }
    }
    public void Start_Fire_INET(float force, float angle)
    {
        // Between a shot and the delayed reload there is no arrow, so a repeated fire order does
        // nothing.
        if (default_strela != null)
        {

            gameObject.GetComponent<AudioSource>().PlayOneShot(fire);
            Status_update_rot = false;

            // transform.right below follows this snapped angle, so the force points along it.
            gameObject.transform.localRotation = Quaternion.Euler(0, 0, angle);

            default_strela.GetComponent<Rigidbody2D>().gravityScale = 4;
            default_strela.transform.localScale = new UnityEngine.Vector3(0.3722412f, 0.2481952f, 0.3f);
            default_strela.GetComponent<Rigidbody2D>().AddForce(transform.right * force);
            default_strela.GetComponent<Strela_Controller>().Start_rot();

            // With the reference cleared, further fire calls are ignored until Create_new_Strela
            // runs 0.5 s later.
            default_strela = null;

            Status_update_rot = true;
            DOVirtual.DelayedCall(0.5f, () => Create_new_Strela());

        }
    }
    public void Set_Rotation_INET(float angle)
    {
        // Starting from the current rotation keeps the motion continuous when a new angle arrives
        // mid-turn.
        _startRot = transform.localRotation;
        _destinationRot = Quaternion.Euler(0, 0, angle);
        _lastUpdateTime = Time.time;
    }
    public void Create_new_Strela()
    {
        default_strela = Instantiate(prefab_strela_red, gameObject.transform.transform);
        default_strela.transform.localRotation = Quaternion.Euler(0, 0, 0);
        default_strela.transform.localPosition = default_position;
        default_strela.transform.localScale = new UnityEngine.Vector3(0.89f, 0.89f, 0.89f);
    }
    public void Status_Shit(byte stat)
    {
        // A value of 0 shows the shield, and any other value hides it.
        if (stat == 0)
        {
            schit.SetActive(true);
        }
        else
        {
            schit.SetActive(false);
        }
    }
    float Normalize_angle(float angle)
    {
        float normalized = 0;

        if (angle < 180)// 1 -> 0
        {
            normalized = 180 - angle + gameObject.transform.localEulerAngles.z;
        }
        else// 0 -> 1
        {
            normalized = gameObject.transform.localEulerAngles.z - (angle - 180);
        }
        return normalized;
    }
}
