/*
 * Activates the snow object at start when current_helmet_id equals 35.
 */
using UnityEngine;

public class Snow : MonoBehaviour
{
    public GameObject snow;

    void Start()
    {
        if(PlayerInventory.current_helmet_id == 35)
        {
            snow.SetActive(true);
        }
    }

}
