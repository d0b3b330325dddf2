public enum SplashLoadingStatus
{
    None,                               // Initial    init              
    LoadConfigCache,                    // Footprint  lw
    GameVersion,                        // Footprint  vc
    GameSetting,                        // Footprint  cf
    SongData,                           // Footprint  rs
    UserLevel,                          // Footprint  ul
    Localization,                       // Footprint  lm
    IapData = 8,                        // Footprint  iap
    End = 10                            // Footprint  end
}
