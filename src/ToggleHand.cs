/*
 * Binds a toggle to the screen flip setting in inverted form: the toggle is on while the screen is
 * not flipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleHand : MonoBehaviour
{
    private Toggle _toggle;

    private void Start()
    {
        _toggle = GetComponent<Toggle>();

        _toggle.isOn = !Settings.ScreenFlipped;

        // Inverted again on change, so turning the toggle off flips the screen.
        _toggle.onValueChanged.AddListener((isOn) => Settings.FlipScreen(!isOn));
    }
}
