/*
 * Binds a toggle to the music setting, showing its current state and forwarding each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleMusic : MonoBehaviour
{
    private Toggle _toggle;

    private void Start()
    {
        _toggle = GetComponent<Toggle>();

        // Set before the listener is added, so the initial value does not call ToggleMusic.
        _toggle.isOn = Settings.MusicEnabled;

        _toggle.onValueChanged.AddListener(Settings.ToggleMusic);
    }
}
