/// <summary>
/// Shared enums for alerts, dialog lifecycle, purchase items, languages, config loading results,
/// lanes, cover filters, difficulty, analytics targets and effect status; values are explicit so
/// they stay stable when stored or cast from integers.
/// </summary>
public enum AlertType
{
    Normal = 0,
    Error = 1
}

public enum DialogState
{
    None = 0,
    Showing = 1,
    Shown = 2,
    Hiding = 3,
    Hidden = 4,
}

public enum IAP_ITEM
{
    REMOVE_ADS = 0,
    THREE_MONTHS = 1,
    ONE_YEAR = 2,
    ONE_MONTH = 3,
    ONE_WEEK = 4
}

public enum GameLanguage
{
    /// <summary>
    /// english starts at 1, so the following members count up from it: vietnamese is 2 and
    /// portuguese is 14.
    /// </summary>
    english = 1,
    vietnamese,
    russian,
    japanese,
    spanish,
    german,
    french,
    italian,
    korean,
    chineseSimplified,
    chineseTraditional,
    indonesian,
    turkish,
    portuguese
}

public enum LoadingConfigStatus
{
    Success = 0,
    Failed = 1
}

public enum CarLine
{
    Right = 0,
    Left = 1,
    Mid = 2
}

public enum CoverFilterType
{
    ALL = 0, FAVORITE = 1, RECOMMENDED = 2, POPULAR = 3, TRENDING_NOW = 4
}

public enum DifficultType
{
    EASY = 1, MEDIUM = 2, HARD = 3
}

public enum ANALYTIC_MODULE
{
    ALL = 0, UNITY = 1, FIREBASE = 2, APPSFLYER = 3,FACEBOOK = 4,
    UNITY_FIREBASE = 5, UNITY_APPFLYER = 6, UNITY_FACEBOOK = 7,
    UNITY_FIREBASE_APPSFLYER = 8, UNITY_APPFLYER_FACEBOOK = 9, UNITY_FACEBOOK_FIREBASE = 10,
    ALL_EXCLUDE_APPSFLYER = 11
}

public enum BallRhythmEffectStatus
{
    /// <summary>
    /// Finish takes the next value, 2.
    /// </summary>
    None = 0, Active = 1, Finish
}
