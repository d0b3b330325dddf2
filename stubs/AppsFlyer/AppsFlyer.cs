// Stand-in for the AppsFlyer attribution SDK: in-app events are recorded in AppsFlyer.Recorded and
// logged.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static List<string> Recorded = new List<string>();

    public static void sendEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Recorded.Add(eventName);
        Debug.Log("AppsFlyer.sendEvent " + eventName + (eventValues != null ? " (" + eventValues.Count + " values)" : ""));
    }
}
