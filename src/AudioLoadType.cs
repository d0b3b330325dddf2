/// <summary>
/// Named audio loading backends with fixed integer values starting at zero.
/// </summary>
public enum AudioLoadType
{
    Unity = 0,
    SuperPowered = 1,
    OpenSL = 2,
    AudioTrack = 3,
    SoundPool = 4
}
