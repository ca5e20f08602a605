/*
 * Tracks a shield's health and breaks it into two spawned pieces, either when hp runs out or after
 * a delayed burn. TakeHit is the entry point: it lowers hp and calls BreakShield, which hands off
 * to BurnShield once a fire hit has been taken. Both break paths notify the owning SwordsmanMove
 * and then deactivate the shield. The shared is_broken flag makes the first break path to run the
 * only one.
 */
using UnityEngine;
using DG.Tweening;

public class Shield : MonoBehaviour
{
    //hp
    public float hp;

    public SwordsmanMove swordsman_script;

    /// <summary>
    /// Set once by either break path; after that, every later hit, break or delayed burn returns at
    /// once.
    /// </summary>
    private bool is_broken;

    public GameObject part_1;
    public GameObject part_2;

    public AudioClip[] impact_sounds;
    public AudioClip break_sound;

    void Start()
    {
    }

    public void TakeHit(int damage_type, float damage)
    {
        if (is_broken)
        {
            return;
        }

        // A type 1 hit lights the shield: BurnShield runs after 2 seconds of scaled time even if
        // hp stays above zero, and is_on_fire makes any earlier break burn as well.
        if (damage_type == 1)
        {
            DOVirtual.DelayedCall(2f, () => BurnShield(), false);
            is_on_fire = true;
        }

        hp -= damage;

        if (hp <= 0)
        {
            BreakShield();
        }
        else
        {
            //impact sound
            if (GlobalVariables.Sound)
            {
                // Random.Range with int arguments excludes the upper bound, so the index is valid
                // whenever the array holds at least one clip.
                AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
            }
        }
    }

    private bool is_on_fire;

    private void BreakShield()
    {
        if (is_on_fire)
        {
            BurnShield();

            return;
        }

        if (is_broken)
        {
            return;
        }

        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(break_sound, Vector3.zero);
        }

        is_broken = true;

        swordsman_script.BreakShield();
        
        Vector2 spawn_position = new Vector2(transform.position.x - 0.5f, transform.position.y);
        Instantiate(part_1, spawn_position, transform.rotation);

        spawn_position = new Vector2(transform.position.x + 0.5f, transform.position.y);
        Instantiate(part_2, spawn_position, transform.rotation);

        //deactiavte
        gameObject.SetActive(false);
    }

    private void BurnShield()
    {
        if (is_broken)
        {
            return;
        }

        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(break_sound, Vector3.zero);
        }

        is_broken = true;

        swordsman_script.BreakShield();

        Vector2 spawn_position = new Vector2(transform.position.x - 0.5f, transform.position.y);
        GameObject part_inst = Instantiate(part_1, spawn_position, transform.rotation);

        // Each fire effect is parented to its piece, so it moves with that half.
        Instantiate(Effects.instance.small_fire, part_inst.transform.position, part_inst.transform.rotation, part_inst.transform);

        spawn_position = new Vector2(transform.position.x + 0.5f, transform.position.y);
        part_inst = Instantiate(part_2, spawn_position, transform.rotation);

        Instantiate(Effects.instance.small_fire, part_inst.transform.position, part_inst.transform.rotation, part_inst.transform);

        //deactiavte
        gameObject.SetActive(false);
    }
}
