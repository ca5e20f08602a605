/*
 * Tracks one enemy's health and turns its rigidbodies from a frozen pose into a loose ragdoll when
 * it dies. Awake freezes rotation on every child Rigidbody2D. TakeDamage lowers hp and moves the
 * UI life scroll. On the first lethal hit, it also records the score, runs Dead and notifies the
 * game controller. While enabled, the Kill_all_arrow event resets hp to 4.
 */
using Assets.All_Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyHP : MonoBehaviour
{
    public Rigidbody2D [] rgd_bodies;                       // содержит все ригид бади 
    public Game_EnemyReceiver game_enemy_receiver;          // ресивер врага
    public float hp;                                       // хп врага
    public AudioClip head_shot_sound;                      // эффект выстрела в голову 
    public AudioClip[] impact_sounds;                       // эффекты попадания
    public AudioClip[] dead_sounds;
    public ParticleSystem plus_1;
    /// <summary>
    /// Each EnemyHP that runs Awake overwrites this, so it points to the last one awakened.
    /// </summary>
    public static EnemyHP Instance { get; private set; }
    public Rigidbody2D body_rgd;

    /// <summary>
    /// Cleared on the first lethal hit and never set back here, so later TakeDamage calls do
    /// nothing, even after Restart_HP.
    /// </summary>
    private bool status_dead_one = true;
    // получает ригид боди и прописываем зарание
    private void Awake()
    {
        Instance = this;

        rgd_bodies = GetComponentsInChildren<Rigidbody2D>();

        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].freezeRotation = true;
        }
    }
    // Use this for initialization
    private void Start ()
    {
        
    }
	
	// вычитаем хп у врага и проверяем статус смерти
	public void TakeDamage (float damage)
	{
        if(status_dead_one == true)
        {
            hp -= damage;
            // Exactly 2 damage moves the life scroll by 0.5 and any other amount by 1; for
            // example, hp 4 minus 2 leaves 2.
            if(damage == 2)
            {
                Game_UI_Button_Controller.Instance.Change_Live_Scrol(true, 0.5f);
            }
            else
            {
                Game_UI_Button_Controller.Instance.Change_Live_Scrol(true, 1f);
            }
            
            // hp may go below zero, for example 1 minus 2 gives -1, and that still counts as
            // death.
            if (hp <= 0)
            {
                status_dead_one = false;
                if (Status_Scene.Inst.MainCamera_orientation == true)
                {
                    Game_UI_Button_Controller.Instance.Set_Scores(true);
                }
                else
                {
                    Game_UI_Button_Controller.Instance.Set_Scores(false);
                }

                Dead();
                Debug.Log("Отправил сообщение !!!");
                Game_Controller.Instance.Send_Dead_Enemy();
            }
        }
        

    }
    // статус смерти ригид бади врагу и вызов класса смерти
    private void Dead ()
	{
		for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].freezeRotation = false;
        }
        body_rgd.isKinematic = false;
        game_enemy_receiver.KillEnemy();
        // The plus_1 effect appears 6 units above the enemy.
        Vector2 pos_vect2 = new Vector2(this.transform.position.x, this.transform.position.y + 6f);
        Instantiate(plus_1, pos_vect2, plus_1.transform.rotation);
        PlayDeadSounds();

    }
    // проигрует эффект при попадании стрелы в голову или туловище
    public void PlayImpactSound (int type)
	{
        if (GlobalVariables.Sound == true)
        {
            if (type == 1)
            {
                // Clips play at the world origin, not at the enemy.
                AudioSource.PlayClipAtPoint(head_shot_sound, Vector3.zero);
            }
            else if (type == 2)
            {
                // The integer Random.Range excludes its upper bound, so the array needs at least
                // one clip; a type other than 1 or 2 plays nothing.
                AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
            }
        }
    }
    // проигрует эффект при смерти
    private void PlayDeadSounds ()
	{
        if (GlobalVariables.Sound == true)
        {
            AudioSource.PlayClipAtPoint(dead_sounds[Random.Range(0, dead_sounds.Length)], Vector3.zero);
        }

    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled enemy gets no reset.
        Game_Send_Massage_Controller.Kill_all_arrow += Restart_HP;
        
        
        
    }
    void OnDisable()
    {
        Game_Send_Massage_Controller.Kill_all_arrow -= Restart_HP;
        
    }
    void Restart_HP()
    {
        hp = 4;
    }
}
