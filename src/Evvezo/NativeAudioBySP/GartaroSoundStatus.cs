namespace Evvezo.NativeAudioBySP
{
    public enum GartaroSoundStatus {
        /// <summary>
        /// Sound is loading or invalid code
        /// </summary>
        NOT_READY = 1,

        /// <summary>
        /// Sound is dynamic and loaded success but not play yet
        /// </summary>
        READY = 2,
        /// <summary>
        /// Sound is in playing
        /// </summary>
        PLAYING = 3,

        /// <summary>
        /// Use call GartaroSoundManager.Pause when PLAYING
        /// </summary>
        PAUSE = 4,
        PAUSE_BY_BACKGROUND = 5,
        STOP = 6,
        UNKNOWN = 7
    }
}
