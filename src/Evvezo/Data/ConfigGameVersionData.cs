/*
 * Holds one version string; each load replaces it with the JSON's value, in append mode or not.
 */
using System;
using UnityEngine;

namespace Evvezo.Data
{
    /// <summary>
    /// The config version (JSON: {"version": "..."}).
    /// </summary>
    [Serializable]
    public class ConfigGameVersionData : ConfigDataTable
    {
        public string version = string.Empty;

        public override string GetName()
        {
            return "ConfigGameVersion";
        }

        public override void Clear()
        {
            version = string.Empty;
        }

        protected override void ParseContent(string content)
        {
            // A separate instance parses the JSON; only its version is taken.
            version = JsonUtility.FromJson<ConfigGameVersionData>(content).version;
        }
    }
}
