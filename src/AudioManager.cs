using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// Plays the song of the rhythm demo through the AudioBaseProxy of loadType.
/// Lives in the scene, so its audio stops when the scene unloads.
/// </summary>
public class AudioManager : SingletonMono<AudioManager>
{
    public AudioLoadType loadType = AudioLoadType.Unity;

    AudioBaseProxy proxy;

    AudioBaseProxy Proxy
    {
        get
        {
            if (proxy == null)
            {
                switch (loadType)
                {
                    case AudioLoadType.Unity:
                    default:
                        proxy = new AudioUnityProxy();
                        break;
                }
                proxy.Initial(gameObject);
            }
            return proxy;
        }
    }

    /// <summary>
    /// Loads the song's audio file (path from ConfigSongItem.GetSongCachePath).
    /// </summary>
    public void InitialMusicLocalSong(string path, bool isLocal)
    {
        Debug.Log("AudioManager: load song " + path);
        Proxy.InitMainGamePlayAudio(path, isLocal, 0, 0);
    }

    public void PlayMainGameAudio()
    {
        Proxy.PlayMainGamePlayAudio();
    }

    public void OnPauseGame(bool isPause)
    {
        Proxy.PauseMainGamePlayAudio(isPause);
    }

    public float GetDurationClip()
    {
        return Proxy.GetDurationMaingameAudio();
    }

    public float GetCurrentMainGameAudioTime()
    {
        return Proxy.GetCurrentMaingameAudioTime();
    }

    /// <summary>
    /// Stops the song.
    /// </summary>
    public void PlayBackgroundAudio()
    {
        Proxy.StopMainGamePlayAudio();
    }
}
