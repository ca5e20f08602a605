using System;
using UnityEngine;

/// <summary>
/// The daily reward window: sets up each day's tile, opens once a day while a day is left to claim, and claims today's.
/// </summary>
public class DailyRewardWindow : MonoBehaviour
{
    [SerializeField] private GameObject Holder;
    [SerializeField] private DailyReward[] Days;

    // Today as a day number; Storage "rdt" holds the day of the last claim.
    private static int Today
    {
        get { return (int)(DateTime.Now.Date - new DateTime(2000, 1, 1)).TotalDays; }
    }

    private void Start()
    {
        for (int i = 0; i < Days.Length; i++)
            Days[i].Init(i + 1);

        Holder.SetActive(Storage.GetInt("rdt") != Today && DailyReward.RewardingDay <= Days.Length);
    }

    public void Claim()
    {
        DailyReward.Current.Claim();
        Storage.SetInt("rdt", Today);
        Holder.SetActive(false);
    }
}
