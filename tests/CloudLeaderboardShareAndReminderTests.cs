/*
 * Checks that the coin total in the cloud save file is restored on launch only where it exceeds
 * the local one. It also covers how the leaderboard button acts while signed out, the return
 * reminder planned on losing focus and cancelled on regaining it, and what sharing logs.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class CloudLeaderboardShareAndReminderTests : GameTest
{
    // A cloud save record as the game writes it: version 1, 'A', the coin total as a float.
    static void CloudHolds(float coins)
    {
        // For 1200 coins the record holds 1, 'A' and then, at offsets 2 to 5, the four bytes
        // BitConverter gives for 1200f in the machine's byte order. The record goes base64-encoded
        // into the file named by SAVEDGAMES_FILE.
        var data = new byte[] { 1, (byte)'A', 0, 0, 0, 0 };
        BitConverter.GetBytes(coins).CopyTo(data, 2);
        File.WriteAllText(Environment.GetEnvironmentVariable("SAVEDGAMES_FILE"), "AutosavedTheArchers2\tsaved\t" + Convert.ToBase64String(data) + "\n");
    }

    void RelaunchWith(float localCoins, float cloudCoins)
    {
        Launch();
        PlayerPrefs.SetFloat("local_savedCoins", localCoins);
        Run("quit");
        CloudHolds(cloudCoins);
        Launch();
        Run("wait 0.1");
    }

    [Fact]
    public void CloudRecordLargerThanLocalReturnsTheDifference()
    {
        RelaunchWith(200, 1200);
        // A cloud total of 1200 over a local 200 gives back the 1000 difference, raises the local
        // total to 1200 and sets AdmobDisabled.
        Assert.Equal(1000, PlayerInventory.money_count);
        Assert.Equal(1200f, PlayerPrefs.GetFloat("local_savedCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("AdmobDisabled"));
    }

    [Fact]
    public void CloudRecordSmallerThanLocalTakesNothingAway()
    {
        RelaunchWith(1200, 200);
        Assert.Equal(0, PlayerInventory.money_count);
        Assert.Equal(1200f, PlayerPrefs.GetFloat("local_savedCoins"));
    }

    [Fact]
    public void LeaderboardSignedOutStartsSignInAndTheNextTapShowsIt()
    {
        Launch();
        Run("wait 3.2");
        PlayGamesPlatform.Instance.SignOut();
        var printed = Logged("tap LeaderboardButton");
        Assert.Contains("signed in", printed);
        Assert.DoesNotContain("leaderboard", printed);
        printed = Logged("tap LeaderboardButton");
        Assert.Contains("leaderboard LEADERBOARD_ID_PLACEHOLDER", printed);
    }

    // When the printed reminder goes off, to the minute.
    static DateTime ReminderAt(string printed)
    {
        var s = printed.Substring(printed.IndexOf(" scheduled in ") + 14);
        // Adds the span printed after " scheduled in " to now. The 30 seconds and the cut to whole
        // minutes round to the nearest minute, so 19:14:45 gives 19:15.
        var at = DateTime.Now + TimeSpan.Parse(s.Substring(0, s.IndexOf(": "))) + TimeSpan.FromSeconds(30);
        return at.Date.AddHours(at.Hour).AddMinutes(at.Minute);
    }

    [Fact]
    public void LeavingTheAppPlansTheReminderAt1915ThreeDaysOnAndReturningCancelsIt()
    {
        Launch();
        var printed = Logged("focus off");
        Assert.Equal(DateTime.Today.AddDays(3).AddHours(19).AddMinutes(15), ReminderAt(printed));
        var id = PlayerPrefs.GetInt("timeLeft");
        Assert.Contains("[Notifications] " + id + " scheduled", printed);
        printed = Logged("focus on");
        Assert.Contains(id + " cancelled", printed);
        Assert.False(PlayerPrefs.HasKey("timeLeft"));
    }

    [Fact]
    public void RemoteReminderHourOutsideTwoToNineteenKeeps19()
    {
        Launch();
        RemoteSettings.Server["notificationTime_Hours"] = 20;
        RemoteSettings.Server["notificationTime_Minutes"] = 40;
        var printed = Logged("focus off");
        // Hour 20 is outside 2 to 19, so the hour stays 19 while the remote 40 minutes are used.
        Assert.Equal(DateTime.Today.AddDays(3).AddHours(19).AddMinutes(40), ReminderAt(printed));
    }

    [Fact]
    public void ShareSendsTheScreenshotWithTheBragTextThenHidesTheWatermark()
    {
        Launch();
        Run("wait 3.2");
        var printed = Logged("tap ShareButton", "wait 0.1");
        Assert.Contains("putExtra(EXTRA_STREAM, getUriForFile)", printed);
        Assert.Contains("putExtra(EXTRA_TEXT, The Archers 2 - a great game.", printed);
        Assert.Contains("currentActivity.startActivity", printed);
        Assert.Null(Find("Watermark"));
    }
}
