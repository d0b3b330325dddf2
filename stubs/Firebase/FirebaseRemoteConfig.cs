// Stand-in for Firebase Remote Config (Firebase.RemoteConfig): the defaults the game sets are the
// values; the server cannot be reached, so a fetch completes and changes nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        readonly string value;

        internal ConfigValue(string value) { this.value = value; }

        public string StringValue { get { return value ?? ""; } }

        public bool BooleanValue
        {
            get
            {
                string s = StringValue.ToLowerInvariant();
                return s == "true" || s == "1" || s == "yes" || s == "on" || s == "y" || s == "t";
            }
        }
    }

    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, string> defaults = new Dictionary<string, string>();

        public static ConfigValue GetValue(string key)
        {
            string v;
            return new ConfigValue(defaults.TryGetValue(key, out v) ? v : "");
        }

        public static ConfigValue GetValue(string key, string ns)
        {
            // The namespace is ignored, where Firebase looks the key up in that namespace.
            return GetValue(key);
        }

        public static void SetDefaults(IDictionary<string, object> values)
        {
            foreach (var pair in values)
                defaults[pair.Key] = pair.Value is bool ? ((bool)pair.Value ? "true" : "false")
                    : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
        }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            UnityEngine.Debug.Log("FirebaseRemoteConfig: fetch (no server, defaults stay)");
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            return false;
        }
    }
}
