using UnityEngine;

/// <summary>
/// A named config table that can be filled from a string, a TextAsset or an asset path, and
/// cleared.
/// </summary>
public interface IConfigDataTable
{
    string GetName();
    void BeginLoadAppend();
    void EndLoadAppend();
    void LoadFromString(string content);
    void LoadFromAsset(TextAsset asset);
    void LoadFromAssetPath(string assetPath);
    void Clear();
}
