using UnityEngine;

/// <summary>
/// Any arrow, player's or enemy's, destroys the heart. Its horizontal speed is passed to OnHit
/// subscribers.
/// </summary>
public class BonusHeart : MonoBehaviour //класс сердца, которое прибавляет 20 хп
{
    public delegate void HealAction(float bullet_velocity_x);
    public static event HealAction OnHit;

    public AudioClip[] impactSounds; //звуки удара
    public ParticleSystem bonusHP_Particle; //эффект при удалении

    private void OnTriggerEnter2D(Collider2D other) //при входе в триггер
    {
        if (other.CompareTag("e_arrow") || other.CompareTag("Arrow")) //если столкнулись со стрелой
        {
            // AOE arrows keep their Rigidbody2D on the parent; plain arrows keep it on the
            // collider's own object.
            if (other.transform.parent != null)
            {
                if (OnHit != null)
                    OnHit(other.transform.parent.GetComponent<Rigidbody2D>().velocity.x);
            }	
            else
            {
                if (OnHit != null)
                    OnHit(other.GetComponent<Rigidbody2D>().velocity.x);
            }
            // The heart is removed even when nobody is subscribed.
            DeleteHeart(); //удалить сердце
        }
    }
        
    private void DeleteHeart() //удаление сердца
    {
        if (GlobalVariables.Sound) //если звук включен
            AudioSource.PlayClipAtPoint(impactSounds[Random.Range(0, impactSounds.Length)], Vector3.zero); //воспроизвести случайный звук из коллекции

        Instantiate(bonusHP_Particle, transform.position, transform.rotation); //создать эффект при удалении
        Destroy(gameObject); //удалить сердце
    }
}
