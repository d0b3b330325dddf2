/// <summary>
/// Game wide constants.
/// </summary>
public static class GameConsts
{
    /// <summary>
    /// Seconds the heard audio lags behind the reported play time; the gameplay takes it off the
    /// audio time.
    /// </summary>
    public const float TIME_DELAY_REALTIME_AUDIO_SYNC = 0.1f;
}
