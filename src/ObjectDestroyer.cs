/*
 * Destroys whatever enters its trigger or collides with it.
 */
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Arrow" || other.tag == "e_arrow")
        {
            // An arrow with a parent is removed whole by destroying the parent; every other tag,
            // Ground included, destroys the entering object.
            if(other.transform.parent != null)
                Destroy(other.transform.parent.gameObject);
            else
                Destroy(other.gameObject);
        }
        else if(other.tag == "Ground")
            Destroy(other.gameObject);
        else
            Destroy(other.gameObject);                               
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Both branches destroy the colliding object, so any tag is removed.
        if (coll.transform.tag == "bonusHP")
        {
            Destroy(coll.gameObject);
        }
        else
        {
            Destroy(coll.gameObject);
        }
    }
}
