/*
 * Plays everything on the one AudioSource that Initial adds, so Initial must run before any other
 * method. InitMainGamePlayAudio puts the song clip on that source for the play, pause, seek and
 * time methods, and effects are kept by index and played one-shot on the same source; LoadClip
 * sizes each clip by walking the WAV chunks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// AudioLoadType.Unity: plays on the engine's AudioSource. A song file (WAV) is loaded into a clip
/// whose length comes from the file's header; local and cached files are read alike.
/// </summary>
public class AudioUnityProxy : AudioBaseProxy
{
    AudioSource mainSource;
    /// <summary>
    /// Effect clips by caller-chosen index; loading an index again replaces its clip, and a missing
    /// file stores null, which PlaySoundEffect skips.
    /// </summary>
    Dictionary<int, AudioClip> effectClips = new Dictionary<int, AudioClip>();

    public void Initial(GameObject mainObject)
    {
        mainSource = mainObject.AddComponent<AudioSource>();
        mainSource.playOnAwake = false;
    }

    public void PlaySoundEffect(int index)
    {
        AudioClip clip;
        if (effectClips.TryGetValue(index, out clip) && clip != null)
        {
            mainSource.PlayOneShot(clip);
        }
    }

    public void PlayMainGamePlayAudio()
    {
        mainSource.Play();
    }

    public void PlayMainGamePlayAudioSeekTime(float time)
    {
        mainSource.Play();
        mainSource.time = time;
    }

    public void StopMainGamePlayAudio()
    {
        mainSource.Stop();
    }

    public void SeekMainGamePlayAudio(float seekTime)
    {
        mainSource.time = seekTime;
    }

    public void PauseMainGamePlayAudio(bool isPause)
    {
        if (isPause)
        {
            mainSource.Pause();
        }
        else
        {
            mainSource.UnPause();
        }
    }

    /// <summary>
    /// isLocal, dpm and firstBeatms are not used; the path is read from disk either way.
    /// </summary>
    public void InitSoundEffect(string path, int index, bool isLocal, int dpm, int firstBeatms)
    {
        effectClips[index] = LoadClip(path);
    }

    public void InitMainGamePlayAudio(string path, bool isLocal, int dpm, int firstBeatms)
    {
        mainSource.Stop();
        mainSource.clip = LoadClip(path);
    }

    public float GetCurrentMaingameAudioTime()
    {
        return mainSource.time;
    }

    public float GetDurationMaingameAudio()
    {
        if (mainSource.clip == null)
        {
            return 0;
        }
        return mainSource.clip.length;
    }

    public void SetVolumeMaingameAudio(float volume)
    {
        mainSource.volume = volume;
    }

    public void ResetMaingameAudio()
    {
        mainSource.Stop();
        mainSource.clip = null;
    }

    public void ResetDataEffectAudio()
    {
        effectClips.Clear();
    }

    public void SetInBackground(bool isBackground)
    {
        // The engine pauses its own audio in the background.
    }

    public void InitRecordAudio(string pathTemp, string pathDesc)
    {
        Debug.LogWarning("AudioUnityProxy: recording is not supported");
    }

    public void StartRecordAudio()
    {
    }

    public void StopRecordAudio()
    {
    }

    /// <summary>
    /// Makes a clip of the WAV file's length (samples, channels and rate from its header).
    /// Null when the file is missing.
    /// </summary>
    static AudioClip LoadClip(string path)
    {
        if (!File.Exists(path))
        {
            Debug.LogError("Audio file not found: " + path);
            return null;
        }
        byte[] bytes = File.ReadAllBytes(path);
        int channels = 1;
        int frequency = 44100;
        int bitsPerSample = 16;
        int dataSize = 0;
        // A WAV file opens with a 12-byte RIFF header, so chunks start at byte 12; mono, 44100 Hz
        // and 16 bits stand unless an fmt chunk comes before data.
        int pos = 12;
        // Each chunk has a 4-byte id and a 4-byte size before its body; the walk ends when fewer
        // than 8 bytes remain.
        while (pos + 8 <= bytes.Length)
        {
            string chunkId = Encoding.ASCII.GetString(bytes, pos, 4);
            int chunkSize = BitConverter.ToInt32(bytes, pos + 4);
            if (chunkSize < 0)
            {
                break;
            }
            if (chunkId == "fmt ")
            {
                // The fmt body starts at pos + 8: channels at body offset 2, sample rate at 4,
                // bits per sample at 14.
                channels = BitConverter.ToInt16(bytes, pos + 10);
                frequency = BitConverter.ToInt32(bytes, pos + 12);
                bitsPerSample = BitConverter.ToInt16(bytes, pos + 22);
            }
            else if (chunkId == "data")
            {
                dataSize = chunkSize;
                break;
            }
            // Odd-sized chunks carry one pad byte: a 17-byte chunk at 36 puts the next at 36 + 8 +
            // 17 + 1 = 62.
            pos += 8 + chunkSize + (chunkSize & 1);
        }
        // Data bytes over bytes per frame: 176400 bytes of 16-bit stereo give 176400 / 4 = 44100
        // samples, one second at 44100 Hz; no data chunk gives 0.
        int lengthSamples = dataSize / (channels * bitsPerSample / 8);
        return AudioClip.Create(Path.GetFileNameWithoutExtension(path), lengthSamples, channels, frequency, false);
    }
}
