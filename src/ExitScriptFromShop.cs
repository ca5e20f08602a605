using UnityEngine.SceneManagement;
using UnityEngine;

public class ExitScriptFromShop : MonoBehaviour
{
	public GameObject MainPanel;
	public GameObject ShopCoins;
	public GameObject CurrentPanel;
    public GameObject Weapons_slots_panel;

    //----------------
    public ExitScript exit_script;

	void Update()
    {
		// Escape also reports the Android back button, so both leave the shop through Back.
		if (Input.GetKeyDown(KeyCode.Escape))
            Back();
    }

    public void Back ()
    {
        exit_script.enabled = true; // включаем скрипт выхода из игры

        MainPanel.SetActive(true); // Включаем главную панель

        ShopCoins.SetActive(false); // Выключаем панель с количеством монет
        Weapons_slots_panel.SetActive(false);
        CurrentPanel.SetActive(false); // Выключаем текущую панель
	}

}
