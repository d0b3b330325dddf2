/*
 * Forwards local notification calls to static methods of a Java class. Setup first creates and
 * keeps a receiver GameObject, then hands its name and callback method to Java so an opened
 * notification can reach EvvezoPushAction; the receiver field stops a second setup for this
 * instance.
 */
using UnityEngine;

namespace Evvezo.Push
{
    /// <summary>
    /// NotificationBase over the Android push plugin. InitialLocalNotification creates the
    /// DontDestroyOnLoad receiver object the plugin calls back, and does nothing while it exists.
    /// </summary>
    public class NotificationAndroid : NotificationBase
    {
        private const string PLUGIN_CLASS = "com.evvezo.push.LocalNotificationPlugin";

        private EvvezoPushAction receiver;

        private AndroidJavaClass Plugin
        {
            // Each access makes a new AndroidJavaClass handle for the class.
            get { return new AndroidJavaClass(PLUGIN_CLASS); }
        }

        public void InitialLocalNotification()
        {
            if (receiver != null)
                return;

            GameObject obj = new GameObject(EvvezoPushAction.OBJECT_NAME);
            Object.DontDestroyOnLoad(obj);
            receiver = obj.AddComponent<EvvezoPushAction>();
            // The object exists before this call, so the name handed to Java already refers to a
            // live object.
            Plugin.CallStatic("initialLocalNotification", EvvezoPushAction.OBJECT_NAME, EvvezoPushAction.CALLBACK_METHOD);
        }

        public void RegisterNotification(GartaroNotificationData data)
        {
            // JsonUtility writes each public field of the data, unset ones included.
            Plugin.CallStatic("registerNotification", JsonUtility.ToJson(data));
        }

        public void CancelNotification(int notificationId)
        {
            Plugin.CallStatic("cancelNotification", notificationId);
        }

        public void SetActiveLog(bool isLog)
        {
            Plugin.CallStatic("setActiveLog", isLog);
        }

        public void ClearAllShowingNotification()
        {
            Plugin.CallStatic("clearAllShowingNotification");
        }

        public int GetMinSDKSupport()
        {
            return Plugin.CallStatic<int>("getMinSDKSupport");
        }

        public string CheckFirstTimeAppLaunch()
        {
            return Plugin.CallStatic<string>("checkFirstTimeAppLaunch");
        }
    }
}
