// The services that live across scenes: the cloud save of purchased coins and the reminder notification.
public static partial class Scenes
{
    static partial void ServicesCloudSaveAndReminder()
    {
        Build.Add<Unity_SavedGame>("Unity_SavedGame");
        Build.Add<SELNONO_Notification>("SELNONO_Notification");
    }
}
