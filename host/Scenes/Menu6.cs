// Part 6's share of "[3]MainScene": the leaderboard button, the two share buttons with their watermark, and the daily
// reward window with its tiles.
using UnityEngine;

public static partial class Scenes
{
    static partial void Menu6(Transform canvas, GameObject main, GameObject shop)
    {
        var board = Build.Add<Leaderboard>("Leaderboard", main.transform);
        Build.Button("LeaderboardButton", main.transform, board.ShowLeaderboard);

        var watermark = Build.Text("Watermark", canvas, "The Archers 2").gameObject;
        watermark.SetActive(false);
        var nativeShare = Build.Add<My_NativeShare>("My_NativeShare", main.transform);
        nativeShare.watermark = watermark;
        Build.Button("ShareButton", main.transform, nativeShare.ShareScreenshotWithText);
        var share = Build.Add<Share>("Share", main.transform);
        share.watermark = watermark;
        share.camera = Camera.main;
        Build.Button("ShareImageButton", main.transform, () => share.OnShareTextWithImage("[3]MainScene"));
    }
}
