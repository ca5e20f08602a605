/*
 * Draws an on-screen frame-rate counter, plus the last load time when one was recorded, visible
 * only when debug is on. Update keeps a smoothed frame time that OnGUI turns into frames per
 * second every GUI pass.
 */
using UnityEngine;
using Managers;

public class FPSDisplay : MonoBehaviour
{
    private float deltaTime = 0.0f;

    private void Awake()
    {
        // Listening for ShowDebug lets the counter be toggled at runtime after the initial debug
        // flag is applied.
        this.AddListener<bool>(Message.ShowDebug, b =>
        {
            gameObject.SetActive(b);
        });

        gameObject.SetActive(GlobalVariables.IsDebug);
    }

    void Update()
    {
        // Exponential moving average with weight 0.1: from 0.020 s, a 0.030 s frame moves it to
        // 0.021 s. Unscaled time keeps it correct while the game is paused or slowed.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        var w = Screen.width;
        var h = Screen.height;
        var style = new GUIStyle();

        // Placed one twelfth in from the left and at about 91% of screen height, with a height of
        // 2% of the screen.
        var rect = new Rect(w / 12f, h / 1.1f, w, h * 2 / 100);

        style.alignment = TextAnchor.UpperLeft;
        // Integer arithmetic: a 1080 pixel tall screen gives a font size of 36.
        style.fontSize = h * 2 / 60;
        style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        var fps = 1 / deltaTime;

        // The format rounds to a whole number, e.g. 59.6 prints as 60.
        var text = string.Format("FPS: {0:0.}", fps);

        // The load time line appears only after a completed measurement where the end time is
        // later than the start time.
        if (FadeManager.startLoadTime < FadeManager.endLoadTime)
            text += "\nLT: " + (FadeManager.endLoadTime - FadeManager.startLoadTime).ToString("F2");

        GUI.Label(rect, text, style);
    }
}
