using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvezo.Utils;
using Firebase.RemoteConfig;
using UnityEngine;

/// <summary>
/// Remote config: sets the defaults from Resources/Configs/RemoteConfigDefaults (one "key=value" a
/// line), fetches, and raises OnRemoteFetchComplete once the fetch is done.
/// </summary>
public class FirebaseManager : SingletonMono<FirebaseManager>
{
    public const string DEFAULTS_PATH = "Configs/RemoteConfigDefaults";

    public static event Action OnRemoteFetchComplete;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        FirebaseRemoteConfig.SetDefaults(LoadDefaults());
        StartCoroutine(RoutineFetch());
    }

    public bool GetBoolValueRemoteConfig(string key)
    {
        return FirebaseRemoteConfig.GetValue(key).BooleanValue;
    }

    private Dictionary<string, object> LoadDefaults()
    {
        Dictionary<string, object> defaults = new Dictionary<string, object>();
        foreach (string line in Resources.Load<TextAsset>(DEFAULTS_PATH).text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split > 0)
            {
                defaults[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
        }
        return defaults;
    }

    /// <summary>
    /// Waits on the loop for the fetch, so the event is raised on the main thread.
    /// </summary>
    private IEnumerator RoutineFetch()
    {
        Task fetch = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
        while (!fetch.IsCompleted)
        {
            yield return null;
        }
        FirebaseRemoteConfig.ActivateFetched();
        Development.Log("Firebase - remote config fetch complete");
        if (OnRemoteFetchComplete != null)
        {
            OnRemoteFetchComplete();
        }
    }
}
