/*
 * Reports a combined score to a Google Play Games leaderboard and opens its UI, starting sign-in
 * instead whenever the local user is not authenticated.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class Leaderboard : MonoBehaviour
{
	private const string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";

	void Start()
	{
	}
	public void IncludeScoreInLeaderboard(int PlayerScore , int KoliZat)
	{

			// An unauthenticated call only starts sign-in; this score is not sent.
			if(!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
			{
					SignIn();
					return;
			}
			else
			{
			// The two arguments are summed, e.g. 120 and 30 report 150.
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
					SignIn();
					return;
			}
			else
			{
				Debug.Log("--- Мы подключились к сервисам Leaderbord -----");
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(LEADERBOARD_ID);
			}

	}


	private void SignIn()
	{
		Social.localUser.Authenticate((bool success) => {
		});
	}

}
