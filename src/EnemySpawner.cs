/*
 * Keeps enemies coming in response to E_dead.OnEnemyDead. Each death calls SpawnNextEnemy, which
 * spawns opening archers until spawned_enemy_count reaches a random threshold and then schedules
 * SpawnEnemy, which picks archers or mages by count. When the count reaches another random
 * threshold, a separate self-rescheduling swordsman stream starts at a fixed position. Most
 * variant choices depend on spawned_enemy_count bands and Random.value. Players with 300 or more
 * total kills get SpawnRandomEnemy in place of opening archers. Spawning stops while the player is
 * dead, and ContinueSpawnAfterResurrectPlayer resumes it.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public PlayerHPD player_hp;

    [Header("Archers")]
    public GameObject archer;
    public GameObject archer_with_helmet;
    public GameObject archer_with_apple;
    public GameObject archer_with_helmet_2;
    public GameObject archer_with_helmet_3;

    [Header("Spearmans")]
    public GameObject spearman;
    public GameObject spearman_with_helmet;

    [Header("Swordsmans")]
    public GameObject swordsman;
    public GameObject swordsman_with_shield;
    public GameObject swordsman_with_shield_in_helmet;
    public GameObject swordsman_with_metal_shield;

    [Header("Mages")]
    public GameObject mage;
    public GameObject mage_wist_shield;
    public GameObject mage_teleport;
    public GameObject mage_two_fireballs;
    public GameObject ice_mage;

    /// <summary>
    /// Counts every spawn from all paths, swordsmen included, and every count band reads it. Only
    /// IncreaseSpawnedEnemyCount and the test method increase it.
    /// </summary>
    private int spawned_enemy_count;

    private bool we_can_spawn_swordsmans;
    private bool we_start_spawn_second_enemy;

    private int swordsmans_spawn_start_value;
    /// <summary>
    /// Archer spawns since the last forced mage; above 10, SpawnEnemy forces a mage and resets this
    /// count.
    /// </summary>
    private int archers_count;
    private int mages_count;
    private int mages_spawn_start_value;
    private int two_enemies_spawn_start_value;
    /// <summary>
    /// Set when a player death interrupts SpawnNextEnemy, so that a resurrection knows to restart
    /// the chain.
    /// </summary>
    private bool cancel_invoke_spawn_enemy;


    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled or destroyed spawner
    /// off the static event.
    /// </summary>
    void OnEnable()
    {
        E_dead.OnEnemyDead += SpawnNextEnemy;
    }

    void OnDisable()
    {
        E_dead.OnEnemyDead -= SpawnNextEnemy;
    }

    void Awake()
    {
    }

    void Start()
    {

        SpawnPosition.Init();

        // Integer Range excludes the max, so swordsmen start at a count of 11 to 19, mages at 30
        // to 39 and the two-enemy phase at 5 to 9.
        swordsmans_spawn_start_value = UnityEngine.Random.Range(11, 20); //Time to spawn first swordsmans

        mages_spawn_start_value = UnityEngine.Random.Range(30, 40);
        two_enemies_spawn_start_value = UnityEngine.Random.Range(5, 10);

        SpawnFirstEnemy();
    }

    /// <summary>
    /// Opening phase: spawns a plain archer, using the dedicated first position only when the count
    /// has just become 1. With 300 or more total kills it spawns a random enemy instead.
    /// </summary>
    void SpawnFirstEnemy()
    {

        if (Player_statistics.total_kills < 300) {
            IncreaseSpawnedEnemyCount(false);

            if (spawned_enemy_count == 1) {
                Instantiate(archer, SpawnPosition.GetFirstSpawnPos(), transform.rotation);
            } else {
                Instantiate(archer, SpawnPosition.GetSpawnPos(true, false), transform.rotation);
            }
        } else {
            SpawnRandomEnemy();
        }


    }
	
    /// <summary>
    /// On player death this cancels any queued SpawnEnemy, sets the cancel flag and spawns nothing.
    /// </summary>
    public void SpawnNextEnemy(){

        if (SingleGameController_1.instance.isPlayerDead) {
            cancel_invoke_spawn_enemy = true;
            CancelInvoke("SpawnEnemy");
            return;
        }

        // The first recorded kill resets GlobalVariables.DeathsFromFirstEnemyCount, which
        // EnemyAimingD reads to choose its angle bound and power error.
        if (!SingleGameController_1.instance.firs_enemy_was_killed) {
            GlobalVariables.DeathsFromFirstEnemyCount = 0;
            SingleGameController_1.instance.firs_enemy_was_killed = true;
        }


        // Below the two-enemy threshold, each death brings one opening archer within 0.2 seconds.
        // From there on, each death queues SpawnEnemy for 1 to 3 seconds later. When the count
        // equals the threshold exactly, SpawnEnemy also runs at once and adds a second enemy. With
        // a threshold of 7, the death after the seventh spawn gives one spawn now and one queued.
        if (spawned_enemy_count < two_enemies_spawn_start_value) {
            Invoke("SpawnFirstEnemy", UnityEngine.Random.Range(0f, 0.2f));
        }else{
            Invoke ("SpawnEnemy", UnityEngine.Random.Range(1f, 3f));
            if(spawned_enemy_count == two_enemies_spawn_start_value){
                we_start_spawn_second_enemy = true;
                SpawnEnemy();
            }
        }
    }

     void SpawnEnemy()
    {
        
        // Past the mage threshold, more than 10 archer spawns since the last forced mage force a
        // mage; otherwise a mage has a 20% chance.
        if(spawned_enemy_count > mages_spawn_start_value && archers_count > 10){
            archers_count = 0;
            SpawnMage();
            return;
        }

        if (spawned_enemy_count > mages_spawn_start_value && UnityEngine.Random.value > 0.8f) {
            SpawnMage();
        } else {
            SpawnArcher();
        }
    }

    /// <summary>
    /// Adds count to the spawn count and to the score in one step. If SpawnNextEnemy has not yet
    /// started the second-enemy spawn, this call starts it.
    /// </summary>
    public void IncreaseSpawnedEnemyCountForTest(int count){

        spawned_enemy_count += count;
        ScoreController.instance.AddPoint(count);

        if(!we_start_spawn_second_enemy){
            we_start_spawn_second_enemy = true;
            SpawnEnemy();
        }
    }

    private void IncreaseSpawnedEnemyCount(bool is_archer){

        if(is_archer){
            archers_count += 1;
        }

        spawned_enemy_count += 1;

        // The swordsman stream starts once, on the first increment that brings the count to its
        // threshold. The flag blocks restarts until a resurrection clears it.
        if(spawned_enemy_count >= swordsmans_spawn_start_value && !we_can_spawn_swordsmans){
            we_can_spawn_swordsmans = true;
            Debug.Log("StartSpawnSwordsmans_1");
            StartSpawnSwordsmans();
        }
    }

    /// <summary>
    /// Every call counts toward archers_count, even when it spawns a spearman or an apple archer.
    /// </summary>
    private void SpawnArcher()
    {

        IncreaseSpawnedEnemyCount(true);

        // The return value is ignored; the position is read from SpawnPosition.spawn_pos
        // afterwards.
        SpawnPosition.GetSpawnPos (false, false);

        if (spawned_enemy_count < two_enemies_spawn_start_value) {
            Instantiate (archer, SpawnPosition.spawn_pos, transform.rotation);
            return;
        }

        // A hurt player gets an apple archer 40% of the time, before any count band is checked.
        // Otherwise counts of 161 to 220 give 90% helmet archers and 10% spearmen. Above 220 the
        // split is even, with spearmen helmeted 80% of the time. Lower counts give plain or helmet
        // archers evenly.
        if(player_hp.hp < player_hp.max_hp && UnityEngine.Random.value > 0.6){
            Instantiate (archer_with_apple, SpawnPosition.spawn_pos, transform.rotation);
        }else
            if (spawned_enemy_count > 160 && spawned_enemy_count <= 220) {
                if (UnityEngine.Random.value < 0.9f) {
                    if (UnityEngine.Random.value < 0.5f) {
                        Instantiate (archer_with_helmet_2, SpawnPosition.spawn_pos, transform.rotation);
                    } else {
                        Instantiate (archer_with_helmet_3, SpawnPosition.spawn_pos, transform.rotation);
                    }
                } else {
                    if (UnityEngine.Random.value < 0.5f) {
                        Instantiate (spearman, SpawnPosition.spawn_pos, transform.rotation);
                    } else {
                        Instantiate (spearman_with_helmet, SpawnPosition.spawn_pos, transform.rotation);
                    }
                }
            }else if (spawned_enemy_count > 220) {
                if (UnityEngine.Random.value < 0.5f) {
                    if (UnityEngine.Random.value < 0.5f) {
                        Instantiate (archer_with_helmet_2, SpawnPosition.spawn_pos, transform.rotation);
                    } else {
                        Instantiate (archer_with_helmet_3, SpawnPosition.spawn_pos, transform.rotation);
                    }
                } else {
                    if (UnityEngine.Random.value < 0.2f) {
                        Instantiate (spearman, SpawnPosition.spawn_pos, transform.rotation);
                    } else {
                        Instantiate (spearman_with_helmet, SpawnPosition.spawn_pos, transform.rotation);
                    }
                }
            } else {
                if (UnityEngine.Random.value < 0.5f) {
                    Instantiate (archer, SpawnPosition.spawn_pos, transform.rotation);
                } else {
                    Instantiate (archer_with_helmet, SpawnPosition.spawn_pos, transform.rotation);
                }
            }
    }

    private void SpawnMage()
    {

        IncreaseSpawnedEnemyCount(false);
            
        SpawnPosition.GetSpawnPos (false, true);

        // Bands by count: up to 45, always plain; 46 to 65, plain 70%, else shield, ice or
        // teleport in thirds; 66 to 85, the same at 50%; above 85, plain 15%, shield or ice 50%,
        // teleport 30% and two fireballs 5%.
        if(spawned_enemy_count <= 45){
            Instantiate(mage, SpawnPosition.spawn_pos, transform.rotation);
        }else if(spawned_enemy_count > 45 && spawned_enemy_count <= 65){
           
            if(UnityEngine.Random.value > 0.3f){
                Instantiate(mage, SpawnPosition.spawn_pos, transform.rotation);
            }else{
                float d = UnityEngine.Random.value;
                if(d < 0.33f){
                    Instantiate(mage_wist_shield, SpawnPosition.spawn_pos, transform.rotation);
                }else if(d >= 0.33f && d < 0.66f){
                    Instantiate(ice_mage, SpawnPosition.spawn_pos, transform.rotation);
                }else{
                    Instantiate(mage_teleport, SpawnPosition.spawn_pos, transform.rotation);
                }
            }
        }else if(spawned_enemy_count > 65 && spawned_enemy_count <= 85){
            float d = UnityEngine.Random.value;
            if (d > 0.5){
                Instantiate(mage, SpawnPosition.spawn_pos, transform.rotation);
            }else{
                d = UnityEngine.Random.value;
                if(d < 0.33f){
                    Instantiate(mage_wist_shield, SpawnPosition.spawn_pos, transform.rotation);
                }else if(d >= 0.33f && d < 0.66f){
                    Instantiate(ice_mage, SpawnPosition.spawn_pos, transform.rotation);
                }else{
                    Instantiate(mage_teleport, SpawnPosition.spawn_pos, transform.rotation);
                }
            }
        }else{
            float d = UnityEngine.Random.value;
            if(d <= 0.15f)
            {
                Instantiate (mage, SpawnPosition.spawn_pos, transform.rotation);
            }else if(d > 0.15f && d <= 0.65){
                if (UnityEngine.Random.value > 0.5f) {
                    Instantiate (mage_wist_shield, SpawnPosition.spawn_pos, transform.rotation);
                } else {
                    Instantiate (ice_mage, SpawnPosition.spawn_pos, transform.rotation);
                }
            }else if(d > 0.65f && d <= 0.95f){
                Instantiate (mage_teleport, SpawnPosition.spawn_pos, transform.rotation);
            }else{
                Instantiate (mage_two_fireballs, SpawnPosition.spawn_pos, transform.rotation);
            }
        }

    }

    void StartSpawnSwordsmans(){
        Debug.Log("StartSpawnSwordsmans_2");
        // Integer Range, so each swordsman comes 5 to 14 seconds after the previous trigger.
        Invoke("SpawnSwordsman", UnityEngine.Random.Range(5, 15));
    }

    /// <summary>
    /// Reschedules itself each time. It stops only when it runs while the player is dead or when
    /// ContinueSpawnAfterResurrectPlayer cancels it.
    /// </summary>
    void SpawnSwordsman(){

        Debug.Log("SpawnSwordsman");

        // Swordsmen count too, so they also move archers and mages into later bands.
        IncreaseSpawnedEnemyCount(false);

        if (SingleGameController_1.instance.isPlayerDead) {
            Debug.Log("CancelInvoke SpawnSwordsmans");
            CancelInvoke ("SpawnSwordsman");
            return;
        }

        // Swordsmen always appear at this fixed point rather than at a SpawnPosition.
        Vector2 spawn_pos = new Vector2 (30, -9.75f);

        // Below 30, plain; 30 to 49, shielded 30%; 50 to 69, always shielded; 70 to 89, shield
        // with helmet 80%; from 90, plain 15%, shield 25%, shield with helmet 35% and metal shield
        // 25%.
        if(spawned_enemy_count < 30){
            Instantiate (swordsman, spawn_pos, transform.rotation);
        }else if(spawned_enemy_count >= 30 && spawned_enemy_count < 50){
            if (UnityEngine.Random.value > 0.7f) {
                Instantiate(swordsman_with_shield, spawn_pos, transform.rotation);
            }else{
                Instantiate(swordsman, spawn_pos, transform.rotation);
            }
        }else if(spawned_enemy_count >= 50 && spawned_enemy_count < 70){
            Instantiate(swordsman_with_shield, spawn_pos, transform.rotation);
        }else if(spawned_enemy_count >= 70 && spawned_enemy_count < 90){
            if(UnityEngine.Random.value > 0.2f){
                Instantiate(swordsman_with_shield_in_helmet, spawn_pos, transform.rotation);
            }else{
                Instantiate(swordsman, spawn_pos, transform.rotation);
            }
        }else{
            float d = UnityEngine.Random.value;
            if(d <= 0.15f){
                Instantiate(swordsman, spawn_pos, transform.rotation);
            }else if(d > 0.15f && d <= 0.4f){
                Instantiate(swordsman_with_shield, spawn_pos, transform.rotation);
            }else if(d > 0.4f && d <= 0.75f){
                Instantiate(swordsman_with_shield_in_helmet, spawn_pos, transform.rotation);
            }else{
                Instantiate(swordsman_with_metal_shield, spawn_pos, transform.rotation);
            }
        }

        Invoke("SpawnSwordsman", UnityEngine.Random.Range(5, 15));

    }

    void SpawnRandomEnemy(){

        // Late-game mix: 3% mage, 7% swordsman and 90% archer.
        float d = UnityEngine.Random.value;

        if(d < 0.03f){
            SpawnRandomMage();
        }else if(d < 0.1f){
            SpawnRandomSwordsman();
        }else{
            SpawnRandomArcher();
        }
    }

    void SpawnRandomMage(){

        IncreaseSpawnedEnemyCount(false);

        SpawnPosition.GetSpawnPos (false, true);

        float d = UnityEngine.Random.value;

        // Plain 65%, shield 15%, teleport 15% and two fireballs 5%.
        if(d < 0.05f){
            Instantiate (mage_two_fireballs, SpawnPosition.spawn_pos, transform.rotation);
        }else if(d < 0.2f){
            Instantiate (mage_teleport, SpawnPosition.spawn_pos, transform.rotation);
        }else if(d < 0.35f){
            Instantiate (mage_wist_shield, SpawnPosition.spawn_pos, transform.rotation);
        }else{
            Instantiate(mage,SpawnPosition.spawn_pos ,transform.rotation);
        }

    }

    void SpawnRandomSwordsman(){

        IncreaseSpawnedEnemyCount(false);

        Vector2 spawn_pos = new Vector2 (30, -9.75f);

        float d = UnityEngine.Random.value;

        if(d < 0.1f){
            Instantiate(swordsman_with_shield_in_helmet, spawn_pos, transform.rotation);
        }else if(d < 0.3f){
            Instantiate(swordsman_with_shield, spawn_pos, transform.rotation);
        }else{
            Instantiate(swordsman, spawn_pos, transform.rotation);
        }

        // Unlike the other paths, this queues the next spawn itself, 1 to 3 seconds later, instead
        // of waiting for a death.
        Invoke ("SpawnNextEnemy", UnityEngine.Random.Range (1f, 3f));

    }

    void SpawnRandomArcher(){

        IncreaseSpawnedEnemyCount(true);

        SpawnPosition.GetSpawnPos (false, false);

        // Plain archer 80%, helmeted 20%.
        if (UnityEngine.Random.value < 0.8f) {
            Instantiate (archer, SpawnPosition.spawn_pos, transform.rotation);
        } else {
            Instantiate (archer_with_helmet, SpawnPosition.spawn_pos, transform.rotation);
        }

    }

    /// <summary>
    /// Rebinds player_hp to the new player and clears the swordsman stream. The stream restarts on
    /// the next counted spawn once the count is at or past its threshold.
    /// </summary>
    public void ContinueSpawnAfterResurrectPlayer(GameObject player){

        player_hp = player.GetComponent<PlayerHPD>();

        CancelInvoke("SpawnSwordsman");
        we_can_spawn_swordsmans = false;
        CancelInvoke ("SpawnEnemy");
        we_start_spawn_second_enemy = false;

        // Restarts the spawn chain only if a player death cut it off in SpawnNextEnemy.
        if (cancel_invoke_spawn_enemy) {
            cancel_invoke_spawn_enemy = false;
            SpawnNextEnemy();
        }

    }
}
