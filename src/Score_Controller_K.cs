/*
 * Keeps each player's score as the sum of two hidden counters and writes it to that player's text.
 * Every update passes both totals to Spawn_Obstacle_K.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score_Controller_K : MonoBehaviour
{
	public Text score_text_player_one;
	public Text score_text_player_two;


	public static Score_Controller_K instance{get;private set;}

	int qar;
	int qar_k;
	int t_qar;
	int t_qar_k;

	void Awake(){
		instance = this;
	}
	void Start ()
	{
		// Random.Range(-100, -10) gives -100 to -11; the partner field is its negation. E.g. qar =
		// -37 and qar_k = 37; after three points qar is -34, so the sum shown is 3.
		qar =  UnityEngine.Random.Range (-100, -10);
		qar_k = -qar;

		t_qar =  UnityEngine.Random.Range (-100, -10);
		t_qar_k = -t_qar;
	}

	public void AddPoint (string player)
	{
		if (player == "one") {
			qar++;
		} else if (player == "two"){
			t_qar ++;
		}
			
		// A player string other than "one" or "two" changes no score but still triggers the
		// obstacle check.
		UpdateScoreCount(player);
	}

	void UpdateScoreCount (string player)
	{
		if (player == "one") {
			score_text_player_one.text = string.Empty + (qar + qar_k);
		} else if (player == "two") {
			score_text_player_two.text = string.Empty + (t_qar + t_qar_k);
		}
		Spawn_Obstacle_K.Instance.SpawnObstacles(new int[]{qar + qar_k, t_qar + t_qar_k});

	}
}
