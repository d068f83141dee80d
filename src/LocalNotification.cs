/*
 * Schedules and cancels Android local notifications through NotificationManager.
 */
using Assets.SimpleAndroidNotifications;

public static class LocalNotification
{
    /// <summary>
    /// Never changed, so every notification is sent with id 1.
    /// </summary>
    private static int _id = 1;

    public static void Init()
    {

    }
    /// <summary>
    /// Builds one notification with sound, vibration, light and icons, and sends it to fire after
    /// the given number of seconds.
    /// </summary>
    public static void PushLocal(string title, string message, long seconds)
    {
        var previewParams = new NotificationParams();
        previewParams.Id = _id;
        previewParams.Delay = System.TimeSpan.FromSeconds(seconds);

        previewParams.Title = title;
        previewParams.Message = message;
        previewParams.Ticker = message;

        previewParams.Sound = true;
        previewParams.Vibrate = true;
        previewParams.Light = true;

        previewParams.SmallIcon = NotificationIcon.Heart;
        previewParams.SmallIconColor = Parse.parseColor("ff40c2");
        previewParams.LargeIcon = "mln_notification";

        NotificationManager.SendCustom(previewParams);
    }
    /// <summary>
    /// Cancels through NotificationManager.CancelAll rather than by id.
    /// </summary>
    public static void Cancel()
    {
        NotificationManager.CancelAll();
    }
}
