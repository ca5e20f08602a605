/*
 * Holds inspector references to six main-menu panels and a private bool, and declares no methods
 * of its own.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class ExitScript2 : MonoBehaviour {

	public GameObject PlayPanel;
    public GameObject InfoPanel;
    public GameObject SettingsPanel;
    public GameObject Privacy_preferences;
    public GameObject ExitPanel;
	public GameObject StatisticPanel;

	bool exit_bool;

}
