/*
 * Adds a click sound to a Button, a Toggle or both on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using UniArmy;

public class UIClickSound : MonoBehaviour
{
    private void Start()
    {
        Button button = GetComponent<Button>();

        if (button != null)
            button.onClick.AddListener(PlaySound.Click);

        Toggle t = GetComponent<Toggle>();

        // Toggles play the sound on every value change, both on and off, including changes made
        // from code.
        if (t != null)
            t.onValueChanged.AddListener((b) => { PlaySound.Click(); });
    }
}
