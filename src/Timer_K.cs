/*
 * Counts time down each frame and shows it as mm:ss. When time runs out it calls
 * Winner_Controller_K.Winner exactly once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer_K : MonoBehaviour
{
    public Text timerText;

    public float time;
    public bool time_over = false;

    int minutes;
    int seconds;
    string niceTime;

    // Update is called once per frame
    void Update()
    {
        // After time_over is set, Update does nothing more, which stops Winner from being called
        // again.
        if (time_over)
        {
            return;
        }

        if (time > 0)
        {
            time -= Time.deltaTime;
            ShowTime();
        }
        else
        {
            time_over = true;
            timerText.text = "00:00";
            Winner_Controller_K.Instance.Winner();
        }


    }

    void ShowTime()
    {
        if (time < 0)
        {
            return;
        }

        // E.g. time 125.7 gives minutes 2 and seconds 5, displayed as "02:05".
        minutes = Mathf.FloorToInt(time / 60);
        seconds = Mathf.FloorToInt(time - minutes * 60);

        niceTime = string.Format("{0:00}:{1:00}", minutes, seconds);

        timerText.text = string.Empty + niceTime;

    }
}
