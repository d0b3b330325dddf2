using System;
using UnityEngine;

/// <summary>
/// Lives on the GameObject named OBJECT_NAME; the push plugin sends OnOpenFromPush to it with the
/// notification's JSON when the app is opened from a notification.
/// </summary>
public class EvvezoPushAction : MonoBehaviour
{
    public const string OBJECT_NAME = "EvvezoPushAction";
    public const string CALLBACK_METHOD = "OnOpenFromPush";

    public static event Action<string> OpenFromPushCallBack;

    public void OnOpenFromPush(string json)
    {
        OpenFromPushCallBack?.Invoke(json);
    }
}
