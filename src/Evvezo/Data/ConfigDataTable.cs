using UnityEngine;

namespace Evvezo.Data
{
    /// <summary>
    /// Shared loading of the config tables. A load replaces what the table holds, except between
    /// BeginLoadAppend and EndLoadAppend, where each load adds to it.
    /// </summary>
    public abstract class ConfigDataTable : IConfigDataTable
    {
        private bool isAppending = false;

        public abstract string GetName();

        public void BeginLoadAppend()
        {
            isAppending = true;
        }

        public void EndLoadAppend()
        {
            isAppending = false;
        }

        public void LoadFromString(string content)
        {
            if (!isAppending)
            {
                Clear();
            }
            ParseContent(content);
        }

        public void LoadFromAsset(TextAsset asset)
        {
            LoadFromString(asset.text);
        }

        /// <summary>
        /// The path is under Resources/ and has no extension.
        /// </summary>
        public void LoadFromAssetPath(string assetPath)
        {
            LoadFromAsset(Resources.Load<TextAsset>(assetPath));
        }

        public abstract void Clear();

        protected abstract void ParseContent(string content);
    }
}
