using UnityEngine;

/// <summary>
/// A spearman (E_dead stops it with KillEnemy): every few seconds it throws a spear (an enemy
/// ArrowControllerD spear) in an arc that lands near the player; a frozen spearman throws nothing.
/// </summary>
public class EnemySpearmanAiming : MonoBehaviour
{
    public GameObject spear;
    public GameObject spear_bullet;
    public float minShotDelay;
    public float maxShotDelay;
    public float flight_time;
    public float miss_range;
    public AudioClip[] throwing_sounds;

    private E_hp hp;
    private Transform target;
    private bool is_dead;

    void Start()
    {
        hp = GetComponent<E_hp>();
        target = SingleGameController_1.instance.player.transform;
        Invoke("Throw", Random.Range(minShotDelay, maxShotDelay));
    }

    void Throw()
    {
        if (is_dead || SingleGameController_1.instance.isPlayerDead)
        {
            return;
        }

        if (hp.current_state != E_hp.states.frozen)
        {
            // The velocity that reaches the aimed point after flight_time under gravity.
            Vector2 d = (Vector2)(target.position - spear.transform.position) + new Vector2(Random.Range(-miss_range, miss_range), 0f);
            Vector2 v = new Vector2(d.x / flight_time, d.y / flight_time - Physics2D.gravity.y * flight_time / 2f);

            GameObject s = Instantiate(spear_bullet, spear.transform.position, Quaternion.AngleAxis(Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg, Vector3.forward));
            s.GetComponent<Rigidbody2D>().velocity = v;

            if (GlobalVariables.Sound)
            {
                AudioSource.PlayClipAtPoint(throwing_sounds[Random.Range(0, throwing_sounds.Length)], Vector3.zero);
            }
        }

        Invoke("Throw", Random.Range(minShotDelay, maxShotDelay));
    }

    public void KillEnemy()
    {
        is_dead = true;
        CancelInvoke("Throw");

        spear.transform.SetParent(null);
        spear.GetComponent<Rigidbody2D>().isKinematic = false;
        Destroy(spear, 6f);
    }
}
