using DG.Tweening;
using UnityEngine;

public class Bonus_Spawn_Controller_K : MonoBehaviour
{
	public GameObject Bonus;

	// Use this for initialization
	void Start()
	{
		// The bonus starts hidden, so its own Start has not run when the players' shields register with it.
		Bonus_K.Instance = Bonus.GetComponent<Bonus_K>();
		ActivateBonus();
	}

	// Update is called once per frame
	void Update()
	{

	}



	void ActivateBonus()
	{
		// The delay is picked again on every round, so a new bonus appears every 30 to 45 seconds
		// for as long as the object lives; the final false makes DOTween's time scale apply to the
		// wait.
		if (!this) return;
		DOVirtual.DelayedCall(Random.Range(30, 45), SpawnBonus, false)
			.OnComplete(ActivateBonus);
	}



	void SpawnBonus()
	{
		if (!this) return;
		Bonus.SetActive(true);

		// A coin flip picks the side: the bonus runs from x = -26 to 26 or back, 52 units in 10
		// seconds at height 4.
		if (Random.value < 0.5f)
		{
			Bonus.transform.position = new Vector2(-26, 4);

			Bonus.transform.DOMoveX(26, 10)
				.OnComplete(

				()=>
				{
					// The object may be destroyed before the 10 second move ends, so it is checked
					// before it is hidden.
					if (Bonus)
					{
						Bonus.SetActive(false);
					}
				}

				);
		}
		else
		{
			Bonus.transform.position = new Vector2(26, 4);

			Bonus.transform.DOMoveX(-26, 10)
				.OnComplete(

				()=>
				{
					if (Bonus)
					{
						Bonus.SetActive(false);
					}
				}


				);
		}
	}
}
