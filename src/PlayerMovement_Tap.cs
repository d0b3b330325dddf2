/*
 * Tap-controlled variant of the player: a tap on the right or left half of the screen fires
 * matching triggers on the car and hole animators. A hit with an "obstacles" object freezes time,
 * disables parallax layers and movers, pauses music and shows the game-over panel with the saved
 * score and best. Countinue destroys the obstacle that was hit and restores everything GameOver
 * stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerMovement_Tap : MonoBehaviour {

	public Text coinTxt;
	Vector3 direction;
	public bool isGameOver;
	public GameObject gameOverPannel;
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

	/// <summary>
	/// Parallax layers are turned off on game over and back on by Countinue.
	/// </summary>
	public Parallax[] paroloxes;
    public Logic logic;
    Animator anim;
    public float playerSpeed = 5f;
    public Animator holeAnim;
    public float speed = 1;
    public float holeSpeed = 1;
    // Use this for initialization
    void Start () {

  
        anim = GetComponent<Animator>();
        // Both animator speeds come from inspector values, which sets the pace of the lane-change
        // animations.
        anim.speed = speed;
        holeAnim.speed = holeSpeed;
        
		PlayerStraightSpeed = 1.5f;
	}
    void fall()
    {
        onced = true;
    }
    // Update is called once per frame
    void Update () {
		// Taps are ignored while the game is frozen.
		if (Time.timeScale != 0) {
			if (Input.GetMouseButtonDown (0)) {
				// The screen midpoint uses integer division; a tap exactly on it counts as left.
				if (Input.mousePosition.x > Screen.width / 2) {
					anim.SetTrigger ("r");
					// Clearing the opposite trigger keeps an earlier tap that was never used from
					// firing after this one.
					anim.ResetTrigger ("l");

					holeAnim.SetTrigger("r");
					holeAnim.ResetTrigger("l");
				} else {
					anim.SetTrigger ("l");
					anim.ResetTrigger ("r");

					holeAnim.SetTrigger("l");
					holeAnim.ResetTrigger("r");
				}
			}
		}
    }

	void OnCollisionEnter(Collision other) {
		if (other.gameObject.CompareTag("obstacles"))
		    {
                print("gameOver");
		        isGameOver = true;
				// The obstacle is kept so Countinue can remove it before play resumes.
				dieOBS = other.gameObject;
                GameOver();
                

		}
	}
	void OnTriggerEnter(Collider other) {
        if (other.name == "Coin")
        {
            other.GetComponent<Animator>().SetTrigger("collect");
            // Coins here go to the lasting "coin" total and are shown at once.
            PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + 1);
            coinTxt.text = PlayerPrefs.GetInt("coin") + "";
        }
    }
	public void Countinue()
	{
		// Removing the obstacle first stops the car from crashing into it again right away.
		Destroy (dieOBS);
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
        for (int i = 0; i < paroloxes.Length; i++) {
			paroloxes[i].enabled = true;
			}
        foreach (moverOBJ mover in FindObjectsOfType<moverOBJ>())
        {
            mover.enabled = true;
        }
        // Music resumes here whatever the sound setting is; tracks 0 through currentTrack are
        // played.
        for (int i = 0; i <= MusicalGenerate.currentTrack; i++)
        {
            musicSource.GetComponents<AudioSource>()[i].Play();

        }


        DiePar.SetActive(false);
		gameOverPannel.SetActive(false);

		OverScore.SetActive (false);
		originalScore.SetActive (true);
		HighScore.SetActive (false);
		PlayerPrefs.SetInt ("score", int.Parse (scoreTxt.text));
		if (PlayerPrefs.GetInt ("score") > PlayerPrefs.GetInt ("best")) {
			
			PlayerPrefs.SetInt ("best", PlayerPrefs.GetInt ("score"));

		}

		Logic.lost = false;
	}

	public void GameOver()
	{
			if (isGameOver) {
                Time.timeScale = 0;
        for (int i = 0; i < paroloxes.Length; i++) {
			paroloxes[i].enabled = false;
			}
            // Movers are searched for at each call, so ones created since Start are included.
            foreach (moverOBJ mover in FindObjectsOfType<moverOBJ>())
            {
                mover.enabled = false;
            }
            for (int i = 0; i <= MusicalGenerate.currentTrack; i++)
            {
                musicSource.GetComponents<AudioSource>()[i].Pause();

            }
			
	    
			
			DiePar.SetActive (true);
			gameOverPannel.SetActive (true);


			// The score is parsed from the on-screen text and the best is raised when the score is
			// higher.
			PlayerPrefs.SetInt ("score", int.Parse(scoreTxt.text));
			if (PlayerPrefs.GetInt ("score") > PlayerPrefs.GetInt ("best")) {

				PlayerPrefs.SetInt ("best", PlayerPrefs.GetInt ("score"));

			}
			scoreInt.text = string.Empty + scoreTxt.text;
			highScoreInt.text = PlayerPrefs.GetInt ("best") + string.Empty;
			HighScore.SetActive (true);
			

			Logic.lost = true;
		}
	}

	public void LoadScene()
	{
		SceneManager.LoadScene("Main");
		Time.timeScale = 1;
	}


	public void SwitchLine()
	{
		animator.SetTrigger(Random.Range (1, 3).ToString());

		Invoke("SwitchLine", Random.Range(2f , 3f));

	}
}
