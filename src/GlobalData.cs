using UnityEngine;

/// <summary>
/// Marks the object that holds the global services (AdHelper, InterstitialManager) and keeps it
/// across scene loads.
/// </summary>
public class GlobalData : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
