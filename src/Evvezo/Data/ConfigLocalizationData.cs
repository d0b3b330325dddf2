using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evvezo.Data
{
    /// <summary>
    /// The texts by id in each language. The data is tab separated: a header "id", then language
    /// names as GameLanguage writes them; one text id a line. A text missing in the current
    /// language comes in english.
    /// </summary>
    public class ConfigLocalizationData : ConfigDataTable
    {
        public GameLanguage currentLanguage = GameLanguage.english;

        private Dictionary<string, Dictionary<int, string>> texts = new Dictionary<string, Dictionary<int, string>>();

        public override string GetName()
        {
            return "ConfigLocalization";
        }

        public override void Clear()
        {
            texts.Clear();
        }

        /// <summary>
        /// Empty for an id the table does not hold.
        /// </summary>
        public string GetTextByID(int id)
        {
            string text = GetText(currentLanguage.ToString(), id);
            if (string.IsNullOrEmpty(text))
            {
                text = GetText(GameLanguage.english.ToString(), id);
            }
            return text ?? string.Empty;
        }

        private string GetText(string language, int id)
        {
            string text = null;
            if (texts.ContainsKey(language))
            {
                texts[language].TryGetValue(id, out text);
            }
            return text;
        }

        protected override void ParseContent(string content)
        {
            string[] lines = content.Replace("\r", string.Empty).Split('\n');
            string[] languages = lines[0].Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split('\t');
                int id;
                if (!int.TryParse(cells[0], out id))
                {
                    continue;
                }
                for (int column = 1; column < cells.Length && column < languages.Length; column++)
                {
                    if (!texts.ContainsKey(languages[column]))
                    {
                        texts[languages[column]] = new Dictionary<int, string>();
                    }
                    texts[languages[column]][id] = cells[column];
                }
            }
        }
    }
}
