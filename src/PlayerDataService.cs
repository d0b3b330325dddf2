using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// The player's data, kept as JSON in PlayerPrefs. Callers change the data in place; it is saved by
/// SetInfoBuyIap and Save, and when the app pauses or quits or the service goes away.
/// </summary>
public class PlayerDataService : SingletonMono<PlayerDataService>
{
    private const string PLAYER_DATA_KEY = "player_data";

    private PlayerDataModel playerData;
    private bool isInit = false;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Loads the saved data, or starts new data on a first run.
    /// </summary>
    public void Init()
    {
        string json = PlayerPrefs.GetString(PLAYER_DATA_KEY, string.Empty);
        playerData = string.IsNullOrEmpty(json) ? new PlayerDataModel() : JsonUtility.FromJson<PlayerDataModel>(json);
        isInit = true;
    }

    public bool IsInit()
    {
        return isInit;
    }

    /// <summary>
    /// Loads the data first if Init has not run.
    /// </summary>
    public PlayerDataModel GetPlayerData()
    {
        if (!isInit)
        {
            Init();
        }
        return playerData;
    }

    /// <summary>
    /// Records a subscription bought now for the given number of days.
    /// </summary>
    public void SetInfoBuyIap(string productId, int days)
    {
        PlayerIapModel iapData = GetPlayerData().iapData;
        iapData.IdIap = productId;
        iapData.TimeBegin = System.DateTime.Now;
        iapData.TimeDayActive = days;
        Save();
    }

    public void Save()
    {
        if (!isInit)
        {
            return;
        }
        PlayerPrefs.SetString(PLAYER_DATA_KEY, JsonUtility.ToJson(playerData));
        PlayerPrefs.Save();
    }

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            Save();
        }
    }

    void OnApplicationQuit()
    {
        Save();
    }

    void OnDestroy()
    {
        Save();
    }
}
