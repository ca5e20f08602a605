/*
 * Connects a UI Toggle to the global debug flag. It also offers a reset that erases saved item,
 * weapon and score data from PlayerPrefs, zeroes the in-memory money count and quits. Start
 * registers the listener and copies the current flag onto the toggle, so the toggle only drives
 * the flag after Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleDebug : MonoBehaviour {

    private void Start()
    {
        var toggle = GetComponent<Toggle>();
        // The listener is added first, so switching the toggle on below also calls Toggle, which
        // writes true back to the flag.
        toggle.onValueChanged.AddListener(Toggle);

    if (GlobalVariables.IsDebug == true)
    {
    toggle.isOn = true;
    }
    }

    private void Toggle(bool isOn)
    {
        GlobalVariables.IsDebug = isOn;
    }

    public void ResetItems()
    {
        // Only indexed keys with suffixes 0 to 99 are cleared; data stored under index 100 or
        // higher survives the reset.
        for (var i = 0; i < 100; i++)
        {
            if (PlayerPrefs.HasKey("helmet_" + i))
            {
                PlayerPrefs.DeleteKey("helmet_" + i);
            }

            if (PlayerPrefs.HasKey("bow_" + i))
            {
                PlayerPrefs.DeleteKey("bow_" + i);
            }

            if (PlayerPrefs.HasKey("axe_" + i))
            {
                PlayerPrefs.DeleteKey("axe_" + i);
            }

            if (PlayerPrefs.HasKey("spear_" + i))
            {
                PlayerPrefs.DeleteKey("spear_" + i);
            }

            if (PlayerPrefs.HasKey("shuriken_" + i))
            {
                PlayerPrefs.DeleteKey("shuriken_" + i);
            }

            if (PlayerPrefs.HasKey("weapon_count_" + i))
            {
                PlayerPrefs.DeleteKey("weapon_count_" + i);
            }

            if (PlayerPrefs.HasKey("weapon_slots_" + i))
            {
                PlayerPrefs.DeleteKey("weapon_slots_" + i);
            }
        }

        if (PlayerPrefs.HasKey("current_shuriken_id"))
        {
            PlayerPrefs.DeleteKey("current_shuriken_id");
        }

        if (PlayerPrefs.HasKey("current_helmet_id"))
        {
            PlayerPrefs.DeleteKey("current_helmet_id");
        }

        if (PlayerPrefs.HasKey("current_bow_id"))
        {
            PlayerPrefs.DeleteKey("current_bow_id");
        }

        if (PlayerPrefs.HasKey("current_spear_id"))
        {
            PlayerPrefs.DeleteKey("current_spear_id");
        }

        if (PlayerPrefs.HasKey("current_axe_id"))
        {
            PlayerPrefs.DeleteKey("current_axe_id");
        }

        if (PlayerPrefs.HasKey("player_second_weapon"))
        {
            PlayerPrefs.DeleteKey("player_second_weapon");
        }

        // Zeroes the static field directly, since deleting keys leaves values already loaded in
        // memory unchanged.
        PlayerInventory.money_count = 0;
        // These deletes skip the HasKey check; PlayerPrefs.DeleteKey has no effect on a missing
        // key.
        PlayerPrefs.DeleteKey("b_qar");
        PlayerPrefs.DeleteKey("b_qar_k");
        PlayerPrefs.DeleteKey("best_score");


        // Application.Quit is ignored in the editor, so there the game keeps running after the
        // reset.
        Application.Quit();

    }
}
