/*
 * Keeps one analytics object alive across scene loads and turns each named game event into a log
 * line. Every public method builds a text and passes it to Send, which only prints it with an
 * "Analytics: " prefix.
 */
using UnityEngine;

/// <summary>
/// Analytics events; one instance lives across scenes. Each event is printed.
/// </summary>
public class My_GoogleAnalytics : MonoBehaviour
{
    public static My_GoogleAnalytics Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        // Unity's bool test on the object treats a destroyed instance as absent, so a later copy
        // can take over; otherwise the copy is destroyed and Instance keeps the first one.
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Send(string action)
    {
        Debug.Log("Analytics: " + action);
    }

    public void Aming_Tip()
    {
        Send("Aming_Tip");
    }

    public void Button_Stop_Session()
    {
        Send("Button_Stop_Session");
    }

    public void Buy_ADS()
    {
        Send("Buy_ADS");
    }

    public void Click_Button_NO_ADS()
    {
        Send("Click_Button_NO_ADS");
    }

    public void Click_Button_Share(bool fromLevel1)
    {
        // True logs "Analytics: Click_Button_Share level1" and false logs "Analytics:
        // Click_Button_Share menu".
        Send("Click_Button_Share " + (fromLevel1 ? "level1" : "menu"));
    }

    public void Close_Multiplaer_Connection()
    {
        Send("Close_Multiplaer_Connection");
    }

    public void Return_CoinsOnCloud()
    {
        Send("Return_CoinsOnCloud");
    }

    public void Send_Score(int score)
    {
        Send("Send_Score " + score);
    }

    public void We_Showed_Button_Reward(bool shown)
    {
        Send("We_Showed_Button_Reward " + shown);
    }
}
