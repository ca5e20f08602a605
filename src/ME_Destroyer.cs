/*
 * Acts as a boundary trigger that destroys Arrow-tagged colliders through their parent object and
 * destroys Ground-tagged objects directly.
 */
using UnityEngine;

public class ME_Destroyer : MonoBehaviour
{
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Arrow")
        {
            Destroy(other.transform.parent.gameObject);
        }
        if (other.tag == "Ground")
        {
            Destroy(other.gameObject);
        }
    }
}
