/*
 * Runs the car shop buttons and unlocking. OnEnable reloads coin and video prices from Remote
 * Config and repaints every button from the Is Car and CARNUM preferences. selectCared stores the
 * tapped index in numberFortype, then either selects an owned car or previews a locked one with
 * buy buttons. checkBuyCoin, checkVideo, ShowAd and openSelectedLockCar all act on numberFortype,
 * so selectCared must run first. Each successful unlock calls SelectCar.selectNewCar to respawn
 * the car.
 */
using System.Collections.Generic;
using Evvezo.Utils;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.UI;

public class SelectCarView : MonoBehaviour
{
	public Text coinText;

	[Header("Set With Select Car ( AllCAR)")]
	[Space(10f)]
	public Image[] carBut;

	public Image[] carImage;

	public Text[] carText;

	private string car_prices_coin;

	private string car_prices_video;

	public int[] carVideo;

	public int[] carCoin;

	[Space(20f)]
	public Color blackTransparent;

	public Sprite selectedSp;

	public Sprite noSelectSp;

	public Sprite NoselectLockSp;

	public SelectCar mySelectCar;

	public GameObject buyButtonCoin;

	public GameObject buyButtonVideo;

	public Text buyButtonCoinText;

	public Text buyButtonVideoText;

	public Image buyButtonImage;

	/// <summary>
	/// Index of the car last tapped in selectCared, which the buy, video and unlock methods read.
	/// </summary>
	private int numberFortype;

	private int intType;

	public void OnEnable()
	{
		car_prices_coin = FirebaseRemoteConfig.GetValue("car_prices_coin").StringValue;
		car_prices_video = FirebaseRemoteConfig.GetValue("car_prices_video").StringValue;
		// Each comma-separated entry becomes one price indexed like carBut, so "0,500,1000" gives
		// carCoin {0,500,1000}; int.Parse throws on any entry that is not an integer.
		string[] coinPrices = car_prices_coin.Split(',');
		carCoin = new int[coinPrices.Length];
		for (int i = 0; i < coinPrices.Length; i++)
		{
			carCoin[i] = int.Parse(coinPrices[i]);
		}
		string[] videoPrices = car_prices_video.Split(',');
		carVideo = new int[videoPrices.Length];
		for (int j = 0; j < videoPrices.Length; j++)
		{
			carVideo[j] = int.Parse(videoPrices[j]);
		}
		// Car 0 is marked owned on every refresh, so the first car is always unlocked.
		PlayerPrefs.SetInt("Is Car" + 0, 1);
		buyButtonCoin.SetActive(false);
		buyButtonVideo.SetActive(false);
		foreach (Image button in carBut)
		{
			button.sprite = noSelectSp;
			button.color = Color.white;
		}
		foreach (Image image in carImage)
		{
			image.color = Color.white;
		}
		foreach (Text text in carText)
		{
			text.color = Color.white;
		}
		// CARNUM defaults to 0 when unset and must be a valid index into carBut and carText.
		carBut[PlayerPrefs.GetInt("CARNUM")].sprite = selectedSp;
		carText[PlayerPrefs.GetInt("CARNUM")].color = Color.black;
		for (int l = 0; l < carImage.Length; l++)
		{
			if (PlayerPrefs.GetInt("Is Car" + l) == 0)
			{
				carBut[l].sprite = NoselectLockSp;
				carImage[l].color = blackTransparent;
			}
		}
	}

