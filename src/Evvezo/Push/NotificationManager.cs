using Evvezo.Utils;

namespace Evvezo.Push
{
    /// <summary>
    /// Local notifications through the Android implementation, which is initialized (its receiver
    /// object created) before each call if it is not yet.
    /// </summary>
    public class NotificationManager : Singleton<NotificationManager>
    {
        private NotificationBase notification = new NotificationAndroid();

        public void ClearAllShowingNotification()
        {
            notification.InitialLocalNotification();
            notification.ClearAllShowingNotification();
        }

        public void RegisterNotification(GartaroNotificationData data)
        {
            notification.InitialLocalNotification();
            notification.RegisterNotification(data);
        }
    }
}
