using UnityEngine;

/// <summary>
/// Contract each audio backend implements. Playback, seek and reported times are in seconds, while
/// the Init methods take the first beat in milliseconds through firstBeatms. Volume runs from 0 to
/// 1. isLocal picks a local file when true and a server one when false. Initial is called once the
/// singleton has started and sounds have loaded, with mainObject supplying MonoBehaviour support.
/// InitRecordAudio takes a temporary path and a destination wav path.
/// </summary>
public interface AudioBaseProxy
{
    /// <summary>
    /// On Singleton Init and Load Sound Success
    /// </summary>
    /// <param name="mainObject">main object to for attach for proxy as MonoBehaviour support</param>
    void Initial(GameObject mainObject);
    /// <summary>
    /// Play Sound Effect
    /// </summary>
    /// <param name="index"> Index sound file, default (midi1, note = 0), ( midi2,note = 1),
    /// (mixsong.ogg, cutscene = 2)</param>
    void PlaySoundEffect(int index);
    /// <summary>
    /// Play main sound
    /// </summary>
    void PlayMainGamePlayAudio();
    /// <summary>
    /// Play main sound with seek time
    /// </summary>
    /// <param name="time">Specific time second</param>
    void PlayMainGamePlayAudioSeekTime(float time);
    /// <summary>
    /// Stop main sound playing
    /// </summary>
    void StopMainGamePlayAudio();
    /// <summary>
    /// Seek time for main sound playing
    /// </summary>
    /// <param name="seekTime">Time to be seek</param>
    void SeekMainGamePlayAudio(float seekTime);
    /// <summary>
    /// Pause and unpasuse main sound
    /// </summary>
    /// <param name="isPause">bool to pause main sound</param>
    void PauseMainGamePlayAudio(bool isPause);
    /// <summary>
    /// Init Sound Effect
    /// </summary>
    /// <param name="path">path of midi song to generate to note</param>
    /// <param name="index">index sound = 0 for generated note from midi, index sound = 1 for cutscene </param>
    /// <param name="isLocal">true is local , false is on server</param>
    /// <param name="dpm">Dpm for generate note</param>
    /// <param name="firstBeatms">Time first after song played</param>

    void InitSoundEffect(string path, int index, bool isLocal, int dpm, int firstBeatms);

    /// <summary>
    /// Init main game play audio
    /// </summary>
    /// <param name="path">path of midi song to generate to note</param>
    /// <param name="isLocal">true is local , false is on server</param>
    /// <param name="dpm">Dpm for generate note</param>
    /// <param name="firstBeatms">Time first after song played</param>
    void InitMainGamePlayAudio(string path, bool isLocal, int dpm, int firstBeatms);
    /// <summary>
    /// Get current time in game playing
    /// </summary>
    /// <returns>time playing</returns>
    float GetCurrentMaingameAudioTime();
    /// <summary>
    /// Get Duration time in game playing
    /// </summary>
    /// <returns>time playing</returns>
    float GetDurationMaingameAudio();
    /// <summary>
    /// Set volume for main sound
    /// </summary>
    /// <param name="volume">value from 0 to 1</param>
    void SetVolumeMaingameAudio(float volume);
    /// <summary>
    /// Reset main sound
    /// </summary>
    void ResetMaingameAudio();
    /// <summary>
    /// Reset Sound Effect
    /// </summary>
    void ResetDataEffectAudio();
    /// <summary>
    /// Set back ground status
    /// </summary>
    /// <param name="isBackground">true is background</param>
    void SetInBackground(bool isBackground);
    /// <summary>
    /// recording
    /// </summary>
    /// <param name="pathTemp">path temp</param>
    /// <param name="pathDesc"> path wav</param>
    void InitRecordAudio(string pathTemp, string pathDesc);

    /// <summary>
    /// Start Recording
    /// </summary>
    void StartRecordAudio();

    /// <summary>
    /// Stop recording
    /// </summary>
    void StopRecordAudio();
}
