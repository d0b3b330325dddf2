/*
 * Drives the sound and vibration toggles stored in PlayerPrefs, where 0 means on and an unset key
 * defaults to on. OnEnable updates both icons each time the panel is shown. setSound also stops or
 * restarts every AudioSource on myAudioSource, and SetVibrate only flips the flag that
 * ScoreIdentifier reads before it vibrates.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingManager : MonoBehaviour {

    public Image SoundMage;
    public Image vibrateImage;
    public Sprite SoundOn, soundOff, vibrateOn, vibrateOff;
    public GameObject myAudioSource;
    private void Start()
    {
        
    }

    private void OnEnable()
    {
        if (PlayerPrefs.GetInt("sound",0) == 0)
        {
            SoundMage.sprite = SoundOn;
        }else
        {
            SoundMage.sprite = soundOff;
        }
        if (PlayerPrefs.GetInt("vibrate",0) == 0)
        {
            vibrateImage.sprite = vibrateOn;
        }else
        {
            vibrateImage.sprite = vibrateOff;
        }
    }

    public void setSound ()
    {
        // A stored value other than 0 or 1 matches neither case, so the toggle does nothing.
        switch (PlayerPrefs.GetInt("sound",0))
        {
            case 0:
                SoundMage.sprite = soundOff;
                PlayerPrefs.SetInt("sound", 1);
                // Only sources that are playing are stopped; when sound is turned back on, only
                // stopped sources are started.
                foreach (AudioSource audio in myAudioSource.GetComponents<AudioSource>()) {
                    if (audio.isPlaying)
                    {
                        audio.Stop();
                    }
                }
                break;
            case 1:
                SoundMage.sprite = SoundOn;
                PlayerPrefs.SetInt("sound", 0);
                foreach (AudioSource audio in myAudioSource.GetComponents<AudioSource>())
                {
                    if (!audio.isPlaying)
                    {
                        audio.Play();
                    }
                }
                break;

        }
    }

    public void SetVibrate()
    {
        switch (PlayerPrefs.GetInt("vibrate", 0))
        {
            case 0:
                vibrateImage.sprite = vibrateOff;
                PlayerPrefs.SetInt("vibrate", 1);
                break;
            case 1:
                vibrateImage.sprite = vibrateOn;
                PlayerPrefs.SetInt("vibrate", 0);
                break;

        }
    }

}
