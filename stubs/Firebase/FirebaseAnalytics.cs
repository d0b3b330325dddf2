// Stand-in for Firebase Analytics (Firebase.Analytics): every event, user property and user id is
// recorded in FirebaseAnalytics.Recorded and logged.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;

        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
        public Parameter(string name, double value) { Name = name; Value = value; }

        public override string ToString()
        {
            return Name + "=" + System.Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    public static class FirebaseAnalytics
    {
        public static List<string> Recorded = new List<string>();

        /// <summary>
        /// Entries stay in memory and in the log and nothing is sent, unlike Firebase, which
        /// uploads them.
        /// </summary>
        static void Record(string entry)
        {
            Recorded.Add(entry);
            Debug.Log("FirebaseAnalytics " + entry);
        }

        public static void LogEvent(string name)
        {
            Record("event:" + name);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Record("event:" + name);
            if (parameters.Length > 0) Debug.Log("FirebaseAnalytics params: " + string.Join<Parameter>(", ", parameters));
        }

        public static void SetUserProperty(string name, string value)
        {
            Record("property:" + name + "=" + value);
        }

        public static void SetUserId(string id)
        {
            Record("userid:" + id);
        }
    }
}
