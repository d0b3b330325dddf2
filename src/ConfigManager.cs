using Evvezo.Data;
using Evvezo.Utils;

/// <summary>
/// Holds the config tables. Each stays null until the Splash start loads it from
/// Resources/Configs/ under the table's name.
/// </summary>
public class ConfigManager : Singleton<ConfigManager>
{
    public const string CONFIG_PATH = "Configs/";

    public ConfigGameVersionData ConfigGameVersion;
    public ConfigGameSettingData ConfigGameSetting;
    public ConfigSongData ConfigSong;
    public ConfigLocalizationData ConfigLocalization;

    /// <summary>
    /// Loads the table of a Splash step; other steps load nothing.
    /// </summary>
    public void LoadConfig(SplashLoadingStatus step)
    {
        switch (step)
        {
            case SplashLoadingStatus.GameVersion:
                ConfigGameVersion = LoadTable<ConfigGameVersionData>();
                break;
            case SplashLoadingStatus.GameSetting:
                ConfigGameSetting = LoadTable<ConfigGameSettingData>();
                break;
            case SplashLoadingStatus.SongData:
                ConfigSong = LoadTable<ConfigSongData>();
                break;
            case SplashLoadingStatus.Localization:
                ConfigLocalization = LoadTable<ConfigLocalizationData>();
                break;
        }
    }

    private T LoadTable<T>() where T : IConfigDataTable, new()
    {
        T table = new T();
        table.LoadFromAssetPath(CONFIG_PATH + table.GetName());
        return table;
    }
}
