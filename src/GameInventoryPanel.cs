using UnityEngine;
using UnityEngine.UI;

public class GameInventoryPanel : MonoBehaviour {
	public static GameInventoryPanel instance { get; private set;}
	public PlayerWeapons player_weapons;
	public static int coinsCollected;

	void Awake() {
		// Each Awake overwrites the static instance, so the panel that wakes last is the one other
		// code reaches.
		instance = this;
	}

	void Start() {
		LoadInventory ();
	}

	void LoadInventory() {
		// Resets the static run counter at Start; money already in PlayerInventory.money_count is
		// kept.
		coinsCollected = 0;
	}

	public void UpdateInventory() {
	}

	public void AddCoins(int count) {
		FloatingTextController.FloatingMoneyText ("+"+count);
		// Coins go both to the stored money total and to the run counter.
		PlayerInventory.money_count += count;
		coinsCollected += count;
		UpdateInventory();
	}
			
	public void SaveInventory() {
		player_weapons.SaveWeapons ();
	}

	public void SaveCoinsCount() {
	}

	public void SpendArrow(int arrow_id) {
		player_weapons.SpendArrow (arrow_id);
	}

	public void AddBonusArrowsFromHelmet() {
		player_weapons.AddBonusArrowsFromHelmet ();
	}

	public void AddBonusArrows() {
		player_weapons.AddBonusArrows ();
	}

	public void Hide() {
		gameObject.SetActive (false);
	}

	public void Show() {
		gameObject.SetActive (true);
	}

	public void DoubleCoins()
	{
		// Pays the run's coins a second time, then doubles the counter: 5 collected adds 5 more
		// money and shows 10.
		Player_statistics.AddTotalMoney(coinsCollected);
		PlayerInventory.money_count += coinsCollected;
		coinsCollected *= 2;
	}

	public void SpendMoneyToContinueGame(int count)
	{
	}
}
