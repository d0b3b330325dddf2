/*
 * Song list table: each load parses the JSON into a separate instance and appends its records to
 * this one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evvezo.Data
{
    /// <summary>
    /// The songs of the rhythm demo (JSON: {"records": [ConfigSongItem, ...]}).
    /// </summary>
    [Serializable]
    public class ConfigSongData : ConfigDataTable
    {
        public List<ConfigSongItem> records = new List<ConfigSongItem>();

        public override string GetName()
        {
            return "ConfigSong";
        }

        public override void Clear()
        {
            records.Clear();
        }

        protected override void ParseContent(string content)
        {
            // Appending lets append mode merge several song files; outside it, Clear has already
            // emptied records.
            records.AddRange(JsonUtility.FromJson<ConfigSongData>(content).records);
        }
    }
}
