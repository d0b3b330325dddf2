/*
 * Scores whatever falls into the hole's trigger: motors and obstacle cars each add activelvl + 1
 * points, raise the combo and can grow the hole. Obstacle cars can also start the coin animation
 * and count toward the stars. Reaching the remote-config combo threshold starts a timed frenzy,
 * and PlayerMovement.GameOver ends it by resetting the combo and calling CheckCombo. Frenzy and
 * star thresholds are read from Firebase Remote Config at Start, so these values must be fetched
 * before then.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Firebase.RemoteConfig;
using Firebase;

public class ScoreIdentifier : MonoBehaviour {
    public int comboCount;
    public Animator plusOneAnimator;
    public TextMesh plusOneTXTMesh;
    public Text scoreTxt;
    public Animator comboTxt;
    public Text comboTXTTEXT;
    int scorePlus;
    public Hole myHole;
    public Animator coinAnimator;
    Vector3 rightPos;
    Vector3 leftPos;
    Vector3 midPos;
    public bool coinFinished;
    public bool doGrow;
    public float growAmount = 0.01f;
    public Animator myHoleAnim;
    public Animator myCarAnim;
    public moverOBJ envMover;
    public PlayerMovement myPlayermovement;
    public motorScript myMotorScript;
    public MusicalGenerate musicalGenerate;
    private float carsEaten;

    private string star_percentages;

    private int frenzy_combo_count = 15;

    private float frenzy_time = 8f;

    private float[] starPercentages;

    void Start () {
        carsEaten = 0;
        // Points per catch are the active level index plus one; level 0 gives 1 point.
        scorePlus = PlayerPrefs.GetInt("activelvl") + 1;
        coinFinished = true;
        leftPos = new Vector3(-0.3f, 0, -0.15f);
        rightPos = new Vector3(0.3f, 0, -0.15f);
        midPos = new Vector3(0, 0, -0.15f);

        frenzy_combo_count = int.Parse(FirebaseRemoteConfig.GetValue("frenzy_combo_count").StringValue);
        frenzy_time = float.Parse(FirebaseRemoteConfig.GetValue("frenzy_time").StringValue, CultureInfo.InvariantCulture);
        print(frenzy_combo_count);
        print(frenzy_time);
        star_percentages = FirebaseRemoteConfig.GetValue("star_percentages").StringValue;
        // Expects a comma list such as "0.3,0.6,0.9", parsed with the invariant culture so a dot
        // always works as the decimal separator; at least three entries are needed because the
        // star checks use indexes 0 to 2.
        string[] starString = star_percentages.Split(',');
        starPercentages = new float[starString.Length];
        for (int i = 0; i < starString.Length; i++)
        {
            starPercentages[i] = float.Parse(starString[i], CultureInfo.InvariantCulture);
            print(starPercentages[i]);
        }
    }
	void OnTriggerEnter (Collider other) {
        if(other.tag == "Motor")
        {
            // The motor is switched off a second later, which leaves time for its fall to show.
            myMotorScript.Invoke("disableObject", 1f);
            if (doGrow)
            {
                // Growth stops at a scale of 0.6; with growAmount 0.01, a scale of 0.595 becomes
                // 0.605 and then stays there.
                if (myHole.transform.localScale.x < 0.6f)
                {
                    myHole.transform.localScale += (new Vector3(1, 0, 1) * growAmount);
                }
            }
            myHole.setDDDDie(other.name);
                
            if (PlayerPrefs.GetInt("vibrate") == 0) {
                Vibration.Vibrate(50);
            }
            plusOneTXTMesh.text = "+" + scorePlus.ToString();
            plusOneAnimator.SetTrigger("1");
            Logic.score += scorePlus;
            scoreTxt.text = Logic.score.ToString();

            comboCount++;
            comboTXTTEXT.text = "x" + comboCount.ToString();
            comboTxt.gameObject.SetActive(true);
            comboTxt.SetTrigger("1");

            CheckCombo();
        }
		if(other.tag == "obstacles" || other.tag == "obstacles2")
        {
            // A new coin starts only when the coin animator is back in its start state, so one
            // coin runs at a time; its side follows the hole position, with a random side near the
            // middle.
            if (coinAnimator.GetCurrentAnimatorStateInfo(0).IsName("CoinInitial")) {
                if (myHole.transform.localPosition.x < -0.5f)
                {
                    coinAnimator.transform.parent.position = leftPos;
                    coinAnimator.SetTrigger("1");
                }
                else if (myHole.transform.localPosition.x > 0.5f)
                {
                    coinAnimator.transform.parent.position = rightPos;
                    coinAnimator.SetTrigger("2");
                }
                else
                {
                    coinAnimator.transform.parent.position = midPos;
                    coinAnimator.SetTrigger(Random.Range(1, 3).ToString());
                }
            }

            if (doGrow)
            {
                if (myHole.transform.localScale.x < 0.6f)
                {
                    myHole.transform.localScale += (new Vector3(1, 0, 1) * growAmount);
                }
            }
            myHole.setDDDDie(other.name);
            if (PlayerPrefs.GetInt("vibrate") == 0) {
                Vibration.Vibrate(50);
            }
            plusOneTXTMesh.text = "+" + scorePlus.ToString();
            plusOneAnimator.SetTrigger("1");
            Logic.score += scorePlus;
            scoreTxt.text = Logic.score.ToString();

            other.GetComponent<Cars>().setDie();


            comboCount++;
            comboTXTTEXT.text = "x" + comboCount.ToString();
            comboTxt.gameObject.SetActive(true);
            comboTxt.SetTrigger("1");

            CheckCombo();

            // Only obstacle cars count toward stars; motors add score and combo but not carsEaten.
            carsEaten++;
    }
        // This is worked out on every trigger entry; carsEaten is a float, so the division keeps
        // its fraction, and 45 eaten out of 60 keys gives 0.75, which earns 2 stars with
        // thresholds 0.3, 0.6 and 0.9.
        float x = carsEaten / musicalGenerate.keys.Count;
        
        if (x > starPercentages[2])
        {
            // Star objects are only ever switched on here, while Logic.star takes the highest
            // threshold passed.
            musicalGenerate.stars[2].SetActive(true);
            Logic.star = 3;
        }
        else if (x > starPercentages[1])
        {
            musicalGenerate.stars[1].SetActive(true);
            Logic.star = 2;
        }
        else if (x > starPercentages[0])
        {
            musicalGenerate.stars[0].SetActive(true);
            Logic.star = 1;
        }
        print(x);
    }

    public void CheckCombo ()
    {
        // The check uses equality, so frenzy starts only when the combo hits the threshold exactly
        // and not again while it keeps climbing.
        if (comboCount == frenzy_combo_count)
        {
            GoFrenzy();
        }
        if(comboCount == 0)
        {
            
            // A combo reset ends frenzy only when the hole animator has left its idle state.
            if (!myHoleAnim.GetCurrentAnimatorStateInfo(0).IsName("HoleIdle"))
                FrenzyBack();
        }
            
    }
    void GoFrenzy ()
    {
        // During frenzy the car ignores collisions and the environment moves at -0.1 instead of
        // -0.04, two and a half times faster.
        myPlayermovement.NoCollision = true;
        myCarAnim.SetBool("Run", true);
        myHoleAnim.SetBool("Run", true);
        envMover.mySpeed.z = -0.1f;
        // Frenzy ends on its own after frenzy_time seconds unless CheckCombo ends it sooner.
        Invoke("FrenzyBack", frenzy_time);
    }

    /// <summary>
    /// Undoes GoFrenzy and clears the combo.
    /// </summary>
    void FrenzyBack ()
    {
        myPlayermovement.NoCollision = false;
        comboCount = 0;
        myCarAnim.SetBool("Run", false);
        myHoleAnim.SetBool("Run", false);
        envMover.mySpeed.z = -0.04f;
    }
}
