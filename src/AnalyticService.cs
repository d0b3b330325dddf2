/*
 * Fans each event out to analytics backends: LogEvent turns the module enum into a string of
 * backend names, tests that string for each name as a substring, and passes the event to each
 * match, with Firebase and AppsFlyer getting the parameters converted to their own shapes.
 */
using System;
using System.Collections.Generic;
using Evvezo.Utils;
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// Sends each event to the analytics backends its ANALYTIC_MODULE names: Unity, Firebase, AppsFlyer
/// and Facebook.
/// </summary>
public class AnalyticService : SingletonMono<AnalyticService>
{
    void Awake()
    {
        // Kept across scene loads, so events logged from any later scene reach this same object.
        DontDestroyOnLoad(gameObject);
    }

    public void LogEvent(string eventName, Dictionary<string, object> parameters, ANALYTIC_MODULE module)
    {
        // A combination's name lists its backends (UNITY_APPFLYER spells AppsFlyer short); the two
        // ALL modules are spelled out here.
        string backends = module.ToString().Replace("APPFLYER", "APPSFLYER");
        if (module == ANALYTIC_MODULE.ALL)
            backends = "UNITY_FIREBASE_APPSFLYER_FACEBOOK";
        else if (module == ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER)
            backends = "UNITY_FIREBASE_FACEBOOK";

        Development.Log("Analytic - " + eventName + " to " + backends);

        // Substring checks, so UNITY_APPSFLYER reaches Unity and AppsFlyer only; Unity gets an
        // empty dictionary in place of null.
        if (backends.Contains("UNITY"))
            UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters ?? new Dictionary<string, object>());
        if (backends.Contains("FIREBASE"))
            LogFirebaseEvent(eventName, parameters);
        if (backends.Contains("APPSFLYER"))
            LogAppsFlyerEvent(eventName, parameters);
        if (backends.Contains("FACEBOOK"))
            Facebook.Unity.FB.LogAppEvent(eventName, null, parameters);
    }

    private void LogFirebaseEvent(string eventName, Dictionary<string, object> parameters)
    {
        // Without parameters the event goes to Firebase by name alone.
        if (parameters == null)
        {
            FirebaseAnalytics.LogEvent(eventName);
            return;
        }
        List<Parameter> firebaseParameters = new List<Parameter>();
        foreach (KeyValuePair<string, object> pair in parameters)
        {
            // Firebase parameters are typed: 3 becomes a 64-bit integer, 1.5f a double, and
            // anything else, such as a short, a bool or a string, its text, so true is sent as
            // "True".
            if (pair.Value is int || pair.Value is long)
                firebaseParameters.Add(new Parameter(pair.Key, Convert.ToInt64(pair.Value)));
            else if (pair.Value is float || pair.Value is double)
                firebaseParameters.Add(new Parameter(pair.Key, Convert.ToDouble(pair.Value)));
            else
                firebaseParameters.Add(new Parameter(pair.Key, Convert.ToString(pair.Value)));
        }
        FirebaseAnalytics.LogEvent(eventName, firebaseParameters.ToArray());
    }

    private void LogAppsFlyerEvent(string eventName, Dictionary<string, object> parameters)
    {
        // AppsFlyer takes text values only, so each value goes through Convert.ToString; null
        // parameters send an empty map.
        Dictionary<string, string> values = new Dictionary<string, string>();
        if (parameters != null)
        {
            foreach (KeyValuePair<string, object> pair in parameters)
                values[pair.Key] = Convert.ToString(pair.Value);
        }
        AppsFlyer.sendEvent(eventName, values);
    }
}
