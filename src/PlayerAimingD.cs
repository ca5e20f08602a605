/*
 * A drag-to-aim bow controller. Pressing the mouse stores a start point. Holding it tracks the
 * current point, poses the arms, head, bow and string, and runs a power-arrow countdown. Releasing
 * it fires. The drag vector pos1 − pos2 sets the direction and its length, capped at 6, sets the
 * power; drags shorter than 0.5 neither show the nocked arrow nor fire. KillPlayer sets is_Dead,
 * which blocks all input, and then lets the bow and arrow fall loose.
 */
using UnityEngine;
using DG.Tweening;


public class PlayerAimingD : MonoBehaviour
{
    public Transform R_arm;
    public Transform L_arm;
    public Transform R_arm_part;
    public Transform L_arm_part;
    public Transform head;
    public Transform bow;
    public Transform bow_point;
    public bool isAiming=false;
    Vector2 pos1;
    Vector2 pos2;
    Vector2 directionVector = new Vector2();
    Vector2 fingerVector = new Vector2();
    Vector2 previous_fingerVector = new Vector2();
    Vector2 vDistance = new Vector2();
    Vector2 force = new Vector2();
    public SpriteRenderer R_arm_spr_rnd;
    public LineRenderer bowstring;

    /// <summary>
    /// Ratio of the hand spacing to the spacing from the left hand to the bow point, measured once
    /// in the rest pose at Start. Rotating uses it to solve the left-arm angle.
    /// </summary>
    float k;

    public GameObject arrow;
    public GameObject[] bullets;
    private GameObject bulletInstance;

    public bool is_Dead;
    public bool arrow_is_active;

    float angle,power,distance,offset,D,deg,required_angle;
    public AudioClip[] lunching_arrow_sound;

    [Header("Power arrow")]
    public GameObject[] power_bullets;
    public float base_arrow_holding_time;
    public float second_base_arrow_holding_time;
    /// <summary>
    /// These two countdowns run one after the other. The power arrow arms only when both reach
    /// zero.
    /// </summary>
    private float current_arrow_holding_time;
    private float second_current_arrow_holding_time;
    private bool power_arrow_activated;
    private ParticleSystem power_arrow_effect;
    private ParticleSystem power_arrow_activate_effect;
    public AudioClip power_arrow_sound;



