using DG.Tweening;
using UnityEngine;

public class EnemyCriticalPoint : MonoBehaviour
{
    public EnemyHP hp; // Ссылка на управление боса здоровьем
    public float damage; // Ссылка на размер урона который отнимит стрела
    public int sound_type; // Ссылка на тип звука при попадании 1 - сталь (ломающаяся) 2 - сталь (неломающийся) 3 - мясо
    public GameObject[] blood_particles; //Ссылка на массив пятен крови присваеваем рандомную частиицу для урона
    public bool show_damage_effect;
    public ParticleSystem headshot;

    void Start()
    {

    }
    public void TakeHit(Transform blade, float arrow_z)
    {
        if (hp.hp <= damage && hp.hp > 0)
        {
            // Хрясь
            ShowDamageEffect();
        }

        hp.TakeDamage(damage);

        hp.PlayImpactSound(sound_type);
        SpawnBlood(blade, arrow_z);
    }

    private void SpawnBlood(Transform blade, float arrow_z)
    {
        // создание случайной крови в том месте где находиться вершина стрелы
        GameObject blood = Instantiate(blood_particles[Random.Range(0, blood_particles.Length)], blade.position, transform.rotation);

                // Поворотите каплю вокруг оси У и z.
        blood.transform.rotation = Quaternion.Euler(new Vector3(arrow_z, -90, 0));
        blood.transform.SetParent(transform);

    }
    void ShowDamageEffect()
    {
        if (!show_damage_effect) return;
        // 1. Найти удачное место на экране с разумной эвристикой.
        Vector2 position = new Vector2(transform.position.x - 3, transform.position.y + 1);

        // 2. Создать эффект частиц на этой точке.
        Instantiate(headshot, position, headshot.transform.rotation);
    }
}
