using UnityEngine;

/// <summary>
/// Development log: every line goes through Debug.Log.
/// </summary>
public static class Development
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
