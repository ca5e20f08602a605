/*
 * Backs an info window: shows the application version and offers handlers that open external
 * links.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoWindowController : MonoBehaviour
{
    [SerializeField] private Text VersionTF;

    private void Start()
    {
        // Application.version is the version string set in the player settings.
        VersionTF.text = "Version: " + Application.version;
    }

    public void OpenFacebook()
    {
        Application.OpenURL("https://www.facebook.com/ExampleStudio");
    }

    public void OpenTweeter()
    {
    }

    public void OpenVkontakte()
    {
        Application.OpenURL("https://vk.com/examplestudio");
    }
}
