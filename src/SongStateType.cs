/// <summary>
/// Song states where NONE is zero, so it is the default value.
/// </summary>
public enum SongStateType
{
    NONE = 0,

    NORMAL = 1,
    HAVE_STARS = 2,
    LOCK_BY_COINS = 3,
    LOCK_BY_LEVEL = 4,
    LOCK_BY_PREMIUM = 5
}
