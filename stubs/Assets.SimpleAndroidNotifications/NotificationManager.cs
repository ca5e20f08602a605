// Stand-in for the Simple Android Notifications asset: keeps and prints scheduled notifications; Cancel removes them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Message }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        // The device keeps scheduled notifications across relaunches of the game.
        static readonly Dictionary<int, NotificationParams> scheduled = new Dictionary<int, NotificationParams>();

        public static int SendCustom(NotificationParams notificationParams)
        {
            scheduled[notificationParams.Id] = notificationParams;
            Console.WriteLine("[Notifications] " + notificationParams.Id + " scheduled in " + notificationParams.Delay + ": "
                + notificationParams.Title + " - " + notificationParams.Message);
            return notificationParams.Id;
        }

        public static void Cancel(int id)
        {
            Console.WriteLine("[Notifications] " + id + (scheduled.Remove(id) ? " cancelled" : " cancelled (none scheduled)"));
        }
    }
}

namespace Assets.SimpleAndroidNotifications.Example.Demo
{
    // Imported by the scripts; nothing in it is used.
    internal static class DemoNamespace { }
}
