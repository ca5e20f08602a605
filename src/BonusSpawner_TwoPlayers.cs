using UnityEngine;

/// <summary>
/// Keeps at most one pending heart spawn, scheduled at start and after each heart hit.
/// </summary>
public class BonusSpawner_TwoPlayers : MonoBehaviour //бонус хп
{
    public PlayerSpawner_TwoPlayers player_spawner;
	public GameObject heart_bonus; //префаб сердца
    public float min_spawn_time; //минимальное время для спавна
    public float max_spawn_time; //максимальное время для спавна
    public Vector2 min_spawn_pos; //минимальные координаты для спавна
    public Vector2 max_spawn_pos; //максимальные координаты для спавна
    private GameObject heart_instance; //экземпляр сердца
    private bool is_spawning;

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps the static event from
        // calling a disabled spawner.
        BonusHeart.OnHit += SpawnNextBonus;
    }

    private void OnDisable()
    {
        BonusHeart.OnHit -= SpawnNextBonus;
    }

    private void Start() //Start - вызывается в первом кадре
    {
        // SpawnNextBonus ignores its argument.
        SpawnNextBonus(0);
    }

    private void SpawnNextBonus(float bullet_velocity_x) //создать следующий бонус
    {
        // Stops a second Invoke from being queued while one is pending.
        if (is_spawning)
            return;

        is_spawning = true;
        Invoke("SpawnBonus", Random.Range(min_spawn_time, max_spawn_time)); //создание бонуса после Invoke
    }

    private void SpawnBonus() //создать бонус 
    {
        // Cleared before the check so the retry below can schedule again.
        is_spawning = false;

        // While both players have 7 hearts, no heart is made and a new random delay starts.
        if (player_spawner.player_1_hearts_count == 7 && player_spawner.player_2_hearts_count == 7)
        {
            SpawnNextBonus(min_spawn_time);
            return;
        }

        // The position is random within the rectangle between min_spawn_pos and max_spawn_pos.
        heart_instance = Instantiate(heart_bonus, 
            new Vector2(	
                Random.Range(min_spawn_pos.x, max_spawn_pos.x), 
                Random.Range(min_spawn_pos.y, max_spawn_pos.y)), 
            transform.rotation); //создание сердца в диапазоне координат спавна
    }

    public void DestroyHeart() //удалить сердце
    {
        CancelInvoke("SpawnBonus"); //отменить создание бонуса

        if (heart_instance != null) //если сердечко уже создано
            Destroy(heart_instance); //удаляем
    }
}
