using UnityEngine;

/// <summary>
/// The first game: each step is an enemy (or hint) of the scene, shown one after another. E_dead tells
/// of each kill instead of paying coins and score; after the last step the tutorial is marked done and
/// the scene the player first chose (GlobalVariables.NextSceneAfterTutorial) loads.
/// </summary>
public class Tutorial : MonoBehaviour {

	public static Tutorial instance;

	public GameObject[] steps;
	public float delay_between_steps = 2f;

	int step;

	void Awake () {
		instance = this;
	}

	void Start () {
		steps[0].SetActive(true);
	}

	public void EnemyDead()
	{
		step++;

		if (step < steps.Length)
		{
			Invoke("ShowNextStep", delay_between_steps);
		}
		else
		{
			Invoke("CompleteTutorial", delay_between_steps);
		}
	}

	void ShowNextStep()
	{
		steps[step].SetActive(true);
	}

	void CompleteTutorial()
	{
		GlobalVariables.TutorialIsCompleted = true;
		GlobalVariables.SetBool("tutorial_is_completed", true);
		PlayerPrefs.Save();

		SELNONO_ScenesLoader.Instance.Load_Scene(GlobalVariables.NextSceneAfterTutorial ?? "level1", false);
	}
}
