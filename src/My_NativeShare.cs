/*
 * Builds a share message from the best score and the system language, reports the share click for
 * analytics, and starts a coroutine that captures the screen and opens the Android share chooser.
 * On a device, the coroutine waits for the end of the frame and writes a PNG to the temporary
 * cache. It then hides the watermark, wraps the file in a FileProvider content URI and sends an
 * ACTION_SEND intent carrying the image and the text. In the editor, both coroutines end without
 * doing anything. ShareText sends only text, with no screenshot or watermark.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class My_NativeShare : MonoBehaviour
{
    /// <summary>
    /// Overwritten on each share call and passed to the coroutine as an argument.
    /// </summary>
    string message;

    public GameObject watermark;

    public void ShareScreenshotWithText()
    {

        // Enabled before capture so it appears in the screenshot; turned off once the file is written.
        if (watermark != null)
        {
            watermark.SetActive(true);
        }

        string linkToMarket = "https://store.example/app";
        // A best score of zero or less selects the message variant without a record.
        int best = Player_statistics.best_score;

        // Russian, Ukrainian and Belarusian systems get the Russian-language text; all other
        // languages get English.
        if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian ||
            Application.systemLanguage == SystemLanguage.Belarusian)
        {

            if (best > 0)
            {
                message = "The Archers 2 – отличная игра!\nМой рекорд " + best + "! \n" + linkToMarket + " \n#TheArchers2";
            }
            else
            {
                message = "The Archers 2 – отличная игра!\nЕе можно найти в Google Play \n" + linkToMarket + " \n#TheArchers2";
            }
        }
        else
        {
            if (best > 0)
            {
                message = "My record in game #TheArchers2 is " + best + " \nTry to beat it! \n"+ linkToMarket;
            }
            else
            {
                message = "The Archers 2 - a great game.\nYou can find it in Google Play \n"+ linkToMarket;
            }
        }

        Debug.Log("<-------------- Share message = " + message + " ----------------------->");

        // The analytics flag is true only when the active scene is named level1.
        if (SceneManager.GetActiveScene().name == "level1")
        {
           My_GoogleAnalytics.Instance.Click_Button_Share(true);
        }
        else
        {
            My_GoogleAnalytics.Instance.Click_Button_Share(false);
        }

        // The authority must match a FileProvider declared for the app, or getUriForFile fails.
        StartCoroutine(ShareScreenShot("com.selnono.TheArchers2.FILE_PROVIDER", message));
    }

    public IEnumerator ShareScreenShot(string AUTHORITY, string shareText)
    {

        // In the editor, the watermark switched on by the caller is never switched off, because
        // that happens only inside this branch.
        if (!Application.isEditor)
        {
            // ReadPixels reads the current frame. Waiting for the end of the frame makes sure
            // everything is rendered, including the watermark.
            yield return new WaitForEndOfFrame();

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            //Create Screenshot
            Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            // Copies the whole screen into the texture at its origin; RGB24 drops the alpha
            // channel.
            ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            ss.Apply();

            // A fixed file name, so each share overwrites the previous screenshot.
            string filePath = Path.Combine(Application.temporaryCachePath, "ScreenShare.png");
            File.WriteAllBytes(filePath, ss.EncodeToPNG());
            // The texture is released once the PNG bytes are on disk; only the file is used after
            // this.
            Destroy(ss);
            if (watermark != null)
            {
                watermark.SetActive(false);
            }

            //Create intent for action send
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            // Intent setters return the Intent, hence Call<AndroidJavaObject> rather than a void
            // Call.
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            // The support-library FileProvider class must be present in the Android build for this
            // lookup to work.
            AndroidJavaClass fileProviderClass = new AndroidJavaClass("android.support.v4.content.FileProvider");

            Debug.Log("File Path:" + filePath);
            //Create file object of the screenshot captured
            AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", filePath);

            //Setup Unity FileProvider since android N does not allow exposing file:// URI's
            AndroidJavaObject uriObject = fileProviderClass.CallStatic<AndroidJavaObject>("getUriForFile", currentActivity, AUTHORITY, fileObject);

            // EXTRA_STREAM carries the content URI, not a file path.
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            //Set image type to file to be shared
            intentObject.Call<AndroidJavaObject>("setType", "image/png");
            //Add Text to share
            Debug.Log(shareText);
            // The image and the text go on the same intent, so the chooser receives both together.
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);

            //start new intent for choosing share options
            currentActivity.Call("startActivity", intentObject);
        }
    }

    /// <summary>
    /// Like ShareScreenShot, it does nothing in the editor.
    /// </summary>
    public IEnumerator ShareText(string shareText)
    {

        if (!Application.isEditor)
        {
            yield return new WaitForEndOfFrame();

            //Create intent for action send
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            //Set plain text type to be shared
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");

            //Add Text to share
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);

            // The activity is looked up only after the intent is built; it is needed only to
            // launch the chooser.
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            //start new intent for choosing share options
            currentActivity.Call("startActivity", intentObject);
        }
    }
}
