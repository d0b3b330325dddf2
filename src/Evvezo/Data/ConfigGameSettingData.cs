/*
 * Game setting table read from JSON: ParseContent lets JsonUtility build a separate instance and
 * copies its values into this one, so the object ConfigManager holds is never replaced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evvezo.Data
{
    /// <summary>
    /// Game settings (JSON object): the store's product ids, the subscription periods in days and
    /// the IronSource app key.
    /// </summary>
    [Serializable]
    public class ConfigGameSettingData : ConfigDataTable
    {
        public List<string> CONSUMABLE_IAP = new List<string>();
        public List<string> SUBCRIPTION_IAP = new List<string>();
        public int TIME_MONTH;
        public int TIME_THREE_MONTH;
        public int TIME_YEAR;
        public string IRONSRC_ANDROID_KEY = string.Empty;

        public override string GetName()
        {
            return "ConfigGameSetting";
        }

        public override void Clear()
        {
            CONSUMABLE_IAP.Clear();
            SUBCRIPTION_IAP.Clear();
            TIME_MONTH = 0;
            TIME_THREE_MONTH = 0;
            TIME_YEAR = 0;
            IRONSRC_ANDROID_KEY = string.Empty;
        }

        protected override void ParseContent(string content)
        {
            ConfigGameSettingData data = JsonUtility.FromJson<ConfigGameSettingData>(content);
            // Lists are appended, so loads between BeginLoadAppend and EndLoadAppend collect ids
            // from all of them, while the numbers and key below keep only the last load's values.
            CONSUMABLE_IAP.AddRange(data.CONSUMABLE_IAP);
            SUBCRIPTION_IAP.AddRange(data.SUBCRIPTION_IAP);
            TIME_MONTH = data.TIME_MONTH;
            TIME_THREE_MONTH = data.TIME_THREE_MONTH;
            TIME_YEAR = data.TIME_YEAR;
            IRONSRC_ANDROID_KEY = data.IRONSRC_ANDROID_KEY;
        }
    }
}
