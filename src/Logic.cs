/*
 * Runs one play session of a song level. The scene loads frozen with Time.timeScale at 0.
 * StartClick then starts the music, car generation, lane switching and the timer for the
 * end-of-song tunnel. The finish path FinishLevel, then NextLevel, then ShowResult saves progress
 * to PlayerPrefs (activelvl, activedifficulty, per-level star and unlock keys, best, coin,
 * sessionCoins) and pays out coins. The static score and lost fields outlive the scene reload in
 * Restart, and Start clears score only when lost is set, so a winning run's score carries into the
 * next level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvezo.Utils;
using Facebook.Unity;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class Logic : MonoBehaviour
{
    public Slider progressBar;


    public LevelGenerator levelGenerator;
    public Transform ambulance;
    public bool finished;
    public GameObject finishPanel;
    public GameObject cam;
    public GameObject startPanel;
    public GameObject HoldMove;
    public Text startScore;
    public Text startHighScore;
    public Text scoreTxt;
    MusicalGenerate musicalGenerate;
    public GameObject audioSource;
    public static int score;
    public GameObject[] nightStuff;
    public GameObject[] dayStuff;
    public static bool lost;
    public Animator fakeHoleAnimator;
    public List<SwitchLine> switchLines;
    public SongSelectMenu songSelect;
    public bool started;
    public GameObject[] kamikazeCars;
    public Transform hole;
    Vector3 iniHoleSize;
    public UiManager ui;

    public GameObject rewardCoins;
    public GameObject resultPanel;
    public Text coinTxt;
    public Text claimAmountTxt;
    public Button claimBtn;
    public Button claim2xBtn;


    public AudioSource mainAudioSource;
    /// <summary>
    /// Start zeroes it on every scene load, and NextLevel stores it only when it beats the saved
    /// star count for the current level and difficulty.
    /// </summary>
    public static int star;
    public Text resetTxt;
    public GameObject comboTxt;

    public float delay_before_first_interstitial = 30f;

    /// <summary>
    /// Static, so it survives scene reloads. It goes up once per Start, and lastRewardedVideoTime
    /// holds the realtimeSinceStartup of the last finished reward video.
    /// </summary>
    public static int gamesBeforeInterstitial = 0;
    public static float lastRewardedVideoTime = 0;

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;
        iniHoleSize = hole.localScale;
        // The scene starts frozen. StartClick raises timeScale to 1, 1.2 or 1.5 by difficulty, so
        // nothing driven by scaled time or Invoke moves until then.
        Time.timeScale = 0;
        finished = false;
        if (lost)
        {
            score = 0;
        }
        startHighScore.text = PlayerPrefs.GetInt("best").ToString();
        scoreTxt.text = score.ToString();
        musicalGenerate = GetComponent<MusicalGenerate>();
        coinTxt.text = PlayerPrefs.GetInt("coin").ToString();
        star = 0;

        AnalyticService.instance.LogEvent("fullads_show", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
        // An interstitial is requested on every scene load, each Restart included. The finish
        // event is logged only from the success callback.
        AdHelper.Instance.ShowInterstitial(() =>
        {
            Debug.Log("Interstitial watched successfully");
            AnalyticService.instance.LogEvent("fullads_finish", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
        });

        gamesBeforeInterstitial++;
    }



    // Update is called once per frame
    void Update()
    {
        // StartClick assigns mainAudioSource and sets started together. From then on the bar
        // tracks playback time against a maxValue of the clip length.
        if (started)
        {
            progressBar.value = mainAudioSource.time;
        }
    }

    public void Restart()
    {
        // Reloading the active scene rebuilds everything except static fields such as score, lost
        // and gamesBeforeInterstitial.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void FinishLevel()
    {
        // The tunnel reaching the car, ManageEndGame.SetNothing and LevelGenerator's 90% mark each
        // finish the level; only the first call counts.
        if (IsInvoking("NextLevel")) return;
        lost = false;
        // Results and progress saving run in NextLevel two seconds later.
        Invoke("NextLevel", 2);
        if (score > PlayerPrefs.GetInt("best"))
        {
            PlayerPrefs.SetInt("best", score);
        }

        // The analytics level code is the level index plus 1000 on hard or 2000 on hell, so level
        // 5 on hard reports 1005. StartClick and ShowResult build it the same way.
        int analyticLevel = PlayerPrefs.GetInt("activelvl");
        if (PlayerPrefs.GetString("activedifficulty") == "hard")
        {
            analyticLevel = 1000 + PlayerPrefs.GetInt("activelvl");
        }
        else if (PlayerPrefs.GetString("activedifficulty") == "hell")
        {
            analyticLevel = 2000 + PlayerPrefs.GetInt("activelvl");
        }
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "name", songSelect.songs[songSelect.order[PlayerPrefs.GetInt("activelvl")]].name },
            { "level", analyticLevel },
            { "unlock", "Progression" }
        };
        AnalyticService.instance.LogEvent("song_end", parameters, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
    }

    public void NextLevel()
    {
        // The result reports the level just played, before the saved level moves on.
        ShowResult();
        // Each level follows a ladder. Clearing normal unlocks hard for that level and unlocks and
        // moves to the next normal level. Clearing hard switches to hell on the same level, and
        // clearing hell returns to normal on the next level. For example, finishing hard on level
        // 3 saves hardstar3 and leaves activelvl at 3 with difficulty hell.
        if (PlayerPrefs.GetString("activedifficulty", "normal") == "normal")
        {
            PlayerPrefs.SetInt("hardlvlunlocked" + PlayerPrefs.GetInt("activelvl"), 1);
            if (star > PlayerPrefs.GetInt("normalstar" + PlayerPrefs.GetInt("activelvl")))
            {
                PlayerPrefs.SetInt("normalstar" + PlayerPrefs.GetInt("activelvl"), star);
            }
            // On the last song activelvl is not advanced, so it stays a valid index into
            // songSelect.songs.
            if (PlayerPrefs.GetInt("activelvl") != songSelect.songs.Count - 1)
            {
                PlayerPrefs.SetInt("normallvlunlocked" + (PlayerPrefs.GetInt("activelvl") + 1), 1);
                PlayerPrefs.SetInt("activelvl", PlayerPrefs.GetInt("activelvl") + 1);
            }
        }
        else if (PlayerPrefs.GetString("activedifficulty") == "hard")
        {
            PlayerPrefs.SetInt("helllvlunlocked" + PlayerPrefs.GetInt("activelvl"), 1);
            if (star > PlayerPrefs.GetInt("hardstar" + PlayerPrefs.GetInt("activelvl")))
            {
                PlayerPrefs.SetInt("hardstar" + PlayerPrefs.GetInt("activelvl"), star);
            }
            PlayerPrefs.SetString("activedifficulty", "hell");

        }
        else if (PlayerPrefs.GetString("activedifficulty") == "hell")
        {
            if (star > PlayerPrefs.GetInt("hellstar" + PlayerPrefs.GetInt("activelvl")))
            {
                PlayerPrefs.SetInt("hellstar" + PlayerPrefs.GetInt("activelvl"), star);
            }
            PlayerPrefs.SetString("activedifficulty", "normal");
            if (PlayerPrefs.GetInt("activelvl") != songSelect.songs.Count - 1)
            {
                PlayerPrefs.SetInt("activelvl", PlayerPrefs.GetInt("activelvl") + 1);

            }
        }

        // The game is paused behind the result panel, and gameState "result" records that for
        // UiManager.
        ui.Pause();
        ui.pausePanel.SetActive(false);
        ui.gameState = "result";
        comboTxt.SetActive(false);
    }

    public void ShowResult()
    {
        if (!lost)
        {
            resetTxt.text = "Next Level";

        }
        resultPanel.SetActive(true);
        startHighScore.transform.parent.gameObject.SetActive(true);
        coinTxt.transform.parent.gameObject.SetActive(true);

        startHighScore.text = PlayerPrefs.GetInt("best").ToString();
        claimAmountTxt.text = "+" + PlayerPrefs.GetInt("sessionCoins").ToString();
        // With no coins earned there is nothing to double, so the 2x button is hidden; otherwise
        // the coin reward object is shown.
        if (PlayerPrefs.GetInt("sessionCoins") == 0)
        {
            claim2xBtn.gameObject.SetActive(false);
        }
        else
        {
            rewardCoins.SetActive(true);
        }
        // Session coins are banked here once. Claim2xCoins adds the same amount again for the
        // doubled payout.
        PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + PlayerPrefs.GetInt("sessionCoins"));
        coinTxt.text = PlayerPrefs.GetInt("coin").ToString();

        int analyticLevel = PlayerPrefs.GetInt("activelvl");
        if (PlayerPrefs.GetString("activedifficulty") == "hard")
        {
            analyticLevel = 1000 + PlayerPrefs.GetInt("activelvl");
        }
        else if (PlayerPrefs.GetString("activedifficulty") == "hell")
        {
            analyticLevel = 2000 + PlayerPrefs.GetInt("activelvl");
        }
        // This is the share of the clip played: 90 s into a 120 s clip gives normalizedValue 0.75,
        // logged as 75.
        int progressValue = Mathf.RoundToInt(progressBar.normalizedValue * 100);
        int timeValue = Mathf.RoundToInt(mainAudioSource.time);
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "name", songSelect.songs[songSelect.order[PlayerPrefs.GetInt("activelvl")]].name },
            { "level", analyticLevel },
            { "unlock", "Progression" },
            { "progress", progressValue },
            { "score", score },
            { "playtime", timeValue },
            { "currency", PlayerPrefs.GetInt("sessionCoins") }
        };
        AnalyticService.instance.LogEvent("song_result", parameters, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

        // add coin analytic
        Dictionary<string, object> param = new Dictionary<string, object>()
        {
            { "source", "Gameplay" },
            { "value", PlayerPrefs.GetInt("sessionCoins") }
        };
        AnalyticService.instance.LogEvent("currency_income", param, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
    }

    public void Claim2xCoins()
    {
        // Both claim buttons are locked first so a second tap cannot start another ad. If the
        // video fails they stay locked.
        claimBtn.interactable = false;
        claim2xBtn.interactable = false;

        Dictionary<string, object> param = new Dictionary<string, object>() {
            { "reward", "double" }
        };
        AnalyticService.instance.LogEvent("videoads_show", param, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
        // On a finished video sessionCoins is added a second time, so 40 session coins end as 80
        // for the run. Restart then reloads the scene.
        AdHelper.Instance.ShowRewardVideo(RewardType.Ruby, () =>
        {
            Debug.Log("watched!");
            PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + PlayerPrefs.GetInt("sessionCoins"));
            lastRewardedVideoTime = Time.realtimeSinceStartup;
            AnalyticService.instance.LogEvent("videoads_finish", param, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

            // add coin analytic
            Dictionary<string, object> param1 = new Dictionary<string, object>()
            {
                { "source", "double" },
                { "value", PlayerPrefs.GetInt("sessionCoins") }
            };
            AnalyticService.instance.LogEvent("currency_income", param1, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

            Restart();
        }, () =>
        {
            Debug.Log("failed!");
        });

    }


    public void StartClick()
    {

        // Lane switches begin 7 s in and repeat every switch_line_frequency seconds. The first
        // motorbike spawn waits a random time within the song's motor range.
        InvokeRepeating("SwitchLane", 7, songSelect.switch_line_frequency);
        musicalGenerate.Invoke("MSpawn", UnityEngine.Random.Range(songSelect.motor_min_time, songSelect.motor_max_time));
        mainAudioSource = audioSource.GetComponent<AudioSource>();
        PlayerPrefs.SetInt("sessionCoins", 0);
        ui.gameState = "play";
        if (PlayerPrefs.GetString("activedifficulty", "normal") == "normal")
        {
            Time.timeScale = 1;
        }
        else if (PlayerPrefs.GetString("activedifficulty") == "hard")
        {
            Time.timeScale = 1.2f;
        }
        else if (PlayerPrefs.GetString("activedifficulty") == "hell")
        {
            Time.timeScale = 1.5f;
        }

        startPanel.SetActive(false);
        HoldMove.SetActive(false);
        startHighScore.transform.parent.gameObject.SetActive(false);
        progressBar.gameObject.SetActive(true);
        scoreTxt.transform.parent.gameObject.SetActive(true);
        musicalGenerate.StartGenerate();
        cam.GetComponentInChildren<Animator>().SetTrigger("1");
        // With sound setting 0, which is also the default when unset, every AudioSource on the
        // music object restarts together and is muted. The next line unmutes the one GetComponent
        // returns, and MusicalGenerate.NextTrack unmutes further layers later.
        if (PlayerPrefs.GetInt("sound", 0) == 0)
        {
            foreach (AudioSource source in audioSource.GetComponents<AudioSource>())
            {
                source.Stop();
                source.Play();
                source.mute = true;
            }
        }
        audioSource.GetComponent<AudioSource>().mute = false;
        // The tunnel sequence is triggered 3 s before the clip ends, and ManageEndGame waits
        // another 0.7 s before spawning it.
        GetComponent<ManageEndGame>().Invoke("SpawnTunnel", audioSource.GetComponent<AudioSource>().clip.length - 3);
        progressBar.maxValue = audioSource.GetComponent<AudioSource>().clip.length;

        started = true;
        startHighScore.transform.parent.gameObject.SetActive(false);
        coinTxt.transform.parent.gameObject.SetActive(false);

        int analyticLevel = PlayerPrefs.GetInt("activelvl");
        if (PlayerPrefs.GetString("activedifficulty") == "hard")
        {
            analyticLevel = 1000 + PlayerPrefs.GetInt("activelvl");
        }
        else if (PlayerPrefs.GetString("activedifficulty") == "hell")
        {
            analyticLevel = 2000 + PlayerPrefs.GetInt("activelvl");
        }
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "name", songSelect.songs[songSelect.order[PlayerPrefs.GetInt("activelvl")]].name },
            { "level", analyticLevel },
            { "unlock", "Progression" }
        };
        AnalyticService.instance.LogEvent("song_start", parameters, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
    }



    public void SwitchLane()
    {
        // The list is refilled from the active SwitchLines on each call. Integer Random.Range
        // excludes its upper bound, so any found line can be picked, and an empty result skips the
        // switch.
        switchLines.Clear();
        switchLines = FindObjectsOfType<SwitchLine>().ToList();
        if (switchLines.Count != 0)
            switchLines[UnityEngine.Random.Range(0, switchLines.Count)].Decide();
    }
}
