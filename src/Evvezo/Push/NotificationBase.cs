/*
 * Contract for notification backends: initialize, register data, cancel by integer id, toggle
 * logging, clear shown notifications, return a minimum SDK number, and return a first-launch check
 * string.
 */
namespace Evvezo.Push
{
    public interface NotificationBase
    {
        void InitialLocalNotification();
        void RegisterNotification(GartaroNotificationData data);
        void CancelNotification(int notificationId);
        void SetActiveLog(bool isLog);
        void ClearAllShowingNotification();
        int GetMinSDKSupport();
        string CheckFirstTimeAppLaunch();
    }
}
