using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class Leaderboard : MonoBehaviour
{
	private const string LEADERBOARD_ID = GPGSIds.leaderboard_leaderboard;

	void Start()
	{
	}
	public void IncludeScoreInLeaderboard(int PlayerScore , int KoliZat)
	{

			if(!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
			{
					SignIn(() => IncludeScoreInLeaderboard(PlayerScore, KoliZat));
					return;
			}
			else
			{
			int score = PlayerScore + KoliZat;
			Social.ReportScore(score, LEADERBOARD_ID , (bool success) => {
			Debug.Log("---Мы отправили данные  Leaderbord -----> " + score);
			});
			}
	}

	public void ShowLeaderboard()
	{

			if(!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
			{
				Debug.Log("--- Нам не удалось подключится к лидерборду  Leaderbord -----");
					SignIn(ShowLeaderboard);
					return;
			}
			else
			{
				Debug.Log("--- Мы подключились к сервисам Leaderbord -----");
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(LEADERBOARD_ID);
			}

	}


	private void SignIn(System.Action then)
	{
		Social.localUser.Authenticate((bool success) => {
			if (success) then();
		});
	}

}