	public void selectCared(int number)
	{
		numberFortype = number;
		if (PlayerPrefs.GetInt("Is Car" + number) == 1)
		{
			PlayerPrefs.SetInt("CARNUM", number);
			OnEnable();
			mySelectCar.selectNewCar(number);
			buyButtonCoin.SetActive(false);
			buyButtonVideo.SetActive(false);
		}
		else
		{
			// For a locked car, the car is spawned as a preview and CARNUM is left unchanged, so
			// the saved selection stays on an owned car.
			mySelectCar.selectNewCar(number);
			OnEnable();
			// The coin button appears only when the car was not bought with coins and its coin
			// price is above 0; a price of 0 hides it.
			if (PlayerPrefs.GetInt("coinCar" + number) == 0 && carCoin[number] > 0)
			{
				buyButtonCoin.SetActive(true);
				buyButtonCoinText.text = string.Empty + carCoin[number];
			}
			// For example, if carVideo[3] is 3 and 1 video has been watched, the label reads
			// "1/3"; with none watched it shows just "3".
			if (PlayerPrefs.GetInt("carvideo" + number, 0) < carVideo[numberFortype])
			{
				buyButtonVideo.SetActive(true);
				if (PlayerPrefs.GetInt("carvideo" + numberFortype, 0) == 0)
				{
					buyButtonVideoText.text = carVideo[numberFortype].ToString();
				}
				else
				{
					buyButtonVideoText.text = PlayerPrefs.GetInt("carvideo" + numberFortype, 0) + "/" + carVideo[numberFortype];
				}
			}
			carBut[number].sprite = selectedSp;
			carBut[number].color = blackTransparent;
			carBut[number].GetComponent<Animator>().SetTrigger("Run");
		}
	}

	public void checkBuyCoin()
	{
		if (PlayerPrefs.GetInt("coin") >= carCoin[numberFortype])
		{
			coinText.text = string.Empty + PlayerPrefs.GetInt("coin");
			PlayerPrefs.SetInt("coinCar" + numberFortype, 1);
			PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") - carCoin[numberFortype]);
			openSelectedLockCar();
			// The logged value is the negative price, which records the coins spent.
			Dictionary<string, object> param = new Dictionary<string, object>
			{
				{
					"name",
					"car" + numberFortype.ToString() + "coin"
				},
				{
					"type",
					"car"
				},
				{
					"value",
					-carCoin[numberFortype]
				}
			};
			SingletonMono<AnalyticService>.instance.LogEvent("item_buy", param, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
		}
		else
		{
			// With too few coins nothing is spent, and only the button's Run animation plays.
			carBut[numberFortype].GetComponent<Animator>().SetTrigger("Run");
		}
	}

	public void checkVideo()
	{
		// The counter is stored per car in PlayerPrefs and only grows, so progress carries across
		// sessions.
		PlayerPrefs.SetInt("carvideo" + numberFortype, PlayerPrefs.GetInt("carvideo" + numberFortype, 0) + 1);
		buyButtonVideoText.text = PlayerPrefs.GetInt("carvideo" + numberFortype, carVideo[numberFortype]) + "/" + carVideo[numberFortype];
		openSelectedLockCar();
		Dictionary<string, object> param = new Dictionary<string, object>
		{
			{
				"name",
				"car" + numberFortype.ToString() + "video"
			},
			{
				"type",
				"car"
			},
			{
				"value",
				-carVideo[numberFortype]
			}
		};
		SingletonMono<AnalyticService>.instance.LogEvent("item_buy", param, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
	}

	public void openSelectedLockCar()
	{
		// The car unlocks when the watched count reaches the requirement or it was bought with
		// coins; it then becomes owned and selected, and it is respawned.
		if (PlayerPrefs.GetInt("carvideo" + numberFortype, carVideo[numberFortype]) >= carVideo[numberFortype] || PlayerPrefs.GetInt("coinCar" + numberFortype) == 1)
		{
			PlayerPrefs.SetInt("Is Car" + numberFortype, 1);
			PlayerPrefs.SetInt("CARNUM", numberFortype);
			OnEnable();
			mySelectCar.selectNewCar(numberFortype);
			buyButtonCoin.SetActive(false);
			buyButtonVideo.SetActive(false);
		}
	}

	public void ShowAd()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>
		{
			{
				"reward",
				"car" + numberFortype.ToString()
			}
		};
		SingletonMono<AnalyticService>.instance.LogEvent("videoads_show", parameters, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
		// checkVideo runs only in the success callback, so a failed ad leaves the counter
		// unchanged.
		AdHelper.Instance.ShowRewardVideo(RewardType.Ruby, delegate
		{
			Debug.Log("watched!");
			Logic.lastRewardedVideoTime = Time.realtimeSinceStartup;
			checkVideo();
			SingletonMono<AnalyticService>.instance.LogEvent("videoads_finish", parameters, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
		}, delegate
		{
			Debug.Log("failed!");
		});
	}
}
