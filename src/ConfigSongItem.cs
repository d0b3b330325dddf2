using System;
using UnityEngine;

/// <summary>
/// One song of the song config. A local song's files ship in Resources/Songs/songName/, a remote
/// song's files are cached in persistentDataPath/Songs/songName/; each folder holds audio.wav,
/// midi1.mid and midi2.mid.
/// </summary>
[Serializable]
public class ConfigSongItem
{
    public const string SONG_FOLDER = "Songs";
    public const string AUDIO_FILE = "audio.wav";

    public string songName;
    public string singer;
    public bool isLocalSong;

    /// <summary>
    /// Full file path of the song's audio; its charts lie beside it.
    /// </summary>
    public string GetSongCachePath()
    {
        string root = isLocalSong ? Application.dataPath + "/Resources" : Application.persistentDataPath;
        return root + "/" + SONG_FOLDER + "/" + songName + "/" + AUDIO_FILE;
    }
}
