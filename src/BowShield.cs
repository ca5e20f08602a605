/*
 * Runs a timed shield that blocks enemy arrows. Activate enables its collider, tweens it up to
 * full scale and schedules Deactivate after life_time. Deactivate shrinks the shield away and, for
 * the player's shield, notifies PlayerSkills. While the collider is on, an enemy arrow that enters
 * is destroyed, or sent back once MakeReflecting has run, and the shield flashes opaque for 0.2
 * seconds.
 */
using DG.Tweening;
using UnityEngine;

public class BowShield : MonoBehaviour {

    public float life_time;
    public bool is_active;

    public bool is_player_shield;


    public PlayerSkills playe_skills;

    public ParticleSystem collition_effect;
    public ParticleSystem collition_effect_2;

    public AudioClip[] impact_sounds;

    SpriteRenderer spr;

    public bool is_reflects_arrows;

    public Sprite reflecting_sprite;

    Rigidbody2D other_rgb;
    

    private void Awake() {
        spr = GetComponent<SpriteRenderer>();
    }

    public void MakeReflecting() {
        spr.sprite = reflecting_sprite;
        is_reflects_arrows = true;

        // The extra 2 seconds only lengthen a shield activated afterwards, because Activate reads
        // life_time when it schedules Deactivate.
        life_time += 2f;
    }

    public void Activate() {
        GetComponent<PolygonCollider2D>().enabled = true;
        transform.DOScale(1f, 0.3f).SetEase(Ease.OutBounce);
        is_active = true;

        DOVirtual.DelayedCall(life_time, () => {
            Deactivate();
        });
    }

    public void Deactivate() {
        GetComponent<PolygonCollider2D>().enabled = false;
        is_active = false;
        transform.DOScale(0f, 0.3f).SetEase(Ease.InBack);

        if (is_player_shield) {
            playe_skills.BowShieldDeactivated();
        }
    }

    void OnTriggerEnter2D(Collider2D other) {

        if (other.tag == "e_arrow") {
            CollideWithArrow(other);
            return;
        }
    }

    void CollideWithArrow(Collider2D other) {


        spr.color = Color.white;

        if (is_reflects_arrows) {
            Instantiate(collition_effect_2, other.transform.position, other.transform.rotation);
            // An area arrow's trigger belongs to a child, so its parent holds the Rigidbody2D and
            // is the object destroyed; a plain arrow is its own.
            other_rgb = (other.transform.parent != null ? other.transform.parent : other.transform).GetComponent<Rigidbody2D>();
            // Reverses the velocity and scales it by 0.9 to 1.1: velocity (8, -2) at 0.95 becomes
            // (-7.6, 1.9).
            other_rgb.velocity = -other_rgb.velocity * Random.Range(0.9f, 1.1f);
            
        }
        else {
            Instantiate(collition_effect, other.transform.position, other.transform.rotation);
            Destroy((other.transform.parent != null ? other.transform.parent : other.transform).gameObject);
        }


        // Test restores the translucent color, alpha 168 of 255, 0.2 seconds after the white
        // flash.
        Invoke("Test", 0.2f);

        if (GlobalVariables.Sound) {
            // Needs at least one clip in impact_sounds; the clip plays at the world origin.
            AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
        }
    }

    void Test() {
        spr.color = new Color32(255, 255, 255, 168);
    }


}
