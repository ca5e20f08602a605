/*
 * Shows the player's coin count in a Text and keeps it current by subscribing to
 * PlayerInventory.OnMoneyChange.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyIndicator : MonoBehaviour
{
    [Header("Coins count")]
	public Text money_count_text = null;

    void Start()
    {
        UpdateText(PlayerInventory.money_count);
        PlayerInventory.OnMoneyChange += UpdateText;
    }

    void OnDestroy()
    {
        // The event is static, so without unsubscribing it would keep calling this destroyed
        // component.
        PlayerInventory.OnMoneyChange -= UpdateText;
    }

    private void UpdateText(int moneyAmount)
    {
        money_count_text.text = moneyAmount.ToString();
    }

    public void AddCoins()
    {
        // Goes through the property, so e.g. 100 becomes 500100, is saved and updates the text.
        PlayerInventory.money_count += 500000;
    }
}
