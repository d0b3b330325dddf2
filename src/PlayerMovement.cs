/*
 * Steers the car sideways toward the hole every frame, tilts it by yRotation depending on whether
 * it sits in the hole, and ends the run when it hits an obstacle or a motor. A crash goes GameOver
 * then AfterGameOver: time stops, movers and music pause, the score and best are saved and a
 * song_fail analytics event is sent. A revive runs ShowAd then Continue once the rewarded video
 * finishes, which restores play and makes the car blink while collisions are ignored for a short
 * window. State is shared through Time.timeScale, PlayerPrefs keys and the static Logic.lost.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using Evvezo.Utils;
using System.Collections.Generic;

public class PlayerMovement : MonoBehaviour {

	public Text coinTxt;
	Vector3 direction;
	public bool isGameOver;
	public GameObject gameOverPannel;
	public float playerSpeed = 5f;

	public float PlayerStraightSpeed;
	Vector3 currentAngles;
	Transform ambulance;
	public bool Right;
	public bool Center;
	public bool Left;
	int RandomNumber;
	public bool RightToLeft;
	public bool LeftToRight;
	public float interval;
	Animator animator;

	public Text scoreTxt;

	public Transform holeTrans;
	public Transform plTrans;
	float yRotation;

	public GameObject DiePar;
	bool onced;
	bool once2;

	public GameObject originalScore;
	public GameObject HighScore;
	public GameObject OverScore;
	public Text highScoreInt;
	public Text scoreInt;

	public GameObject musicSource;
	GameObject dieOBS;
	GameObject dieOBS2;
    public Logic logic;
    public bool IsonHole;
    public AddSquare mySquareManager;
    public Transform parentWheel;

    public float rightSquare;
    public float leftSquare;
    public UiManager ui;
    /// <summary>
    /// True while the car is in the hole, so cancelling and spawning squares happens only when the
    /// car moves into or out of the hole.
    /// </summary>
    bool forOnce;
    public Transform expolisionCarParticle;
    public moverOBJ[] allMoverObjects;
    public Animator camAnimator;
    public ScoreIdentifier scoreIdentifier;
    public AudioSource mySource;
    /// <summary>
    /// When true, OnCollisionEnter ignores every hit; Continue sets it for the revive window and
    /// ScoreIdentifier sets it during frenzy.
    /// </summary>
    public bool NoCollision;
    public GameObject dieDetect;
    public MeshRenderer meshPrefabCar; 
    public Animator gameOverAnimator;
    // Use this for initialization
    string fail_challenge;
    string fail_obstacle;
    void Start () {
		PlayerStraightSpeed = 1.5f;
        // Movers are collected once here, so movers created after Start are neither paused by
        // GameOver nor resumed by Continue.
        allMoverObjects = FindObjectsOfType<moverOBJ>();
	}
    void fall()
    {
        onced = true;
    }

    public void outOfHole()
    {
        // The wheel parent follows the car only while it is out of the hole.
        parentWheel.position = plTrans.position;

        if (forOnce)
        {
            mySquareManager.spawnSquare();
            forOnce = false;
        }
        // Both positions are rounded to one decimal, so a small gap counts as level and leaves the
        // tilt alone; with the hole at 0.46 and the car at 0.44 they round to 0.5 and 0.4, so the
        // second branch tilts right.
        if (System.Math.Round(holeTrans.position.x,1) < System.Math.Round(plTrans.localPosition.x,1))
        {
            rightSquare = 0;
            leftSquare = 0.1f;
            // The tilt moves 5 degrees per frame and stops once it reaches -20; because onHole
            // steps by 2.5, it can stop at a value such as -22.5.
            if (yRotation > -20)
            {
                yRotation = yRotation - 5;
                plTrans.rotation = Quaternion.Euler(0, yRotation, 0);
            }

        }
        if (System.Math.Round(holeTrans.position.x, 1) > System.Math.Round(plTrans.localPosition.x, 1))
        {
            leftSquare = 0;
            rightSquare = 0.1f;
            if (yRotation < 20)
            {
                yRotation = yRotation + 5;
                plTrans.rotation = Quaternion.Euler(0, yRotation, 0);
            }
        }
    }
    
    public void onHole()
    {
        if (!forOnce)
        {
            mySquareManager.cancellAll();
            forOnce = true;
        }

        // Both checks run in the same call, so at 0 they cancel out. Otherwise yRotation moves
        // toward 0 in 2.5-degree steps, for example -5, then -2.5, then 0.
        if (yRotation > -0.5f)
        {
            yRotation = yRotation - 2.5f;
            plTrans.rotation = Quaternion.Euler(0, yRotation, 0);
        }

        if (yRotation < -0.5f )
        {
            yRotation = yRotation + 2.5f;
            plTrans.rotation = Quaternion.Euler(0, yRotation, 0);
        }
    }

	// Update is called once per frame
	void Update () {
		// During game over timeScale is 0, so the car stops following the hole and its tilt
		// freezes.
		if (Time.timeScale > 0.1f)
	        {
            // The car closes 5% of the gap each frame; from x 0 toward a hole at 1 it goes to
            // 0.05, then 0.0975, and so on.
            plTrans.localPosition = Vector3.Lerp(new Vector3(plTrans.localPosition.x,0,0), new Vector3(holeTrans.position.x, 0, 0),0.05f);
            if (IsonHole)
            {
                onHole();
            }
            else
            {
                outOfHole();
            }
            
               
        }
        
    }

    void OnCollisionEnter(Collision other) {

        if (!NoCollision) {
            // These are recorded for any collision, not only for ones that end the run.
            fail_challenge = other.gameObject.tag;
            fail_obstacle = other.gameObject.name;
            if (other.gameObject.CompareTag("obstacles") || other.gameObject.CompareTag("obstacles2"))
            {
                // The renderer is fetched again on every crash because the blink in actDis and
                // cancelActDis uses it.
                meshPrefabCar = GameObject.FindWithTag("RealPL").GetComponent<MeshRenderer>();
                print("gameOver");
                isGameOver = true;
                expolisionCarParticle.position = other.transform.position;
                expolisionCarParticle.gameObject.SetActive(true);
                GameOver();

            }

            // Same outcome as an obstacle hit; a motor also ends the run.
            if (other.gameObject.CompareTag("Motor"))
            {
                meshPrefabCar = GameObject.FindWithTag("RealPL").GetComponent<MeshRenderer>();
                print("gameOver");
                isGameOver = true;
                expolisionCarParticle.position = other.transform.position;
                expolisionCarParticle.gameObject.SetActive(true);
                GameOver();
            }

        }
        
    }

    void OnTriggerEnter(Collider other) {
        if (other.name == "Coin")
        {
            other.GetComponent<Animator>().SetTrigger("collect");
            // The per-session coin count is reported as "currency" in song_fail.
            PlayerPrefs.SetInt("sessionCoins", PlayerPrefs.GetInt("sessionCoins") + 1);
        }
    }

    /// <summary>
    /// Revives after a rewarded video by undoing what GameOver switched off and then opening a
    /// short window without collisions.
    /// </summary>
    public void Continue()
    {
        expolisionCarParticle.gameObject.SetActive(false);
        dieDetect.SetActive(true);
        ui.gameState = "play";
        // Blinks the car for 1.5 seconds at 0.075-second steps, about 20 toggles, and cancelActDis
        // leaves it visible at the end.
        InvokeRepeating("actDis",0f,0.075f);
        Invoke("cancelActDis", 1.5f);
        // A difficulty outside these three values leaves timeScale unchanged.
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

        foreach (moverOBJ mover in allMoverObjects) {
            mover.enabled = true;
        }
        // A stored sound value of 0 means sound is on; tracks 0 through currentTrack are resumed,
        // so musicSource needs at least currentTrack + 1 AudioSources.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            for (int i = 0; i <= MusicalGenerate.currentTrack; i++)
            {
                musicSource.GetComponents<AudioSource>()[i].Play();

            }
        }

        DiePar.SetActive(false);
        gameOverPannel.SetActive(false);

		OverScore.SetActive (false);
		originalScore.SetActive (true);
		HighScore.SetActive (false);
		// Same score and best bookkeeping as AfterGameOver, so the best also covers points made
		// before the crash.
		PlayerPrefs.SetInt ("score", int.Parse (scoreTxt.text));
		if (PlayerPrefs.GetInt ("score") > PlayerPrefs.GetInt ("best")) {
			
			PlayerPrefs.SetInt ("best", PlayerPrefs.GetInt ("score"));

		}

        Logic.lost = false;
        NoCollision = true;
        // At 0.1 seconds dieDetect is switched off and layer 12 stops colliding with layers 9 and
        // 13; at 1.7 seconds both the layers and NoCollision are restored.
        Invoke("disableDieDetect", 0.1f);
        Invoke("disableDetecting", 1.7f);
        gameOverAnimator.enabled = true;
    }

    /// <summary>
    /// Ends the revive grace period started by Continue.
    /// </summary>
    void disableDetecting ()
    {
        NoCollision = false;

        
            Physics.IgnoreLayerCollision( 12, 9, false );
            Physics.IgnoreLayerCollision( 12, 13, false );
    }

    void disableDieDetect ()
    {
       
        dieDetect.SetActive(false);

        {
            Physics.IgnoreLayerCollision(12, 9, true);
            Physics.IgnoreLayerCollision(12, 13, true);
        }
    }

    void AfterGameOver()
    {
       
        gameOverPannel.SetActive(true);


        // The score comes from the on-screen text, so that text must always hold a plain integer.
        PlayerPrefs.SetInt("score", int.Parse(scoreTxt.text));
        if (PlayerPrefs.GetInt("score") > PlayerPrefs.GetInt("best"))
        {

            PlayerPrefs.SetInt("best", PlayerPrefs.GetInt("score"));

        }
        scoreInt.text = string.Empty + scoreTxt.text;
        highScoreInt.text = PlayerPrefs.GetInt("best") + string.Empty;
        HighScore.SetActive(true);

        int level = PlayerPrefs.GetInt("activelvl");
        // The difficulty is packed into the level number: level 5 stays 5 on normal, becomes 1005
        // on hard and 2005 on hell.
        if (PlayerPrefs.GetString("activedifficulty") == "hard")
        {
            level = 1000 + PlayerPrefs.GetInt("activelvl");
        }
        else if (PlayerPrefs.GetString("activedifficulty") == "hell")
        {
            level = 2000 + PlayerPrefs.GetInt("activelvl");
        }

        // A progress bar at 0.734 is reported as 73.
        int progress = Mathf.RoundToInt(logic.progressBar.normalizedValue*100);
        int playtime = Mathf.RoundToInt(logic.mainAudioSource.time);

        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            {"name", logic.songSelect.songs[logic.songSelect.order[PlayerPrefs.GetInt("activelvl")]].name},
            {"level", level},
            {"unlock", "Progression"},
            {"progress", progress},
            {"score", Logic.score},
            {"playtime", playtime},
            {"currency", PlayerPrefs.GetInt("sessionCoins")},
            {"challenge", fail_challenge},
            {"obstacle", fail_obstacle}
        };

            SingletonMono<AnalyticService>.instance.LogEvent("song_fail", parameters, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
    }


	public void GameOver()
	{
			// Nothing happens unless a collision has set isGameOver first.
			if (isGameOver) {
            if (PlayerPrefs.GetInt("sound", 0) == 0)
            {
                mySource.Play();
            }
            // Resetting the combo ends any frenzy that is running (see
            // ScoreIdentifier.CheckCombo).
            scoreIdentifier.comboCount = 0;
            scoreIdentifier.CheckCombo();
            scoreIdentifier.comboTxt.gameObject.SetActive(false);
            camAnimator.SetTrigger("shake");
                
                ui.gameState = "gameover";
                // A timeScale of 0 also stops Update from moving the car.
                Time.timeScale = 0;
            foreach (moverOBJ mover in allMoverObjects)
            {
                mover.enabled = false;
            }
            for (int i = 0; i <= MusicalGenerate.currentTrack; i++)
            {
                musicSource.GetComponents<AudioSource>()[i].Pause();

            }
			
	    
			
			DiePar.SetActive (true);



			

			Logic.lost = true;

            // Runs last, once the game is frozen and Logic.lost is set.
            AfterGameOver();
		}
	}

	public void LoadScene()
	{
		SceneManager.LoadScene("Main");
		// timeScale is global and would stay 0 in the loaded scene if it were not reset.
		Time.timeScale = 1;
	}
    


	public void SwitchLine()
	{
        
		// Random.Range with integers excludes its upper bound, so the trigger is "1" or "2"; the
		// method then calls itself again after 2 to 3 seconds.
		animator.SetTrigger(Random.Range (1, 3).ToString());

		Invoke("SwitchLine", Random.Range(2f , 3f));

	}

    public void ShowAd() {
        // Nothing happens when no rewarded video is ready.
        if ( AdHelper.Instance.RewardVideoAvailable ) {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                {"reward", "revive"}
            };
            SingletonMono<AnalyticService>.instance.LogEvent("videoads_show", parameters, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
            // The game-over animator stays off during the ad; Continue turns it back on.
            gameOverAnimator.enabled = false;
            // Continue runs only from the success callback; a failed video just logs and leaves
            // the game-over state as it is.
            AdHelper.Instance.ShowRewardVideo(RewardType.Ruby, () => {
                Debug.Log("watched!");
                Logic.lastRewardedVideoTime = Time.realtimeSinceStartup;
                Continue();
                SingletonMono<AnalyticService>.instance.LogEvent("videoads_finish", parameters, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
            }, () => {
                Debug.Log("failed!");
            } );
        }
    }

    void actDis ()
    {
        // Each call flips the car's renderer, which makes the blink.
        if(meshPrefabCar.enabled)
        {
            meshPrefabCar.enabled = false;
        }
        else
        {
            meshPrefabCar.enabled = true;
        }
    }

    void cancelActDis ()
    {
        // The renderer is forced back on whatever state the last toggle left it in.
        CancelInvoke("actDis");
        meshPrefabCar.enabled = true;
    }
}
