/*
 * Lives 0.3 seconds and destroys every object entering its trigger unless tagged Player or p_arms.
 */
using UnityEngine;

public class Black_hole : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Destroy(this.gameObject, 0.3f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Player" && other.tag != "p_arms")
        {
            Destroy(other.gameObject);
        }
    }
}
