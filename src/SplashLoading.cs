using System.Collections;
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Splash scene's start: loads the config tables, the player data and the remote config,
/// starts ads, purchases and the local push reminders, one step a frame, then loads nextScene.
/// The scene also holds the AdHelper.
/// </summary>
public class SplashLoading : MonoBehaviour
{
    public string nextScene = "Main";

    void Start()
    {
        StartCoroutine(RoutineLoading());
    }

    IEnumerator RoutineLoading()
    {
        SetStatus(SplashLoadingStatus.LoadConfigCache);
        yield return null;

        SplashLoadingStatus[] configSteps = { SplashLoadingStatus.GameVersion, SplashLoadingStatus.GameSetting,
            SplashLoadingStatus.SongData, SplashLoadingStatus.Localization };
        foreach (SplashLoadingStatus step in configSteps)
        {
            SetStatus(step);
            Singleton<ConfigManager>.Instance.LoadConfig(step);
            yield return null;
        }

        SetStatus(SplashLoadingStatus.UserLevel);
        SingletonMono<PlayerDataService>.Instance.Init();
        yield return null;

        Development.Log("Splash - RemoteConfig");
        SingletonMono<FirebaseManager>.Instance.Init();
        yield return null;

        Development.Log("Splash - Ads");
        AdHelper.Instance.Initialize();
        yield return null;

        SetStatus(SplashLoadingStatus.IapData);
        Singleton<IAPService>.Instance.InitIAPService();
        yield return null;

        Development.Log("Splash - LocalPush");
        SingletonMono<GameGlobalServices>.Instance.ProcessingLocalPush();
        yield return null;

        SetStatus(SplashLoadingStatus.End);
        SceneManager.LoadScene(nextScene);
    }

    private void SetStatus(SplashLoadingStatus newStatus)
    {
        Development.Log("Splash - " + newStatus);
    }
}
