/*
 * Relays calls to static events: Awake stores the scene's component in Instance, and each public
 * method raises one event only when it has subscribers. Method_A raises New_Sped and Position_X
 * raises New_Sped1 with a float, while Kill_All_Arrow raises Kill_all_arrow with no argument.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Game_Send_Massage_Controller : MonoBehaviour
{
    //This is the delegate event
    public delegate void MyEvent(float speed);
    public static event MyEvent New_Sped;

    public delegate void MyEvent2();
    public static event MyEvent2 Kill_all_arrow;

    /// <summary>
    /// Uses the same float signature as New_Sped but is raised only by Position_X.
    /// </summary>
    public static event MyEvent New_Sped1;

    public static Game_Send_Massage_Controller Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
    }

    public void Method_A(float speed)
    {
        // Invoking an event with no subscribers would throw a NullReferenceException, so each
        // raise is guarded.
        if (New_Sped != null)
        {
            New_Sped(speed);
        }

    }

    public void Position_X(float posit)
    {
        if (New_Sped1 != null)
        {
            New_Sped1(posit);
        }

    }


    public void Kill_All_Arrow()
    {
        if (Kill_all_arrow != null)
        {
            Kill_all_arrow();
        }

    }
}
