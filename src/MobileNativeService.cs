/*
 * Thin wrapper over a native Android helper class reached through AndroidJavaClass. It checks and
 * requests runtime permissions, asks for cache and external paths, the SDK level and file details,
 * opens the app settings page, and reads the device's preferred audio output buffer size. Each
 * call creates a new AndroidJavaClass and stores it in the shared javaClass field, so no call
 * depends on one made earlier. All of these calls need the Android Java runtime.
 */
using System;
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The values match the integers returned by the native permission check, so casting a result of 1,
/// -1 or -2 yields the named member.
/// </summary>
public enum AndroidPermissionStatus
{
    GRANTED = 1,
    DENY = -1,
    DENY_FOREVER = -2
}

public class MobileNativeService : Singleton<MobileNativeService>
{
    private AndroidJavaClass javaClass;
    public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
    public const string READ_EXTERNAL_STORAGE = "android.permission.READ_EXTERNAL_STORAGE";
    public const string RECORD_AUDIO = "android.permission.RECORD_AUDIO";

    public const string ACCESS_FINE_LOCATION = "android.permission.ACCESS_FINE_LOCATION";

    public const string MICROPHONE = "android.permission-group.MICROPHONE";

    public AndroidPermissionStatus CheckAndroidPermistion(string permission)
    {
        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        var status = javaClass.CallStatic<int>("CheckPermissionFromUnity", permission);
        // An integer other than 1, -1 or -2 still casts without error and produces an unnamed enum
        // value.
        return (AndroidPermissionStatus)status;
    }

    public void RequestAndroidPermision(string[] permissions)
    {
        string joinString = String.Empty;
        // Joins the names with semicolons and no trailing separator, so {RECORD_AUDIO, MICROPHONE}
        // becomes "android.permission.RECORD_AUDIO;android.permission-group.MICROPHONE"; an empty
        // array sends an empty string.
        for (int i = 0; i < permissions.Length; i++)
        {
            joinString = joinString + permissions[i];
            if (i < permissions.Length - 1)
            {
                joinString = joinString + ";";
            }
        }
        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        javaClass.CallStatic("RequestPermissionFromUnity", joinString);
    }
    
    public string GetTempolaryCachePath()
    {
        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        string path = javaClass.CallStatic<string>("GetTempolaryCachePathFromUnity");
        return path;
    }

    public string GetFullExternalPath(string folder)
    {
        Debug.LogError("GetFullExternalPath:" + folder);
        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        string path = javaClass.CallStatic<string>("GetFullExternalPathFromUnity", folder);
        return path;
    }

    public int GetAndroidSDKVersion()
    {
        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        var apiLevel = javaClass.CallStatic<int>("GetCurrentSDKVersion");
        return apiLevel;
    }

    public string GetFileInfoFromUnity(string filePath, bool isLocal, string songName)
    {
        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        var data = javaClass.CallStatic<string>("GetFileInfoFromUnity", filePath, isLocal, songName);
        return data;

    }

    public void GotoSetting()
    {
        Debug.Log("Call Native GotoSetting");
        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        javaClass.CallStatic("OpenAppInfoFromUnity");
    }

    public int GetBufferSize()
    {
        // 512 is kept below API 17 and when the property is null; when the property is present but
        // is not a number, TryParse overwrites frame with 0.
        var frame = 512;
        var apiLevel = GetAndroidSDKVersion();
        if (apiLevel >= 17)
        {
            var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            // The OUTPUT_FRAMES_PER_BUFFER property of AudioManager exists from API 17, hence the
            // version check; its value comes back as a string.
            var audioManager = currentActivity.Call<AndroidJavaObject>("getSystemService", "audio");
            var property = audioManager.Call<string>("getProperty", "android.media.property.OUTPUT_FRAMES_PER_BUFFER");

            if (property != null)
            {
                int.TryParse(property, out frame);
            }
        }

        return frame;
    }


}
