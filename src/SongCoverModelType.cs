/// <summary>
/// Three song source kinds numbered from one; the default zero matches no member.
/// </summary>
public enum SongCoverModelType
{
    ConfigSong = 1,
    LocalSong = 2,
    UploadedSong = 3
}
