/*
 * Routes the device back key according to a string game state. In the menu it opens the exit
 * panel, during play it pauses, when paused it resumes, and on menu panels it invokes that panel's
 * back button. Buttons and other scripts set the state through ChangeGameState. Pause zeroes the
 * time scale, disables every moverOBJ and pauses the music tracks; UnPause restores the time scale
 * for the saved difficulty. It also handles the remove-ads purchase and logs button clicks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Evvezo.Utils;

public class UiManager : MonoBehaviour
{
    public string gameState;
    public Logic logic;
    public Button dailyRewardBack;
    public Button shopBack;
    public Button musicSelectBack;
    public Button settingBack;
    public Button exitBack;
    public Button noAdsBtn;

    public PlayerMovement playerMovement;
    public GameObject exitPanel;
    public GameObject pausePanel;
    // Start is called before the first frame update
    void Start()
    {
        this.gameState = "main";

       if (PlayerPrefs.GetInt("noads") == 1)
        noAdsBtn.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // For Android button pressing
            DeviceBackClicked();
        }
    }
    public void DeviceBackClicked()
    {
        // Unknown states, including an empty one, do nothing.
        switch (this.gameState)
        {
            case "main":
                this.ExitPanel();
                break;

            case "play":
                this.Pause();
                break;

            case "pause":
                this.UnPause();
                break;


            case "shop":
                // For Store Use                
                this.shopBack.onClick.Invoke();
                break;

            case "setting":
                // For Setting Panel   
                this.settingBack.onClick.Invoke();

                break;


            case "daily":
                // For Daily Reward   
                this.dailyRewardBack.onClick.Invoke();

                break;

            case "selectmusic":
                // For Music Panel   
                this.musicSelectBack.onClick.Invoke();
                break;
                case "exit":
                // For Exit Panel   
                this.exitBack.onClick.Invoke();
                break;

            default:
                break;

        }


    }


    public void ChangeGameState(string s)
    {
        this.gameState = s;
    }


    public void ExitPanel()
    {
        gameState = "exit";
        exitPanel.SetActive(true);
    }

    public void ExitApp()
    {
        Application.Quit();
    }

    public void Pause()
    {
        gameState = "pause";
        pausePanel.SetActive(true);
        // A zero time scale halts scaled time, and the moverOBJ components are also disabled one
        // by one.
        Time.timeScale = 0;
       
        foreach (moverOBJ mover in FindObjectsOfType<moverOBJ>())
        {
            mover.enabled = false;

        }
        // Pauses tracks 0 through currentTrack inclusive. For example, currentTrack 2 pauses the
        // first three AudioSources, so musicSource must hold at least that many.
        for(int i = 0;i <= MusicalGenerate.currentTrack;i ++) {
            playerMovement.musicSource.GetComponents<AudioSource>()[i].Pause();
        }
    }

    public void UnPause()
    {

        gameState = "play";
        pausePanel.SetActive(false);
        // The time scale matches the tier pitch set in SongSelectMenu: 1, 1.2 or 1.5.
        if (PlayerPrefs.GetString("activedifficulty", "normal") == "normal") {
            Time.timeScale = 1;
        } else if (PlayerPrefs.GetString("activedifficulty") == "hard") {
            Time.timeScale = 1.2f;
        } else if (PlayerPrefs.GetString("activedifficulty") == "hell") {
            Time.timeScale = 1.5f;
        }

        foreach (moverOBJ mover in FindObjectsOfType<moverOBJ>())
        {
            mover.enabled = true;

        }
        for(int i = 0;i <= MusicalGenerate.currentTrack;i ++) {
            playerMovement.musicSource.GetComponents<AudioSource>()[i].Play();
        }
    }

    public void RestartScene()
    {
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
	public void NoAdsClick() {
        IAPService iapService = Singleton<IAPService>.Instance;
        // The purchase result arrives through IapSuccess.
        iapService.BuyItemWithProductID(IAP_ITEM.REMOVE_ADS, IapSuccess);
		
	}

	public void IapSuccess(bool completed) {
		Debug.Log("[UiManager] buy iap complete result is:");
		// An existing "noads" flag is checked first, so the button is hidden without logging a
		// purchase. On a completed purchase the flag is saved, the button hidden, an analytics
		// event with the fixed value 2.99 logged, and the player marked as VIP.
		if (PlayerPrefs.GetInt("noads") == 1) {
			noAdsBtn.gameObject.SetActive(false);
			Debug.Log("[UiManager] iap restored");
		} else if (completed) {
			Debug.Log("[UiManager] iap Success!");
			PlayerPrefs.SetInt("noads", 1);
			noAdsBtn.gameObject.SetActive(false);
            float value = 2.99f;
            var fData = new Dictionary<string, object>
                {
                    {"name","com.evvezo.pamahole3d.noads"},
                    {"value",value}
                };
            SingletonMono<AnalyticService>.instance.LogEvent("iap_click", fData, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
            SingletonMono<PlayerDataService>.instance.GetPlayerData().VipUser = true;
        } else {
			Debug.Log("[UiManager] iap failed!");
		}
	}
    public void LogClick(string name)
    {
        var fData = new Dictionary<string, object>
                {
                    {"name",name}
                };
        // Logs a "button_click" event whose only parameter is the given name.
        SingletonMono<AnalyticService>.instance.LogEvent("button_click", fData, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
    }


}
