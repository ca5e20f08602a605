/*
 * Keeps the ad-enabled state in PlayerPrefs key "AdmobDisabled", where 0 means ads are on and
 * anything else means off. It mirrors that key in Status_Admob_Purchase. Start loads the key,
 * seeding 0 if it is missing. Set writes both the field and the key.
 */
using DG.Tweening;
using UnityEngine;
using OnePF;


using Assets.All_Scripts;

public class Status_Purchase : MonoBehaviour {

	public bool Status_Admob_Purchase = true;





	public static Status_Purchase Instance {
		get;
		private set;
	}

	private void Awake()
	{
		if (!Instance)
		{
			Instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else
		{
			GameObject.Destroy (gameObject);
		}
	}



	// Use this for initialization
	void Start () 
	{
		Update_Status_Pursc ();
	}

	void Update_Status_Pursc()
	{
		//проверяем есть ли покупка
		if (PlayerPrefs.HasKey ("AdmobDisabled")) {
			if (PlayerPrefs.GetInt ("AdmobDisabled") == 0) {
				Status_Admob_Purchase = true;
			} else {
				Status_Admob_Purchase = false;
			}
		}
		else
		{
			PlayerPrefs.SetInt ("AdmobDisabled", 0);
		}



		if (!PlayerPrefs.HasKey ("query_inventory")) {
			// "query_inventory" is written only after a successful inventory query, so this
			// 8-second delayed query repeats on each launch until one succeeds.
			DOVirtual.DelayedCall (8f, ()=>{
				if (Status_Scene.Inst.Status_localUser_authenticated == true)
					OpenIAB.queryInventory();
			}
			);
		}

	}

	//Метод для логики. Устанавливаем состояние рекламы. """
	public void Set_Status_Admob_Purchase(bool stat)
	{
		if (stat)
		{
			PlayerPrefs.SetInt ("AdmobDisabled", 0);
			Status_Admob_Purchase = true;
		} else {
			PlayerPrefs.SetInt ("AdmobDisabled", 1);
			Status_Admob_Purchase = false;
		}
	}
	public bool Get_Status_Admob_Purchased()
	{
		// Reads PlayerPrefs rather than the field, so a missing key returns true.
		bool buffer_booll = true;
		//проверяем есть ли покупка
		if (PlayerPrefs.HasKey ("AdmobDisabled")) {
			if (PlayerPrefs.GetInt ("AdmobDisabled") == 0) {
				buffer_booll = true;
			} else {
				buffer_booll = false;
			}
		}
		return buffer_booll;
	}



}
