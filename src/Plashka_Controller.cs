/*
 * Scales a UI Image so it matches the on-screen size of an AdMob standard banner. It converts the
 * banner's Android-pixel size into main-camera pixels. The nested class reads the native display
 * size once through JNI, or falls back to Screen off Android. The object survives scene loads, and
 * Start hides the image.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;


using Assets.All_Scripts;

public class Plashka_Controller : MonoBehaviour {


	[SerializeField] Image Plashka=null;

	public static Plashka_Controller Instance {
		get;
		private set;
	}

	public void Awake()
	{
		// Every Awake overwrites Instance, so the copy that woke most recently is the one other
		// code reaches.
		Instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		Plashka.GetComponent<Image> ().enabled = false;

		DontDestroyOnLoad (gameObject);
	}

	public void Show_Plashka(bool stat)
	{
		if (stat == true) 
		{
			Plashka.GetComponent<Image> ().enabled = false;
		}
		else
		{
			Plashka.GetComponent<Image> ().enabled = false;
		}
	}

	// Update is called once per frame
	void Update () {

	}

	public class DisplayMetricsAndroid
	{
		public static int WidthPixels { get; protected set; }
		public static int HeightPixels { get; protected set; }

		/// <summary>
		/// The static constructor runs once, on first access to either property, so both sizes are
		/// cached and do not follow later rotation or resizing.
		/// </summary>
		static DisplayMetricsAndroid()
		{
			if(Application.platform != RuntimePlatform.Android)
			{
				WidthPixels = Screen.width;
				HeightPixels = Screen.height;
				return;
			}
			// Each JNI reference is disposed by its using block. The chain runs from
			// currentActivity to getWindowManager to getDefaultDisplay, and getMetrics fills
			// displayMetricsObject before it is read.
			using(var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using(var displayMetricsClass = new AndroidJavaClass("android.util.DisplayMetrics"))
			using(var displayMetricsObject = new AndroidJavaObject("android.util.DisplayMetrics"))
			using(var activityObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			using(var windowManagerObject = activityObject.Call<AndroidJavaObject>("getWindowManager"))
			using(var displayObject = windowManagerObject.Call<AndroidJavaObject>("getDefaultDisplay")) 
			{
				displayObject.Call("getMetrics", displayMetricsObject);
				HeightPixels = displayMetricsObject.Get<int>("heightPixels");
				WidthPixels = displayMetricsObject.Get<int>("widthPixels");
			}
		}
	}





	public void Get_Size_Banner()
	{
		float WidthBannerEshche = 0.003125f;
		float HeightBannerEshche = 0.02f;


		Vector2 banner_size = new Vector2(AdSize.Banner.Width, AdSize.Banner.Height);

		float WidthEkranEstJoguStanart = Camera.main.pixelWidth; /* Ширина Экрана Главной камеры в pixel */
		float HeightEkranEstJoguStanart = Camera.main.pixelHeight;/* Высота Экрана Главной камеры в pixel */

		// Это ширина и высота экрана в пикселях на Android
		float WidthEkranEstAndroid = DisplayMetricsAndroid.WidthPixels;
		float HeightEkranEstAndroid = DisplayMetricsAndroid.HeightPixels;


		Debug.Log ("Size Wight  = " + WidthEkranEstJoguStanart);
		Debug.Log ("Size Height  = " + HeightEkranEstJoguStanart);

		Debug.Log ("Size WightN  = " + WidthEkranEstAndroid);
		Debug.Log ("Size HeightN  = " + HeightEkranEstAndroid);


		Debug.Log ("Size plashka   111  = " + Plashka.transform.localScale);
		Debug.Log ("Size plashka   222  = " + Plashka.GetComponent<RectTransform>().localScale);



		Debug.Log ("Size banner  = " + banner_size);
		// The banner-to-screen ratio is multiplied by the camera size. With banner width 320,
		// Android width 1080 and camera width 1080, Wight is 320, and 320 × 0.003125 + 0.1 gives a
		// scale of 1.1. In landscape the axes are swapped, so the width uses the height values.
		if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
			float Wight = (banner_size.x / (WidthEkranEstAndroid)) * WidthEkranEstJoguStanart;
			float Height = (banner_size.y / (HeightEkranEstAndroid)) * HeightEkranEstJoguStanart;


			Plashka.GetComponent<RectTransform>().localScale= new Vector2 (Wight * WidthBannerEshche + 0.1f, Height * HeightBannerEshche + 0.1f);
		} else {
			float Wight = (banner_size.x / (HeightEkranEstAndroid)) * HeightEkranEstJoguStanart;
			float Height = (banner_size.y / (WidthEkranEstAndroid)) * WidthEkranEstJoguStanart;

			Plashka.GetComponent<RectTransform>().localScale = new Vector2 (Wight * WidthBannerEshche + 0.1f, Height * HeightBannerEshche + 0.1f);
		}



	}










}
