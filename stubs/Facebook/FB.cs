// Stand-in for the Facebook SDK (Facebook.Unity): Init completes on the next frame; app events are
// recorded in FB.Recorded and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static List<string> Recorded = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInit = null)
        {
            World.Post(() =>
            {
                IsInitialized = true;
                Debug.Log("FB initialized");
                if (onInit != null) onInit();
            });
        }

        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Recorded.Add(logEvent);
            Debug.Log("FB.LogAppEvent " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : ""));
        }
    }
}
