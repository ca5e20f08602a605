/*
 * Builds a localized share message with the player's best score, then captures the camera into a
 * PNG in persistent storage and hands it to Android's share sheet through an ACTION_SEND intent.
 * OnShareTextWithImage has to run first: it shows the watermark, sets message and starts
 * ShareScreenshot, which hides the watermark again after starting the activity. The
 * screenshot-saved event subscription is added on enable and removed on disable.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using UnityEngine.Rendering;

public class Share : MonoBehaviour {
	
	private string message;
	public GameObject watermark;
	public Camera camera;
	
	public void OnEnable()
	{
		ScreenshotHandler.ScreenshotFinishedSaving += ScreenshotSaved;
	}

	void OnDisable()
	{
		ScreenshotHandler.ScreenshotFinishedSaving -= ScreenshotSaved;
	}	
	
	private void ScreenshotSaved()
	{	
		return;
	}
	
	
	IEnumerator ShareScreenshot()
	{
		// Waiting for the end of the frame lets the watermark enabled in OnShareTextWithImage
		// render before the capture.
		yield return new WaitForEndOfFrame();
		
		// The camera renders into a full-screen target, and ReadPixels copies it into screenShot
		// while the target is active; the target and active texture are reset before rt is
		// destroyed.
		RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
		camera.targetTexture = rt;
		Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		camera.Render();
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		camera.targetTexture = null;
		RenderTexture.active = null; 
		Destroy(rt);
		byte[] bytes = screenShot.EncodeToPNG();
		Destroy(screenShot);
		
		// The file name is fixed, so each share overwrites the previous file.
		string path = Application.persistentDataPath + "/Screenshot.png";
		File.WriteAllBytes(path, bytes);

		
		
		yield return new WaitForEndOfFrame();
		
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");;
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		intentObject.Call<AndroidJavaObject>("setType", "image/*");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "The Archers 2");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "The Archers 2");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
    	AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", path);
   		// A file Uri is built from the saved path and attached only if the file exists; otherwise
   		// the intent carries text alone.
   		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
   		
		if (File.Exists(path) == true)
		{	
			Debug.Log("File.Exists");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		}
		else
		{	
			Debug.Log("File null");
		}

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
		
		watermark.SetActive(false);
	}
		
	
	public void OnShareTextWithImage(string scene)
	{
		Debug.Log("Media Share");
		watermark.SetActive(true);
		
		string google_play_url = "https://play.example/app";
		int my_best_score = Player_statistics.best_score;
		
		// Russian, Belarusian and Ukrainian systems get the Russian text, and a best score of 0 or
		// less replaces the record line with a plain invitation.
		if(Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Belarusian || Application.systemLanguage == SystemLanguage.Ukrainian)
		{	
			if(my_best_score > 0)
				message = "The Archers 2 – отличная игра!\nМой рекорд " + my_best_score + "! \n" + google_play_url + " \n#TheArchers2";
			else
				message = "The Archers 2 – отличная игра!\nЕе можно найти в Google Play \n" + google_play_url + " \n#TheArchers2";
		}
		else
		{	
			
			if(my_best_score > 0)
			{
				message = "My record in game #TheArchers2 is " + my_best_score + " \nTry to beat it! \n" + google_play_url;
			}
			else
			{
				message = "The Archers 2 - a great game.\nYou can find it in Google Play \n" + google_play_url;
			}
		}
		
		Debug.Log("message = " + message);
		
		// Analytics records whether sharing came from the scene named level1.
		if(scene == "level1")
			My_GoogleAnalytics.Instance.Click_Button_Share(true);
		else
			My_GoogleAnalytics.Instance.Click_Button_Share(false);
		
	    StartCoroutine(ShareScreenshot());
		
	}

}
