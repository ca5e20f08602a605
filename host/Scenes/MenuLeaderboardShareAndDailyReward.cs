// "[3]MainScene": the leaderboard button, the two share buttons with their watermark, and the daily
// reward window with its tiles.
using UnityEngine;

public static partial class Scenes
{
    static partial void MenuLeaderboardShareAndDailyReward(Transform canvas, GameObject main, GameObject shop)
    {
        // The leaderboard component sits under the main panel, and the button's listener is bound
        // to this same instance's ShowLeaderboard.
        var board = Build.Add<Leaderboard>("Leaderboard", main.transform);
        Build.Button("LeaderboardButton", main.transform, board.ShowLeaderboard);

        // The watermark is created on the canvas and hidden, and this one object is handed to both
        // share components, so both refer to the same text.
        var watermark = Build.Text("Watermark", canvas, "The Archers 2").gameObject;
        watermark.SetActive(false);
        var nativeShare = Build.Add<My_NativeShare>("My_NativeShare", main.transform);
        nativeShare.watermark = watermark;
        Build.Button("ShareButton", main.transform, nativeShare.ShareScreenshotWithText);
        var share = Build.Add<Share>("Share", main.transform);
        share.watermark = watermark;
        // Share is the only one of the two that also gets the main camera.
        share.camera = Camera.main;
        // The lambda supplies the scene name as the argument that OnShareTextWithImage takes.
        Build.Button("ShareImageButton", main.transform, () => share.OnShareTextWithImage("[3]MainScene"));

        var window = Build.Add<DailyRewardWindow>("DailyRewardWindow", canvas);
        var panel = Build.Ui("DailyRewardPanel", canvas);
        // There are seven tiles, one per day, and the money grows linearly as 100 × (i + 1): Day1
        // gets 100, Day4 gets 400 and Day7 gets 700.
        var days = new DailyReward[7];
        for (int i = 0; i < days.Length; i++)
        {
            var tile = Build.Ui("Day" + (i + 1), panel.transform);
            var day = days[i] = tile.AddComponent<DailyReward>();
            day.Reward = 100 * (i + 1);
            // Only the third and seventh tiles (indices 2 and 6) carry an item id, and every other
            // tile gets an empty string.
            day.ItemId = i == 2 ? "helmet_4" : i == 6 ? "bow_5" : "";
            Build.Set(day, "HeaderTF", Build.Text("Header", tile.transform));
            // The header text and the circle are given the same three colours in the same order,
            // each set by field name through Build.Set.
            Build.Set(day, "TextColors", new[] { Color.white, Color.green, Color.red });
            Build.Set(day, "Circle", Build.Image("Circle", tile.transform));
            Build.Set(day, "CircleColors", new[] { Color.white, Color.green, Color.red });
            day.MoneyReward = Build.Ui("MoneyReward", tile.transform);
            Build.Text("Coins", day.MoneyReward.transform);
            day.ItemReward = Build.Ui("ItemReward", tile.transform);
        }
        // The claim button goes on the panel, not on a tile, and the window then gets the panel as
        // Holder and the seven tiles filled above as Days.
        Build.Button("ClaimButton", panel.transform, window.Claim);
        Build.Set(window, "Holder", panel);
        Build.Set(window, "Days", days);
    }
}
