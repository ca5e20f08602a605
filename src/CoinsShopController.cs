/*
 * Drives a coin shop screen. On Start it copies the main camera's background color, shows the
 * weekend or the weekday object group by the local day, hides the reward popup and the small
 * banner, and broadcasts TogglePause; Close broadcasts it again before destroying the shop. A
 * rewarded ad sets a static cooldown time shared by every shop instance, and a countdown that
 * reschedules itself keeps the ad button hidden until that time passes. The Buy methods only
 * forward to the purchase singleton.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinsShopController : MonoBehaviour
{
    [SerializeField]
    private Image BgImage;
    [Header("Weekend switcher")]
    [SerializeField]
    private GameObject[] Weekends;
    [SerializeField]
    private GameObject[] NoWeekends;

    [Header("Watch Ad")]
    [SerializeField]
    private int AdReward = 200;
    [SerializeField]
    private float NextAdDelay = 5f;
    [SerializeField]
    private GameObject WatchAdButton;
    [SerializeField]
    private Text WatchAdTimer;
    [SerializeField]
    private GameObject YouGotWindow;
    /// <summary>
    /// Static, so the cooldown survives closing and reopening the shop within one run; it starts at
    /// DateTime's default, earlier than any real time, so the button shows at first.
    /// </summary>
    private static DateTime _nextAdTime;

    private void Start()
    {
        BgImage.color = Camera.main.backgroundColor;

        // Both groups are hidden first, so an object listed in both ends up active only through
        // today's group.
        foreach (var obj in Weekends)
        {
            obj.SetActive(false);
        }

        foreach (var obj in NoWeekends)
        {
            obj.SetActive(false);
        }

        var day = DateTime.Now.DayOfWeek;

        if (day == DayOfWeek.Saturday || day == DayOfWeek.Sunday)
        {
            foreach (var obj in Weekends)
            {
                obj.SetActive(true);
            }
        }
        else
        {
            foreach (var obj in NoWeekends)
            {
                obj.SetActive(true);
            }
        }

        YouGotWindow.SetActive(false);
        Start_Admob.Instance.Hide_Small_Baner();
        this.Broadcast(Message.TogglePause);

        // Resumes the countdown when the shop is reopened before an earlier cooldown has ended.
        if (_nextAdTime > DateTime.Now )
        {
            StartCountdown();
        }
    }

    /// <summary>
    /// Pairs with the TogglePause broadcast in Start, so the pause state is toggled back before the
    /// shop goes away.
    /// </summary>
    public void Close()
    {
        this.Broadcast(Message.TogglePause);
        Destroy(gameObject);
    }

    public void WatchAd()
    {
        // The cooldown is set before the ad is shown, so it applies whether or not the ad
        // completes; with NextAdDelay 5 the button stays hidden for five minutes.
        _nextAdTime = DateTime.Now.AddMinutes(NextAdDelay);

        Start_Admob.ShowRewardedVideoWithCallback(this, OnAdWatched);
    }

    private void OnAdWatched(bool result)
    {
        // The countdown starts even after a failed ad, matching the cooldown already set in
        // WatchAd; only a successful result pays out.
        StartCountdown();

        if (!result) return;

        PlayerInventory.money_count += AdReward;

        YouGotWindow.SetActive(true);

        // The true argument makes the 3 second delay ignore time scale, so it still fires while
        // the game is paused; the check skips the popup if the shop was destroyed in the meantime,
        // using Unity's null comparison for destroyed objects.
        DOVirtual.DelayedCall(3f, () =>
        {
            if (this != null && gameObject != null)
            {
                YouGotWindow.SetActive(false);
            }
        }, true);
    }

    private void StartCountdown()
    {
        WatchAdButton.SetActive(false);
        WatchAdTimer.gameObject.SetActive(true);
        CountDownTimer();
    }

    private void CountDownTimer()
    {
        // Once the cooldown has passed, this brings the button back and stops. Otherwise it
        // updates the label and schedules itself again through InvokeRealtime with a delay of 1.
        if (DateTime.Now > _nextAdTime)
        {
            WatchAdButton.SetActive(true);
            WatchAdTimer.gameObject.SetActive(false);
            return;
        }

        WatchAdTimer.text = "Next Ad in:\n" + ExtensionMethods.TimespanToMinSecs(_nextAdTime - DateTime.Now);
        this.InvokeRealtime(1, CountDownTimer);
    }

    public void Buy1000()
    {
        Unity_PurchaiseIAP.Instance.Buy_1000coins();
    }

    public void Buy5000()
    {
        Unity_PurchaiseIAP.Instance.Buy_5000coins();
    }
    
    public void Buy15000()
    {
        Unity_PurchaiseIAP.Instance.Buy_15000coins();
    }

    public void Buy15000_Discount()
    {
        Unity_PurchaiseIAP.Instance.Buy_15000_discount_coins();
    }

    public void Buy50000()
    {
        Unity_PurchaiseIAP.Instance.Buy_50000coins();
    }

    public void Buy50000_Discount()
    {
        Unity_PurchaiseIAP.Instance.Buy_50000_discount_coins();
    }

    public void Buy100000()
    {
        Unity_PurchaiseIAP.Instance.Buy_100000coins();
    }

    public void Buy250000()
    {
        Unity_PurchaiseIAP.Instance.Buy_250000coins();
    }

    public void Buy5000000()
    {
        Unity_PurchaiseIAP.Instance.Buy_5000000coins();
    }

    public void BuyNoAds()
    {
        Unity_PurchaiseIAP.Instance.Buy_no_ads(null);
    }
}
