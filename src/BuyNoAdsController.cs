/*
 * Shows a purchase offer for removing ads, in a regular or discounted price variant, and hides the
 * main menu while the offer is open. Start always hides the offer first and only considers showing
 * the discount when Status_Admob_Purchase is true; ShowRegular is public for other UI to call.
 * Each purchase callback and Close bring the main menu back with MainMenuHiders.Show, so every
 * ShowRegular or ShowDiscount should end in one of these.
 */
using UnityEngine;
using UniArmy;

public class BuyNoAdsController : MonoBehaviour
{
    [SerializeField] private GameObject Holder;
    [SerializeField] private GameObject RegularPrice;
    [SerializeField] private GameObject DiscountPrice;

    private void Start()
    {
        Holder.SetActive(false);

        if (!Unity_PurchaiseIAP.Instance.Status_Admob_Purchase)
            return;

        // The discount appears on every fifth interstitial: 5 or 10 shows it, 7 does not, and 0 is
        // excluded explicitly because 0 % 5 is also 0.
        if (Start_Admob.NumOfIntersShowed > 0 && Start_Admob.NumOfIntersShowed % 5 == 0)
            ShowDiscount();

        // Debug builds show the discount regardless of the interstitial count; if both conditions
        // hold, ShowDiscount simply runs twice with the same result.
        if (GlobalVariables.IsDebug)
            ShowDiscount();
    }

    public void ShowRegular()
    {
        DiscountPrice.SetActive(false);
        RegularPrice.SetActive(true);
        Holder.SetActive(true);
        MainMenuHiders.Hide();
    }

    private void ShowDiscount()
    {
        DiscountPrice.SetActive(true);
        RegularPrice.SetActive(false);
        Holder.SetActive(true);
        MainMenuHiders.Hide();
    }

    public void BuyRegular()
    {
        Unity_PurchaiseIAP.Instance.Buy_no_ads(() => { MainMenuHiders.Show(); });
    }

    public void BuyDiscounted()
    {
        Unity_PurchaiseIAP.Instance.Buy_no_ads_discount(() =>
        {
            // The discounted purchase also grants 2000 coins, added only inside the success
            // callback.
            PlayerInventory.money_count += 2000;
            PlaySound.Coins();
            MainMenuHiders.Show();
        });
    }

    public void Close()
    {
        MainMenuHiders.Show();
        Holder.SetActive(false);
    }
}
