/*
 * Sells coin packs, ad removal and item packs through the OpenIAB billing plug-in. Each Buy method
 * records the requested SKU and a grant action in two shared fields, then starts the purchase. The
 * success event runs that action only when its SKU matches the pending one, then clears both
 * fields. A failure event clears them too. A later Buy replaces whatever pair is pending. The
 * plug-in events are attached only while the object is enabled, and Awake keeps the first instance
 * alive across scene loads while destroying later copies.
 */
using System;
using OnePF;
using UnityEngine;
using UniArmy;

/// <summary>
/// Store service; one instance lives across scenes. Each purchase goes to the billing plug-in; what it grants is given
/// only when the plug-in answers that the purchase succeeded.
/// </summary>
public class Unity_PurchaiseIAP : MonoBehaviour
{
    public static Unity_PurchaiseIAP Instance;

    private string _sku;
    private Action _onSuccess;

    // true = ads are still on (the same PlayerPrefs flag as Status_Purchase).
    public bool Status_Admob_Purchase
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so ads count as on until the flag is set
        // to a nonzero value.
        get { return PlayerPrefs.GetInt("AdmobDisabled") == 0; }
    }

    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnEnable()
    {
        OpenIABEventManager.purchaseSucceededEvent += PurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent += PurchaseFailed;
    }

    private void OnDisable()
    {
        OpenIABEventManager.purchaseSucceededEvent -= PurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent -= PurchaseFailed;
    }

    public void Buy_1000coins() { BuyCoins("coins_1000", 1000); }
    public void Buy_5000coins() { BuyCoins("coins_5000", 5000); }
    public void Buy_15000coins() { BuyCoins("coins_15000", 15000); }
    /// <summary>
    /// The discount SKUs grant the same coin amount as their full-price twins.
    /// </summary>
    public void Buy_15000_discount_coins() { BuyCoins("coins_15000_discount", 15000); }
    public void Buy_50000coins() { BuyCoins("coins_50000", 50000); }
    public void Buy_50000_discount_coins() { BuyCoins("coins_50000_discount", 50000); }
    public void Buy_100000coins() { BuyCoins("coins_100000", 100000); }
    public void Buy_250000coins() { BuyCoins("coins_250000", 250000); }
    public void Buy_5000000coins() { BuyCoins("coins_5000000", 5000000); }

    public void Buy_no_ads(Action onSuccess)
    {
        Buy("no_ads", () => { Bouth_ADS(); if (onSuccess != null) onSuccess(); });
    }

    public void Buy_no_ads_discount(Action onSuccess)
    {
        // Unlike Buy_no_ads, this version also reports the purchase to analytics before calling
        // back.
        Buy("no_ads_discount", () => { Bouth_ADS(); My_GoogleAnalytics.Instance.Buy_ADS(); if (onSuccess != null) onSuccess(); });
    }

    public void BuyPackByID(string packId)
    {
        Buy(packId, () => PacksManager.OnPackBought(packId));
    }

    // The user has paid: ads go off.
    public void Bouth_ADS()
    {
        Start_Admob.Instance.DisableAdmob();
        Status_Purchase.Instance.Set_Status_Admob_Purchase(false);
        NoAdsItems.SetActive(false);
    }

    private void BuyCoins(string sku, int coins)
    {
        Buy(sku, () => Unity_SavedGame.Instance.Buy_CoinsPlayerPref(coins));
    }

    private void Buy(string sku, Action onSuccess)
    {
        _sku = sku;
        _onSuccess = onSuccess;
        OpenIAB.purchaseProduct(sku);
    }

    private void PurchaseSucceeded(Purchase purchase)
    {
        // A success for any other SKU is ignored. This includes the case where nothing is pending
        // and _sku is null.
        if (purchase.Sku != _sku)
            return;
        // The action is taken and the fields are cleared before it runs. A Buy started from inside
        // the action therefore records a new pending pair that is not wiped afterwards.
        var onSuccess = _onSuccess;
        _sku = null;
        _onSuccess = null;
        onSuccess();
    }

    private void PurchaseFailed(int errorCode, string errorMessage)
    {
        // The failure event carries no SKU, so it drops whichever purchase is pending.
        Debug.Log("Purchase of " + _sku + " failed: " + errorMessage);
        _sku = null;
        _onSuccess = null;
    }
}
