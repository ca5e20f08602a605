/*
 * Binds a toggle to the sound effects setting, showing its current state and forwarding each
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSounds : MonoBehaviour
{
    private Toggle _toggle;

    private void Start()
    {
        _toggle = GetComponent<Toggle>();

        // Set before the listener is added, so the initial value does not call ToggleSounds.
        _toggle.isOn = Settings.SoundsEnabled;

        _toggle.onValueChanged.AddListener(Settings.ToggleSounds);
    }
}
