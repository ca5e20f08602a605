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

	// Escape (the Android back button) reaches Back through the PhysicalBackButton on the shop's back button.
    public void Back ()
    {
        exit_script.enabled = true; // включаем скрипт выхода из игры

        MainPanel.SetActive(true); // Включаем главную панель

        ShopCoins.SetActive(false); // Выключаем панель с количеством монет
        Weapons_slots_panel.SetActive(false);
        CurrentPanel.SetActive(false); // Выключаем текущую панель
	}

}
