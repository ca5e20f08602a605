/*
 * Runs a looping aim-and-shoot cycle for a bow enemy. StartShooting waits one to two seconds,
 * FindAngleAndPower picks a random launch angle and solves the launch speed that reaches the
 * player, and Rotate eases arms, head, bow and string into that pose over half a second.
 * LaunchingArrow fires half a second later and calls StartShooting again. Each stage checks
 * is_Dead and is_frozen, so a queued step ends the cycle quietly. KillEnemy hands the arm, arrow
 * and bow over to physics, and UnFreeze restarts the loop.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnemyAimingD : MonoBehaviour {

    

	public Transform R_arm;
	public Transform L_arm;
	public Transform R_arm_part;
	public Transform head;
	public Transform L_arm_part;
	public Transform bow;
	public Transform bow_point;

	private Vector2 pos1;
	private Vector2 pos2;
	private Vector2 directionVector;

	public SpriteRenderer R_arm_spr_rnd;

	public LineRenderer bowstring;

	/// <summary>
	/// Used in RotateHandsAndBow; because it is below 1, k times a sine always stays inside the
	/// domain of Asin.
	/// </summary>
	private float k;

	public GameObject arrow;
	public GameObject bullet;

	private Transform target;

    private float previousAngle;
    private float angle;
    private float power;
    private float startTime;
    private float offset;
    private float distance;

    private bool is_Dead;
    public float minShotDelay;
    public float maxShotDelay;
    /// <summary>
    /// Chosen in StartShooting but read only by GetPowerOffset, where it sets the width of the
    /// random power error.
    /// </summary>
    private float time_between_shots;
    public AudioClip[] lunching_arrow_sound;

    public bool with_apple;
    public bool is_frozen;
    private bool miss_offset;

    void Start(){

		k = 0.4334147f;
        target = SingleGameController_1.instance.player.transform;

        angle = 0;

        bowstring.positionCount = 3;
        bowstring.sortingOrder = 3;
        StartShooting();
    }

    void StartShooting() {

        if (SingleGameController_1.instance.isPlayerDead) {
            return;
        }

        if (is_Dead || is_frozen) {
            return;
        }

        time_between_shots = UnityEngine.Random.Range(minShotDelay, maxShotDelay);
        Invoke ("FindAngleAndPower", UnityEngine.Random.Range(1f, 2f));
    }

    void FindAngleAndPower(){

        if (is_Dead || is_frozen) {
            return;
        }

        Reset_R_arm_part ();

        arrow.SetActive (true);

        previousAngle = angle;

        arrow.SetActive (true);

        float x1 = target.position.x;
        float y1 = target.position.y;
        float x0 = transform.position.x;
        float y0 = transform.position.y;

        Vector2 shootVector = new Vector2(x0 - x1, y0 - y1);
        shootVector.Normalize();
        // Elevation of the shooter over the target, in degrees: 3 up and 4 across gives a
        // normalized y of 0.6 and about 36.9°.
        float angle_between_target = Mathf.Asin(shootVector.y) * (180 / Mathf.PI);

        // At two or more deaths from the first enemy, the upper bound of the angle sits 15° below
        // that elevation instead of 5°. EnemySpawner resets this counter on the first recorded
        // kill.
        if (GlobalVariables.DeathsFromFirstEnemyCount >= 2) {
            angle = UnityEngine.Random.Range(-60f, angle_between_target - 15f);
        } else {
            angle = UnityEngine.Random.Range(-60f, angle_between_target - 5f);
        }
        
        // Ideal ballistic solve with g = 9.81: S is the flight time and power is the launch speed
        // X/(S cos a). A shooter at the origin, a target at (10, 0) and a = 45° give A ≈ 2.04, S ≈
        // 1.43, power ≈ 9.90 and a draw of about 1.65. power carries the sign of X.
        float X = x1 - x0;
        float A = 2 * (y0 + (x1 - x0) * Mathf.Tan(angle * Mathf.Deg2Rad) - y1) / 9.81f;
        float S = Mathf.Sqrt(A);
        power = X / S / Mathf.Cos(angle * Mathf.Deg2Rad);
        distance = power / 6f;
        // Capped at 6, so the arm part and the string move back by at most 1.5.
        if(distance > 6f){
            distance = 6f;
        }

        startTime = Time.time;
        StartCoroutine("Rotate");

    }

    IEnumerator Rotate(){

        if (is_Dead || is_frozen) {
            StopCoroutine ("Rotate");
            yield return null;
        }

        float current_angle = -500;
        float lerp_factor = 0;
        while (lerp_factor <= 1){
            lerp_factor = (Time.time - startTime) / 0.5f;
            current_angle = Mathf.Lerp(previousAngle, angle, lerp_factor);
            float current_distance = Mathf.Lerp(0, distance, lerp_factor);
            RotateHandsAndBow(current_angle, current_distance);
            yield return null;
        }

        Invoke ("LaunchingArrow", 0.5f);
    }

    //Rotate arms and bow separately to support L_arm_part anchor unit vertices, to be able to release arms when enemy is dead
    void RotateHandsAndBow(float a, float d){

        if (is_Dead || is_frozen) {
            return;
        }

        // The head follows the aim only between -25° and 25°, and never on the apple variant.
        if (!with_apple && a < 25 && a > -25) {
            head.rotation = Quaternion.AngleAxis(a, Vector3.forward);
        }

        R_arm.rotation = Quaternion.AngleAxis(a -90, Vector3.forward);

        // B2 stays within ±0.4334, so angle_beta stays within about ±25.7°. The left arm ends at a
        // + angle_beta - 90, which matches the right arm's -90 when a is 0.
        float B2 = k * Mathf.Sin(a * Mathf.Deg2Rad);
        float angle_beta = Mathf.Asin(B2) * (180 / Mathf.PI);
        float alpha1 = 180 - angle_beta - a;
        alpha1 = alpha1 - 90;
        L_arm.rotation = Quaternion.AngleAxis(-alpha1, Vector3.forward);;

        
        // The arm part is placed relative to bow_point in the right arm's frame, then pulled back
        // by a quarter of the draw; its sprite is hidden above 0.029.
        offset = R_arm.InverseTransformPoint (bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2 (0, offset + -d / 4f);
        if(R_arm_part.localPosition.y > 0.029){
            R_arm_spr_rnd.enabled = false;
        }else{
            R_arm_spr_rnd.enabled = true;
        }

        bow.localRotation = Quaternion.Euler(new Vector3(0, 0, -(90 + angle_beta)));


        bowstring.SetPosition(1, new Vector3(-0.4f + d/4f, 0.1f, 0));
    }

    void LaunchingArrow(){

        if (SingleGameController_1.instance.isPlayerDead) {
            return;
        }

        if (is_Dead || is_frozen) {
            return;
        }

        arrow.SetActive (false);

        float xx = Mathf.Cos (angle * Mathf.Deg2Rad);
        float yy = Mathf.Sin (angle * Mathf.Deg2Rad);
        GameObject projectile = Instantiate(bullet, arrow.transform.position, arrow.transform.rotation);
        // The random error is added to the stored power. The force is 195 × power along (cos a,
        // sin a), so a negative power flips both components.
        power += GetPowerOffset ();
        Vector2 force = new Vector2 (xx * 195f * power, yy * 195f * power);
        projectile.GetComponent<Rigidbody2D>().AddForce(force);

        if (GlobalVariables.Sound) {
            AudioSource.PlayClipAtPoint (lunching_arrow_sound [UnityEngine.Random.Range (0, lunching_arrow_sound.Length)], Vector3.zero);
        }

        ResetBowString ();

        StartShooting ();
    }

    private void ResetBowString(){
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, 0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));
    }

    private void Reset_R_arm_part(){
        float offset = R_arm.InverseTransformPoint (bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2 (0, offset);
        R_arm_spr_rnd.enabled = true;
    }

    /// <summary>
    /// Cancels queued steps. A Rotate that is already running keeps looping, but its arm updates
    /// and its final LaunchingArrow return early on is_Dead. The right arm part becomes a physics
    /// hinge, and the arrow and bow drop separately after 0.1 to 0.3 seconds.
    /// </summary>
    public void KillEnemy(){

        is_Dead = true;

        CancelInvoke ("FindAngleAndPower");
        CancelInvoke ("LaunchingArrow");

        R_arm_part.GetComponent<Rigidbody2D> ().isKinematic = false;
        R_arm_part.GetComponent<HingeJoint2D>().enabled = true;

        ResetBowString ();

        R_arm_part.localPosition = new Vector2 (0, -0.76f);
        R_arm_spr_rnd.enabled = true;


        Invoke ("ReleaseArrow", UnityEngine.Random.Range(0.1f, 0.3f));
        Invoke ("ReleaseBow", UnityEngine.Random.Range(0.1f, 0.3f));
    }

    void PauseGame(){
        Time.timeScale = 0.2f;
    }

    /// <summary>
    /// Unparents the bow, gives it the left arm part's velocity so it falls with that arm, and
    /// destroys it after 6 seconds. ReleaseArrow does the same using the right arm part.
    /// </summary>
    void ReleaseBow(){
        if(bow == null){
            return;
        }
        bow.transform.SetParent (null);
        bow.GetComponent<Rigidbody2D> ().isKinematic = false;
        bow.GetComponent<Rigidbody2D> ().velocity = L_arm_part.GetComponent<Rigidbody2D> ().velocity;
        Destroy (bow.gameObject, 6);
    }

    void ReleaseArrow(){
        if(arrow == null){
            return;
        }
        arrow.transform.SetParent (null);
        arrow.GetComponent<Rigidbody2D> ().isKinematic = false;
        arrow.GetComponent<Rigidbody2D> ().velocity = R_arm_part.GetComponent<Rigidbody2D> ().velocity;
        Destroy (arrow, 6);
    }

    /// <summary>
    /// From two deaths on, the error is 4 to 5 in either direction and miss_offset is ignored.
    /// Otherwise a time_between_shots up to 1.5 gives ±4, up to 2 gives ±3.5, up to 3 gives ±2.5
    /// and above 3 gives ±4. miss_offset doubles the result, so 2.4 allows up to ±5.
    /// </summary>
    private float GetPowerOffset(){

        float offset = 0f;

        if(GlobalVariables.DeathsFromFirstEnemyCount >= 2){
            if (UnityEngine.Random.value > 0.5f) {
                offset = UnityEngine.Random.Range (4f, 5f);
            }else{
                offset = UnityEngine.Random.Range (-5f, -4f);
            }

            return offset;
        }

        if (time_between_shots <= 1.5f){
            offset = UnityEngine.Random.Range (-4f, 4f);
        }else if(time_between_shots > 1.5f && time_between_shots <= 2f){
            offset = UnityEngine.Random.Range (-3.5f, 3.5f);
        }else if(time_between_shots > 2f && time_between_shots <= 3f){
            offset = UnityEngine.Random.Range (-2.5f, 2.5f);
        }else{
            offset = UnityEngine.Random.Range (-4f, 4f);
        }

        if(miss_offset){
            offset *= 2;
        }

        return offset;
    }

    public void Freeze(){
        is_frozen = true;
        
    }

    /// <summary>
    /// Cancels queued steps first, so a step queued before freezing does not run beside the
    /// restarted cycle.
    /// </summary>
    public void UnFreeze(){
        is_frozen = false;
        CancelInvoke ("FindAngleAndPower");
        CancelInvoke ("LaunchingArrow");
        StartShooting();
    }

    bool isFrozen(){
        return is_frozen;
    }

    public void SetMissOffset(){
        miss_offset = true;
    }


}
