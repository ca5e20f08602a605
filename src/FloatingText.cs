/*
 * Displays a text label whose game object destroys itself life_time seconds after being enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    // Public
    public Text damageText;
    public float life_time;

    private void OnEnable()
    {
        // The delay counts from activation, not from creation.
        Destroy(gameObject, life_time);        
    }

    public void SetText(string text)
    {
        damageText.text = text;
    }
}
