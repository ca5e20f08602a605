/*
 * Decides at scene start, from the active scene's name, whether to show or hide the small banner
 * or request an interstitial, and only does so while Status_Purchase reports ads as enabled. In
 * the "level1" scene it also starts a 180-second timer. Update raises a Status_Scene flag when the
 * timer runs out, and the next "level1" Start reads that flag, then clears it. Instance is set by
 * the first Awake only.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;


using Assets.All_Scripts;

public class Banners_Controller : MonoBehaviour {

	public static Banners_Controller Instance;
	 

	private float timer_time=0;
	private bool status_timer=false;
	private bool boo_we_show_tutorial_scene = true;


	 void Awake()
	{
		if (!Instance)
		{
			Instance = this;
		}
	}	

	void Start()
	{
		if (SceneManager.GetActiveScene ().name == "Main" || SceneManager.GetActiveScene().name == "MainGame_2") 
		{
				if (Status_Purchase.Instance.Get_Status_Admob_Purchased ()) {
					if (Status_Scene.Inst.status_visible_small_banner == true) {
						Start_Admob.Instance.Show_Small_Banner ();
					}
				}
		}

		if (SceneManager.GetActiveScene ().name == "[3]MainScene" || SceneManager.GetActiveScene ().name == "level1" || SceneManager.GetActiveScene ().name == "level0" || SceneManager.GetActiveScene ().name == "Two_Player_On_A_One_Screen" || SceneManager.GetActiveScene ().name == "Tutorial") 
		{
			if (Status_Purchase.Instance.Get_Status_Admob_Purchased ()) {
				Start_Admob.Instance.Hide_Small_Baner ();
			}
		}

		if (SceneManager.GetActiveScene ().name == "level1") 
		{
			if (Status_Purchase.Instance.Get_Status_Admob_Purchased ())
			{
				// A true tutorial flag is used up here instead of showing an ad. For example, a
				// flag that is true is set to false with no interstitial, and the next load then
				// calls ShowInter_time.
				if (GlobalVariables.StatusShowTutorialScene == true) {
					GlobalVariables.StatusShowTutorialScene = false;
				}
				else {
					Start_Admob.Instance.ShowInter_time();
				}
			}

			timer_time = Time.time;
			status_timer = true;

			// This flag can only have been set by Update after 180 s in an earlier "level1" run.
			// When it is set, the load counter is reset and a second tutorial check runs.
			if (Status_Scene.Inst.status_timer_shows_after_dead == true)
			{
				Status_Scene.Inst.status_timer_shows_after_dead = false;
				Debug.Log ("Запрос из баннера контролерра - 3 минуты ");
				Status_Scene.Inst.count_load_level1_scene = 0f;

				if (GlobalVariables.StatusShowTutorialScene == true) {
					GlobalVariables.StatusShowTutorialScene = false;
				}
				else {
					Start_Admob.Instance.ShowInter_time();
				}
			}
			// The flag is cleared on every "level1" start, so a flag raised in one run never
			// carries past the next start.
			Status_Scene.Inst.status_timer_shows_after_dead = false;
		}

		if (SceneManager.GetActiveScene ().name == "Two_Player_On_A_One_Screen" && Status_Purchase.Instance.Get_Status_Admob_Purchased ()) 
		{
			if (GlobalVariables.StatusShowTutorialScene == true) {
				GlobalVariables.StatusShowTutorialScene = false;
			}
			else {
				Start_Admob.Instance.ShowInter_time();
			}
		}
	}


	void Update()
	{
		// The timer is re-armed rather than stopped. If it started at Time.time 10, it fires after
		// 190 and then again after about 370, while status_timer stays true.
		if (status_timer && timer_time + 180f < Time.time)
		{
			timer_time = Time.time;
			if (Status_Purchase.Instance.Get_Status_Admob_Purchased ())
			{
				Status_Scene.Inst.status_timer_shows_after_dead = true;
			}
		}
	}


}
