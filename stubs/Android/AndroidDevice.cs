// Stand-in for the Android device and the Java code the game reaches through AndroidJavaClass:
// the file/permission helper com.evvezo.utils.CustomFileDataInfo, UnityPlayer's activity and its
// audio service, and the push plugin com.evvezo.push.LocalNotificationPlugin. Permissions are a
// store (a request grants), folders are real under a temporary Root, notifications are kept by id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        public static HashSet<string> GrantedPermissions;
        public static int SdkLevel;
        public static string OutputFramesPerBuffer;
        public static string Root;
        public static Dictionary<int, string> Notifications;
        public static string ReceiverObjectName, CallbackMethodName;
        // Every Java call made, as "class.method".
        public static List<string> Calls;

        static AndroidDevice()
        {
            Reset();
        }

        public static void Reset()
        {
            GrantedPermissions = new HashSet<string>();
            // Fixed at API level 30 unless a caller changes it, whereas a real device reports its
            // own level.
            SdkLevel = 30;
            // A fixed string, where Android reports the device's native value for
            // OUTPUT_FRAMES_PER_BUFFER.
            OutputFramesPerBuffer = "256";
            if (Root != null && Directory.Exists(Root)) Directory.Delete(Root, true);
            Root = Path.Combine(Path.GetTempPath(), "android-device-" + Guid.NewGuid().ToString("N"));
            Notifications = new Dictionary<int, string>();
            ReceiverObjectName = CallbackMethodName = null;
            Calls = new List<string>();
        }

        // The host's "push ID": the app is opened from notification ID, and the plugin sends its json
        // to the receiver that initialLocalNotification named.
        public static void OpenNotification(int id)
        {
            string json;
            GameObject receiver = ReceiverObjectName != null ? GameObject.Find(ReceiverObjectName) : null;
            if (!Notifications.TryGetValue(id, out json) || receiver == null)
            {
                Debug.LogWarning("AndroidDevice: no notification " + id + " or no receiver");
                return;
            }
            receiver.SendMessage(CallbackMethodName, json);
        }

        internal static object Invoke(string className, string method, object[] args)
        {
            Calls.Add(className + "." + method);
            switch (className + "." + method)
            {
                case "com.evvezo.utils.CustomFileDataInfo.CheckPermissionFromUnity":
                    return GrantedPermissions.Contains((string)args[0]) ? 1 : -1;
                case "com.evvezo.utils.CustomFileDataInfo.RequestPermissionFromUnity":
                    foreach (var p in ((string)args[0]).Split(';')) if (p != "") GrantedPermissions.Add(p);
                    return null;
                case "com.evvezo.utils.CustomFileDataInfo.GetTempolaryCachePathFromUnity":
                    return Directory.CreateDirectory(Path.Combine(Root, "cache")).FullName;
                case "com.evvezo.utils.CustomFileDataInfo.GetFullExternalPathFromUnity":
                    return Directory.CreateDirectory(Path.Combine(Root, "external", (string)args[0])).FullName;
                case "com.evvezo.utils.CustomFileDataInfo.GetCurrentSDKVersion":
                    return SdkLevel;
                case "com.evvezo.utils.CustomFileDataInfo.GetFileInfoFromUnity":
                    return FileInfo((string)args[0], (bool)args[1], (string)args[2]);
                case "com.evvezo.utils.CustomFileDataInfo.OpenAppInfoFromUnity":
                    Debug.Log("AndroidDevice: app settings opened");
                    return null;
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    // Gives a new activity object on each read, where Unity's currentActivity
                    // field gives the one running activity.
                    return new AndroidJavaObject("android.app.Activity");
                case "android.app.Activity.getSystemService":
                    // Only the audio service is known and any other name gives null, where Android
                    // returns that service's manager.
                    return (string)args[0] == "audio" ? new AndroidJavaObject("android.media.AudioManager") : null;
                case "android.media.AudioManager.getProperty":
                    return (string)args[0] == "android.media.property.OUTPUT_FRAMES_PER_BUFFER" ? OutputFramesPerBuffer : null;
                case "com.evvezo.push.LocalNotificationPlugin.initialLocalNotification":
                    ReceiverObjectName = (string)args[0];
                    CallbackMethodName = (string)args[1];
                    return null;
                case "com.evvezo.push.LocalNotificationPlugin.registerNotification":
                    using (var doc = JsonDocument.Parse((string)args[0]))
                        Notifications[doc.RootElement.GetProperty("id").GetInt32()] = (string)args[0];
                    return null;
                case "com.evvezo.push.LocalNotificationPlugin.cancelNotification":
                    Notifications.Remove(System.Convert.ToInt32(args[0]));
                    return null;
                case "com.evvezo.push.LocalNotificationPlugin.setActiveLog":
                case "com.evvezo.push.LocalNotificationPlugin.clearAllShowingNotification":
                    return null;
                case "com.evvezo.push.LocalNotificationPlugin.getMinSDKSupport":
                    return 19;
                case "com.evvezo.push.LocalNotificationPlugin.checkFirstTimeAppLaunch":
                    return "";
            }
            throw new Exception("AndroidDevice: no Java method " + className + "." + method);
        }

        // File info as the helper reports it: name, song name, size and last change, as JSON.
        static string FileInfo(string filePath, bool isLocal, string songName)
        {
            var file = new FileInfo(filePath);
            if (!file.Exists) return "";
            return JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "path", file.FullName }, { "name", file.Name }, { "songName", songName }, { "isLocal", isLocal },
                { "size", file.Length },
                { "lastModified", file.LastWriteTimeUtc.ToString("o", CultureInfo.InvariantCulture) },
            });
        }
    }
}
