/*
 * A pickup trigger. When an arrow's child collider enters it, it destroys that arrow, gives a
 * reward to the arrow's owner, spawns particles, plays an optional sound and hides itself.
 * DropBonus chooses the reward at random: about 70% of the time an arrow refill, otherwise one of
 * three shields. Rewards reach player "One" or "Two" through static instances of other classes,
 * and any other label gets nothing. Instance holds the last Bonus_K whose Start ran.
 */
using UnityEngine;
using DG.Tweening;

public class Bonus_K : MonoBehaviour
{
    [Header("Щиты первого игрока")]
    public GameObject energy_shield_One_Player;
    public GameObject flying_shield_One_Player;
    public GameObject bow_shield_One_Player;

    [Header("Щиты второго игрока")]
    public GameObject energy_shield_Two_Player;
    public GameObject flying_shield_Two_Player;
    public GameObject bow_shield_Two_Player;

    public GameObject bonus_particles;

    public AudioClip bonus_sound;

    public static Bonus_K Instance { get; set; }
    


    void Start()
    {
        Instance = this;
    }
    public void OnTriggerEnter2D(Collider2D other)
    {   
        // Takes the trigger's parent as the arrow; any other collider is let through.
        if (!other.transform.parent || !other.transform.parent.GetComponent<Arrrow_Controller_K>()) return;
        Destroy(other.transform.parent.gameObject);
        // The owner can still be read after Destroy because Destroy only takes effect at the end
        // of the frame.
        DropBonus(other.transform.parent.GetComponent<Arrrow_Controller_K>().PlayerName());

        Instantiate(bonus_particles, transform.position, transform.rotation);
        if (GlobalVariables.Sound) { AudioSource.PlayClipAtPoint(bonus_sound, transform.position); }
        // The pickup is deactivated rather than destroyed, so the object stays in the scene and
        // Instance still refers to it.
        gameObject.SetActive(false);
    }


    public void DropBonus(string player_number)
    {
        // Random.value lies in [0,1], so values up to 0.7 give an arrow refill about 70% of the
        // time.
        if (Random.value <= 0.7f)
        {
            DropArrow(player_number);
        }
        else
        {
            DropShield(player_number);
        }
    }

    public void DropArrow(string player_number)
    {
        if (player_number == "One")
        {
            // Every arrow effect is switched off before ArrowEffect runs. The arrow count is then
            // set to 10, not added to.
            foreach (GameObject obj in Player_Aiming_K.Instance.arrowsEffect)
            {
                obj.SetActive(false);
            }

            Player_Aiming_K.Instance.countArrow = 10;
            // The integer Random.Range excludes its maximum, so the weapon id is 1, 2, 3 or 4.
            Current_Weapon_Player_One_K.instance.current_weapon_id = Random.Range(1, 5);
            Weapons_Slots_K_One_Player.Instance.RefreshArrow(Player_Aiming_K.Instance.countArrow);


            Player_Aiming_K.Instance.ArrowEffect();
        }
        else if (player_number == "Two")
        {
            foreach (GameObject obj in Player_Two_Aiming_K.Instance.arrowsEffect)
            {
                obj.SetActive(false);
            }

            Player_Two_Aiming_K.Instance.countArrow = 10;
            Current_Weapon_Player_Two_K.instance.current_weapon_id = Random.Range(1, 5);
            Weapons_Slots_K_Two_Player.Instance.RefreshArrow(Player_Two_Aiming_K.Instance.countArrow);

            Player_Two_Aiming_K.Instance.ArrowEffect();
        }
    }

    public void DropShield(string player_number)
    {
        // The integer range gives 0, 1 or 2 with equal chance, one for each shield branch.
        int k = Random.Range(0, 3);

        if (player_number == "One")
        {
            if (k == 0)
            {
                energy_shield_One_Player.GetComponent<Energy_Shield_K>().Activate(Energy_Shield_K.life_time);
            }
            else if (k == 1)
            {
                flying_shield_One_Player.SetActive(true);
                // The flying shield hides 10 seconds after this call. A second drop inside that
                // window schedules its own call, and the first call still fires at its own time.
                DOVirtual.DelayedCall(10,()=>{flying_shield_One_Player.SetActive(false);});
            }
            else if (k == 2)
            {
                bow_shield_One_Player.GetComponent<Bow_Shield_K>().Activate();
            }
        }
        else if (player_number == "Two")
        {
            if (k == 0)
            {
                energy_shield_Two_Player.GetComponent<Energy_Shield_K>().Activate(Energy_Shield_K.life_time);
            }
            else if (k == 1)
            {
                flying_shield_Two_Player.SetActive(true);
                DOVirtual.DelayedCall(10,()=>{flying_shield_Two_Player.SetActive(false);});
            }
            else if (k == 2)
            {
                bow_shield_Two_Player.GetComponent<Bow_Shield_K>().Activate();
            }
        }
    }
}