    void Start()
    {   
        //Устанавливаем количество вершин в линии стрелы
        bowstring.SetVertexCount(3);
        //Устанавливаем позиции вершин в линии стрелы
        bowstring.sortingOrder=3;
        // Top, nock and bottom vertices. Only the middle one is pulled back while drawing.
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));

        float hand_distance = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);
        float bow_point_distance = Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);
        k = hand_distance/bow_point_distance;

        current_arrow_holding_time = base_arrow_holding_time;
        second_current_arrow_holding_time = second_base_arrow_holding_time;

        LoadPowerArrowEffect();
    }

    void Update()
    {   if(PauseGame.instance.isPaused){
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {   if(is_Dead) { return; }
            if(!isAiming) {  isAiming = true; }
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos1 = new Vector2(pos.x, pos.y);
        }

        // This also runs on the press frame, when pos2 equals pos1. The drag vector is then zero,
        // so RotateAimingBlog returns early.
        if (Input.GetMouseButton(0))
        {   if(is_Dead)  { return; }
            if(!isAiming) { return; }
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos2 = new Vector2(pos.x, pos.y);
                 
            RotateAimingBlog();
            // The power countdown advances on every held frame, even while the drag is too short
            // to fire.
            PowerArrorTimer();
        }

        if (Input.GetMouseButtonUp(0))
        {   if(is_Dead) { return; }
            if(!isAiming)  { return; }

            isAiming = false;
            // The string and the drawing arm go back to rest before firing, so neither stays drawn
            // after release.
            bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
            Reset_R_arm_part();
            // A release with too little power reaches LunchArrow and returns there. The power
            // timers are reset only when an arrow is actually launched.
            LunchArrow();
        }
    }

    void RotateAimingBlog()
    {
        // Points from the current finger position back to the start, so dragging left aims right.
        // For example, start (0,0) and finger (−3,−1) give (3,1), which is about 18.4°.
        fingerVector = pos1 - pos2;

        // The comparison uses the raw vector, the same form that is stored at the end of this
        // method.
        if (previous_fingerVector == fingerVector) { return; }

        fingerVector.Normalize();

        // The length is capped at 6, so power ranges from 0 to 852, and 71 corresponds to a length
        // of 0.5. A drag of length 3 gives power 426.
        vDistance = Vector2.ClampMagnitude(pos1 - pos2, 6f);
        
        power = vDistance.magnitude * 142;

        if (power < 71) { return; }

        if (!arrow_is_active)
        {
            arrow_is_active = true;
            arrow.SetActive(true);
        }

        Moving();
        Rotating();

        previous_fingerVector = pos1 - pos2;
    }

    void Moving()
    {
        distance = Vector2.Distance(pos1, pos2);

        if (distance > 6) { distance = 6; }

        // Offset is the rest height of the drawing hand, the bow point's y in R_arm space plus
        // 1.607. The hand moves back by distance/4, at most 1.5 units, and its sprite hides once
        // the hand passes 0.029.
        offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2(0f, offset + (distance/4f));

        if(R_arm_part.localPosition.y > 0.029f) { R_arm_spr_rnd.enabled = false; }
        else { R_arm_spr_rnd.enabled = true; }
 
        // The string's nock moves back by the same distance/4 as the hand, so they stay together.
        bowstring.SetPosition(1, new Vector3(-0.4f - (distance/4), -0.1f, 0));
       
    }
    
    void Rotating()
    {  
        // The aim is clamped to between −60° and 65°. The head follows only within ±25°.
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
        //Ограничение угла
        if (angle > 65) { angle = 65; }
        else if (angle < -60) { angle = -60; }
        
        //Поворот головы
        if (angle<25f && angle>-25f)
        {
            head.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else if (angle>25f)
        {
            head.rotation = Quaternion.AngleAxis(25f, Vector3.forward);
        }
        else
        {
           head.rotation = Quaternion.AngleAxis(-25f, Vector3.forward); 
        }

        //Поворот правой руки
        R_arm.rotation = Quaternion.AngleAxis(angle + 90, Vector3.forward);
        
        // Поворот левой руки
        D = k * Mathf.Sin(angle * Mathf.Deg2Rad);
        deg = Mathf.Asin(D) * Mathf.Rad2Deg;
        required_angle = 180 - deg - angle;
        required_angle = required_angle+90;

        L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.forward);

        //Поворот лука
        bow.localRotation = Quaternion.Euler(new Vector3(0, 0, -(90 + deg) ));

        // Built from the clamped angle, so the launch direction stays within the limits even when
        // the drag goes past them.
        directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));

        AimTips.instance.ShowAimingTip(pos2, distance, directionVector, arrow.transform.position);
    }

    void LunchArrow()
    {
        if (power < 71) { return; }

        arrow.SetActive(false);
        arrow_is_active = false;

        if(!power_arrow_activated){
            LaunchSimpleArrow();
        }
        else{
            LaunchPowerArrow();
        }
    }

    void ResetBowString()
    {
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));
    }

    void Reset_R_arm_part()
    {   
        float offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2(0f, offset);
        R_arm_spr_rnd.enabled = true;
    }
    
    public void KillPlayer()
    {   
        // Makes the right forearm a physics body on its hinge, resets the string and hand pose,
        // and then releases the bow and arrow after separate random delays of 0.1 to 0.3 seconds.
        is_Dead = true;
        //Визуальная настройка трупа      
        CancelInvoke("FindAngleAndPower");
        CancelInvoke("LaunchingArrow");
        //Поднимаем правую руку
        R_arm_part.GetComponent<Rigidbody2D>().isKinematic = false;
        R_arm_part.GetComponent<HingeJoint2D>().enabled = true;

        ResetBowString();

        R_arm_part.localPosition = new Vector2(0f, -0.76f);
        R_arm_spr_rnd.enabled = true;

        Invoke("ReleaseBowAfterDeath", Random.Range(0.1f,0.3f));
        Invoke("ReleaseArrowAfterDeath", Random.Range(0.1f,0.3f));
    }

    void ReleaseBowAfterDeath()
    {
        // Unparented so the bow falls freely, starting with the left forearm's velocity.
        bow.transform.SetParent(null);
        bow.GetComponent<Rigidbody2D>().isKinematic = false;
        bow.GetComponent<Rigidbody2D>().velocity = L_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    void ReleaseArrowAfterDeath()
    {
        
        // The nocked arrow likewise comes loose with the right forearm's velocity.
        arrow.transform.SetParent(null);
        arrow.GetComponent<Rigidbody2D>().isKinematic = false;
        arrow.GetComponent<Rigidbody2D>().velocity = R_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    void LaunchSimpleArrow()
    {   
        // The bullets array is indexed directly by the weapon id, and weapon 5 spawns three
        // arrows.
        bulletInstance = Instantiate(bullets[CurrentWeapon.instance.current_weapon_id],
                                     arrow.transform.position,
                                     arrow.transform.rotation);

        // This multiplies the unit direction by the length and by power (length × 142), so force =
        // 142 × length². A drag of length 3 gives 1278 along the aim.
        force = directionVector * vDistance.magnitude * power;
        bulletInstance.GetComponent<Rigidbody2D>().AddForce(force);


        // The clip is played at the world origin, not at the bow.
        if (GlobalVariables.Sound) { AudioSource.PlayClipAtPoint(lunching_arrow_sound[Random.Range(0, lunching_arrow_sound.Length)], Vector3.zero); }


        if (CurrentWeapon.instance.current_weapon_id == 5)
        {

            GameObject a = Instantiate(bullets[CurrentWeapon.instance.current_weapon_id],
                             arrow.transform.position,
                             arrow.transform.rotation);

            GameObject b = Instantiate(bullets[CurrentWeapon.instance.current_weapon_id],
                arrow.transform.position,
                arrow.transform.rotation);

            // The side arrows keep the same x force and are pushed 400 up and 400 down.
            a.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 400));
            b.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 400));
        }

        if(CurrentWeapon.instance.current_weapon_id==5)
        {
            Player_statistics.arrows_count += 3;
        }
        else
        {
            Player_statistics.arrows_count += 1;
        }

        // SpendArrow takes the arrow from the inventory. DeactivatePowerArrow then restarts both
        // countdowns for the next draw.
        GameInventoryPanel.instance.SpendArrow(CurrentWeapon.instance.current_weapon_id);
        DeactivatePowerArrow();
    }
    void LaunchPowerArrow(){
        Debug.Log("LaunchPowerArrow");

        // Bow id 1 uses element 0, so ids 1 to 6 map to indices 0 to 5.
        bulletInstance = Instantiate(power_bullets[PlayerInventory.current_bow_id-1],
                                     arrow.transform.position,
                                     arrow.transform.rotation);

        force = directionVector * vDistance.magnitude * power;
        bulletInstance.GetComponent<Rigidbody2D>().AddForce(force);


        if (GlobalVariables.Sound) { AudioSource.PlayClipAtPoint(power_arrow_sound, Vector3.zero); }


        //Чорная стрела
        if (PlayerInventory.current_bow_id == 1)
        {

            GameObject a = Instantiate(power_bullets[PlayerInventory.current_bow_id-1],
                             arrow.transform.position,
                             arrow.transform.rotation);

            GameObject b = Instantiate(power_bullets[PlayerInventory.current_bow_id-1],
                arrow.transform.position,
                arrow.transform.rotation);

            a.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 400));
            b.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 400));
        }

        //Радужная стрела
        if (PlayerInventory.current_bow_id == 5)
        {

            // Bow 5 adds four arrows, at ±250 and ±450 on the y force.
            GameObject a = Instantiate(power_bullets[PlayerInventory.current_bow_id-1],
                             arrow.transform.position,
                             arrow.transform.rotation);

            GameObject b = Instantiate(power_bullets[PlayerInventory.current_bow_id-1],
                arrow.transform.position,
                arrow.transform.rotation);

            GameObject c = Instantiate(power_bullets[PlayerInventory.current_bow_id-1],
                arrow.transform.position,
                arrow.transform.rotation);

            GameObject d = Instantiate(power_bullets[PlayerInventory.current_bow_id-1],
                arrow.transform.position,
                arrow.transform.rotation);

            a.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 250));
            b.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 250));
            c.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 450));
            d.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 450));
        }

        if(PlayerInventory.current_bow_id == 2 || PlayerInventory.current_bow_id == 3)
        {
            //Двойная стрелы
            GameObject a = Instantiate(power_bullets[PlayerInventory.current_bow_id-1],
                             arrow.transform.position,
                             arrow.transform.rotation);

            // Bows 2 and 3 add one arrow, sent up or down with equal chance.
            if(Random.value > 0.5f){
                a.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 400));
            }
            else{
                a.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 400));
            }
        }

        // A power shot adds one to arrows_count however many arrows it spawned, and it calls no
        // SpendArrow.
        Player_statistics.arrows_count++;
        DeactivatePowerArrow();
        DeactivatePowerEffects();
    }

    void PowerArrorTimer(){
        // Only bow ids 1 to 6 with weapon 0 can charge a power arrow.
        if(power_arrow_activated) {return;}

        if(PlayerInventory.current_bow_id==0 || 
           PlayerInventory.current_bow_id>=7 ||
           CurrentWeapon.instance.current_weapon_id != 0
           ) {return;}
        
        // The first stage counts down the base time. After that, each frame goes to the second
        // stage, so the total hold is roughly base plus second time; for example, 1 + 0.5 is about
        // 1.5 seconds.
        if(current_arrow_holding_time>0){
            current_arrow_holding_time -= Time.deltaTime;
        }
        else{
            StartPowerArrow();
        }
    }

    void StartPowerArrow(){
        if(second_current_arrow_holding_time>0){
            second_current_arrow_holding_time -= Time.deltaTime;
        }
        else{
            SetPowerArrow();
        }
    }

    void SetPowerArrow(){
        Debug.Log("SetPowerArrow");
        power_arrow_activated = true;
        // Checking isPlaying avoids restarting the effect on every later held frame.
        if(!power_arrow_activate_effect.isPlaying){
            power_arrow_activate_effect.Play();
        }
    }

    void DeactivatePowerArrow(){
        power_arrow_activated = false;

        current_arrow_holding_time = base_arrow_holding_time;
        second_current_arrow_holding_time = second_base_arrow_holding_time;
    }

    void DeactivatePowerEffects(){
        power_arrow_activate_effect.Stop();
    }

    void LoadPowerArrowEffect(){
        // This uses the same bow-id range as PowerArrorTimer, so the effect is only needed when it
        // has been loaded.
        if(PlayerInventory.current_bow_id == 0 || PlayerInventory.current_bow_id>=7) return;
        // Loads the effect and sound for the current bow id, adds the effect as a child of
        // bow_point, and replaces the inspector power_arrow_sound.
        power_arrow_activate_effect = Instantiate(Resources.Load<ParticleSystem>("Prefabs/PowerArrowEffects/BowEffects/PAAE_"+PlayerInventory.current_bow_id),
                             bow_point);

        power_arrow_activate_effect.transform.localPosition = Vector2.zero;
        power_arrow_activate_effect.transform.localRotation = Quaternion.Euler(90,0,0);

        power_arrow_sound = Resources.Load<AudioClip>("Prefabs/PowerArrowEffects/Sounds/PAS_"+PlayerInventory.current_bow_id);
    }
}
