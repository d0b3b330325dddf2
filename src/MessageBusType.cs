using System.Linq;

public enum MessageBusType
{
    NONE,                                   // Null

    XPChanged,                              // int                              // Initial and when value changed
    DiamondChanged,                         // int                              // Initial and when value changed
    UserLevelChanged,                       // int                              // Initial and when value changed
    SongBought,                             // out bool success, out string error issue            // When user buy a song success from UISelectSongsPanel, Store success add song to player profile buySongList from UIStore 
    UserInfoUpdated,                        // UserInfoData                     // When update userInfoData
    LanguageChanged,                        // LanguageType                     // When change language settings
    ComebackFromPushWithExtraData,
    ShowHideTransition,                     // TransitionType, bool, System.Reflection.MethodInfo, System.Reflection.MethodInfo

    ShowHideLoadingIcon,                    // null || long                     // null -> Hide, long -> songId
    ProgressLoading,                        // StepLoading, float               // Processing loading, percentage from 0.0f to 1.0f

    LoadingContentFileFinish,               // bool                             // Loading ContentFile on indexSong finished, true -> success   false -> failed
    IOSSelectMusicSongSuccess,              // long                             // bought / unlock song success on IOS, long = idSong
    IOSSelectMusicSongFailed,               // long                             // bought / unlock song failed on IOS, long = idSong
    RefreshIAPData,
}
