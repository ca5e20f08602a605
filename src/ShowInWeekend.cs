/*
 * Shows the object only on Saturday and Sunday by local device time, checked once at start.
 */
using System;
using UnityEngine;

public class ShowInWeekend : MonoBehaviour
{
    private void Start()
    {
        // DateTime.Now uses the device's local time zone; a weekend that starts while the scene is
        // open is not noticed.
        var day = DateTime.Now.DayOfWeek;

        if (day == DayOfWeek.Saturday || day == DayOfWeek.Sunday)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
