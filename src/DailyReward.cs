/*
 * Runs a five-day daily gift panel. Start reads the coin amount for each day from the remote
 * config value "daily_reward_coins" and restores the day buttons from PlayerPrefs. GetDate then
 * reads the current time from a web response's Date header. When that succeeds,
 * CallBackForCoroutine anchors the cycle and CheckDay compares the server's date with the stored
 * "firstDay", the "exactlyDayN" claim dates and the "STATE" day index. From these it decides
 * whether to show the panel and which button EnablingButton unlocks. GetReward, run from a day
 * button, adds the coins, records the claim and logs analytics. All progress is kept in
 * PlayerPrefs.
 */
using Evvezo.Utils;
using Firebase.RemoteConfig;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour
{
    public Text coinTxt;
    public GameObject rewardCoin;
    public Button giftBtn;
    public Sprite tickSprite;
    public Sprite timeSprite;
    public Color tickColor;
    public string start;
    /// <summary>
    /// Set by GetDateSpan to the whole number of hours between a stored date and the device clock,
    /// rounded and made non-negative.
    /// </summary>
    public float hours;
    public Button[] day;
    /// <summary>
    /// Set by GetDateSpan to the whole number of days over the same span; CheckDay needs it to be
    /// at least 1 before it offers days 1 to 4.
    /// </summary>
    public float days;
    /// <summary>
    /// Written only by CheckSequence, which mirrors it into the "sequenceReward" pref.
    /// </summary>
    public int sequenceReward;
    /// <summary>
    /// Only the Date header of this request's response is read; the body plays no part in the
    /// result.
    /// </summary>
    public string dateUrl = "http://www.microsoft.com";
 public GameObject panel; 
    /// <summary>
    /// Holds the server's date, or local today when the request fails. Its Date.ToString() is the
    /// key compared against every stored claim date.
    /// </summary>
    private DateTime serverTime;
    private bool MainDate;
    
    /// <summary>
    /// True only after GetDate has parsed a server date; CheckDay runs only when this is true.
    /// </summary>
    private bool didConnect;
    public Text[] rewardTxts;
    /// <summary>
    /// Holds the coins for each day index. GetReward reads indexes 0 to 4, so the remote list needs
    /// at least five entries.
    /// </summary>
    private int[] dailyCoins;
    string daily_reward_coins;
    void Start()
    {
        // A value such as "10,20,30,40,50" gives dailyCoins {10,20,30,40,50}. int.Parse throws on
        // a blank or non-numeric item, and that ends Start before the date request is made.
        daily_reward_coins = FirebaseRemoteConfig.GetValue("daily_reward_coins").StringValue;
        string[] rewards = daily_reward_coins.Split(',');
        dailyCoins = new int[rewards.Length];
        for (int i = 0; i < rewards.Length; i++)
        {
            dailyCoins[i] = int.Parse(rewards[i]);
        }

        // Fills exactly five labels, so rewardTxts and dailyCoins must each hold at least five
        // entries.
        for (int i = 0; i < 5; i++)
        {
            rewardTxts[i].text = "+ " + dailyCoins[i];
        }
        didConnect = false;
        // Shows the saved progress before the server answers: the saved day is open, earlier days
        // are ticked and later days show the time sprite.
        EnablingButton(PlayerPrefs.GetInt("STATE"));
        // If the saved day was already claimed, its button is locked and ticked again so it can't
        // be claimed twice. The -1 default never matches the default STATE of 0, so a fresh
        // install keeps day 0 open.
        if (PlayerPrefs.GetInt("LastEarnedReward", -1) == PlayerPrefs.GetInt("STATE"))
        {
            day[PlayerPrefs.GetInt("STATE")].interactable = false;
            day[PlayerPrefs.GetInt("STATE")].transform.GetChild(0).GetComponent<Image>().sprite = tickSprite;
            day[PlayerPrefs.GetInt("STATE")].transform.GetChild(0).GetComponent<Image>().color = tickColor;
            day[PlayerPrefs.GetInt("STATE")].transform.GetChild(0).gameObject.SetActive(true);
        }

        // The request finishes on a later frame, so everything that depends on the server date
        // runs in the callback.
        StartCoroutine(GetDate(CallBackForCoroutine));
        
    }

    /// <summary>
    /// Stores the date in either case, but goes on to CheckDay only when GetDate set didConnect,
    /// which it does only after parsing the header.
    /// </summary>
    private void CallBackForCoroutine(bool t, DateTime date)
    {
        if (t)
        {
            serverTime = date;
        }
        else
        {
            serverTime = date;
        }

        if (didConnect)
        {

            // While "firstCheck" isn't "true", each successful start moves "firstDay" to today's
            // server date. The flag then locks that anchor, except on the date day 4 was claimed.
            // That way a cycle finished today restarts on a later date.
            if(PlayerPrefs.GetString("firstCheck") != "true")
            {
                PlayerPrefs.SetString("firstDay", serverTime.Date.ToString());
                if (PlayerPrefs.GetString("exactlyDay4") != serverTime.Date.ToString())
                {
                    PlayerPrefs.SetString("firstCheck", "true");
                }
            }

            CheckDay();


        }

    }

    /// <summary>
    /// On the anchor date it offers day 0 and resets STATE to 0, unless day 0 or day 4 was claimed
    /// today. On any other date it needs at least one rounded day since the anchor, then offers the
    /// day after STATE.
    /// </summary>
    private void CheckDay()
    {
        if (PlayerPrefs.GetString("firstDay") == serverTime.Date.ToString())
        {
            if (PlayerPrefs.GetString("exactlyDay4") != serverTime.Date.ToString())
            {
                if (PlayerPrefs.GetString("exactlyDay0") != serverTime.Date.ToString())
                {
                    panel.SetActive(true);
                    EnablingButton(0);
                    PlayerPrefs.SetInt("STATE", 0);
                }
            }

        }
        else
        {
            // firstDay was saved as a culture-formatted date string, so Parse returns midnight of
            // that date under the same culture. For example, at 09:00 the next day the span is 33
            // hours and days = round(1.375) = 1.
            GetDateSpan(DateTime.Parse(PlayerPrefs.GetString("firstDay")));


            if (days >= 1)
            {
                // STATE 0 checks only exactlyDay1, because day 0 can only have been claimed on the
                // anchor date, which this branch excludes.
                if (PlayerPrefs.GetInt("STATE") == 0)
                {
                    if (PlayerPrefs.GetString("exactlyDay1") != serverTime.Date.ToString())
                    {
                        panel.SetActive(true);
                        EnablingButton(1);
                    }

                }
                else if (PlayerPrefs.GetInt("STATE") == 1)
                {
                    // Blocks the step if STATE's own day was claimed today, so progress moves at
                    // most one day per date.
                    if (PlayerPrefs.GetString("exactlyDay1") != serverTime.Date.ToString())
                    {
                        if (PlayerPrefs.GetString("exactlyDay2") != serverTime.Date.ToString())
                        {
                            panel.SetActive(true);
                            EnablingButton(2);
                        }
                    }
                }
                else if (PlayerPrefs.GetInt("STATE") == 2)
                {
                    if (PlayerPrefs.GetString("exactlyDay2") != serverTime.Date.ToString())
                    {
                        if (PlayerPrefs.GetString("exactlyDay3") != serverTime.Date.ToString())
                        {
                            panel.SetActive(true);
                            EnablingButton(3);
                        }
                    }
                }
                else if (PlayerPrefs.GetInt("STATE") == 3)
                {
                    // STATE 4 matches no branch, so after the last day nothing is offered until
                    // firstDay is re-anchored and the check above offers day 0 again.
                    if (PlayerPrefs.GetString("exactlyDay3") != serverTime.Date.ToString())
                    {
                        if (PlayerPrefs.GetString("exactlyDay4") != serverTime.Date.ToString())
                        {
                            panel.SetActive(true);
                            EnablingButton(4);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Measures from the given date to the device clock, not to serverTime, and takes the absolute
    /// value, so a future date gives the same positive span. Mathf.Round rounds halves to even: 36
    /// hours is 1.5 days, which becomes 2.
    /// </summary>
    private void GetDateSpan(DateTime date)
    {
        DateTime time = DateTime.Now;
        TimeSpan timeSpan = time - date;
        hours = Mathf.Abs(Mathf.Round((float)timeSpan.TotalHours));
        days = Mathf.Abs(Mathf.Round((float)timeSpan.TotalDays));
    }
    /// <summary>
    /// On a network or HTTP error the callback gets false with local today, and didConnect stays
    /// false, so CheckDay is skipped.
    /// </summary>
    IEnumerator GetDate(Action<bool, DateTime> callback)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(dateUrl))
        {
            yield return www.Send();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                didConnect = false;
                callback(false, DateTime.Today);

            }
            else
            {
                string date = www.GetResponseHeader("date");
                Debug.Log(www.GetResponseHeader("date"));
                // The header uses the fixed HTTP date form parsed in the invariant culture.
                // ParseExact throws if the header is missing or shaped differently, and then the
                // callback never runs.
                DateTime dateTime = DateTime.ParseExact(date, "ddd, dd MMM yyyy HH:mm:ss 'GMT'", CultureInfo.InvariantCulture);
                didConnect = true;
                callback(true, dateTime);
                Byte[] results = www.downloadHandler.data;
            }
        }
    }
    /// <summary>
    /// Works from "dayN" flags and a "Today" timestamp instead of server dates, using the days
    /// value GetDateSpan left behind. Each level offers the next day if its flag is unset;
    /// otherwise it needs more than 24 hours since "Today". A span of exactly 24 hours matches
    /// neither test, so nothing happens.
    /// </summary>
    private void CheckDays()
    {
        if (days >= 0 && days < 1)
        {
            if (PlayerPrefs.GetString("day0") != "day0")
            {
                panel.SetActive(true);
                EnablingButton(0);
                PlayerPrefs.SetString("Today", DateTime.Now.ToString());
                GetDateSpan(DateTime.Parse(PlayerPrefs.GetString("Today")));
                if (hours < 24)
                {
                    return;
                }
            }
        }
        else if (days >= 1)
        {
            
            if (PlayerPrefs.GetString("day1") != "day1")
            {
                panel.SetActive(true);
                EnablingButton(1);
                PlayerPrefs.SetString("Today", DateTime.Now.ToString());

            }
            else
            {
                GetDateSpan(DateTime.Parse(PlayerPrefs.GetString("Today")));
                if (hours < 24)
                {
                    return;
                }
                if (hours > 24)
                {
                    if (PlayerPrefs.GetString("day2") != "day2")
                    {
                        panel.SetActive(true);
                        EnablingButton(2);
                        PlayerPrefs.SetString("Today", DateTime.Now.ToString());

                    }
                    else
                    {

                        GetDateSpan(DateTime.Parse(PlayerPrefs.GetString("Today")));
                        if (hours < 24)
                        {
                            return;
                        }
                        if (hours > 24)
                        {
                            if (PlayerPrefs.GetString("day3") != "day3")
                            {
                                panel.SetActive(true);
                                EnablingButton(3);
                                PlayerPrefs.SetString("Today", DateTime.Now.ToString());
                            }
                            else
                            {

                                GetDateSpan(DateTime.Parse(PlayerPrefs.GetString("Today")));
                                if (hours < 24)
                                {
                                    return;
                                }
                                if (hours > 24)
                                {
                                    if (PlayerPrefs.GetString("day4") != "day4")
                                    {
                                        panel.SetActive(true);
                                        EnablingButton(4);
                                        PlayerPrefs.SetString("Today", DateTime.Now.ToString());
                                    }
                                    else
                                    {

                                        GetDateSpan(DateTime.Parse(PlayerPrefs.GetString("Today")));
                                        if (hours < 24)
                                        {
                                            return;
                                        }
                                        if (hours > 24)
                                        {
                                            // After day 4's flag is set and more than 24 hours
                                            // have passed, it re-anchors firstDay to now, clears
                                            // all five flags and restarts "Today".
                                            PlayerPrefs.SetString("firstDay", DateTime.Now.ToString());
                                            PlayerPrefs.SetString("day0", "");
                                            PlayerPrefs.SetString("day1", "");
                                            PlayerPrefs.SetString("day2", "");
                                            PlayerPrefs.SetString("day3", "");
                                            PlayerPrefs.SetString("day4", "");
                                            PlayerPrefs.SetString("Today", DateTime.Now.ToString());

                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

    }
    private void CheckWhichDay()
    {
    }
    /// <summary>
    /// Assumes five buttons in day, each with an Image as child 0. Only button num is interactable
    /// and its overlay hidden. Earlier buttons get tickSprite and tickColor with their active state
    /// unchanged; later ones get timeSprite in white and are shown. For num = 2, days 0 and 1 are
    /// ticked, day 2 is open and days 3 and 4 show the clock. Any num outside 0..4 leaves every
    /// button locked.
    /// </summary>
    private void EnablingButton(int num)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i == num)
            {
                day[i].interactable = true;
                day[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            else if (i < num)
            {
                day[i].interactable = false;
                day[i].transform.GetChild(0).GetComponent<Image>().sprite = tickSprite;
                day[i].transform.GetChild(0).GetComponent<Image>().color = tickColor;

            }
            else
            {
                day[i].interactable = false;
                day[i].transform.GetChild(0).GetComponent<Image>().sprite = timeSprite;
                day[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
                day[i].transform.GetChild(0).gameObject.SetActive(true);
            }
        }


    }
    /// <summary>
    /// Locks and ticks the claimed button, saves its index as the last earned reward checked in
    /// Start, and shows rewardCoin. Each case adds dailyCoins[num] to the "coin" pref, shows the
    /// new total, stores today's server date as that day's claim and hides the panel. Cases 1 to 4
    /// also save STATE = num. Case 0 doesn't need to, because CheckDay set STATE to 0 when it
    /// offered that day.
    /// </summary>
    public void GetReward(int num)
    {
        day[num].interactable = false;
        day[num].transform.GetChild(0).GetComponent<Image>().sprite = tickSprite;
        day[num].transform.GetChild(0).GetComponent<Image>().color = tickColor;
        day[num].transform.GetChild(0).gameObject.SetActive(true);
        PlayerPrefs.SetInt("LastEarnedReward", num);
        rewardCoin.SetActive(true);
        switch (num)
        {
            case 0:
                Debug.Log("Reward 0 ");
                PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + dailyCoins[0]);
                coinTxt.text = PlayerPrefs.GetInt("coin").ToString();
                // serverTime comes from the last server response, or is local today if GetDate
                // failed.
                PlayerPrefs.SetString("exactlyDay0", serverTime.Date.ToString());
                panel.SetActive(false);
                var dicParams1 = new Dictionary<string, object>
                        {
                           { "source", "Daily Gift" },
                          { "value", dailyCoins[0] },
                          };
                // Every case logs the same currency_income event, carrying the source and the
                // amount just added.
                SingletonMono<AnalyticService>.instance.LogEvent("currency_income", dicParams1, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
                break;
            case 1:
                Debug.Log("Reward 1 ");
                PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + dailyCoins[1]);
                coinTxt.text = PlayerPrefs.GetInt("coin").ToString();
                PlayerPrefs.SetInt("STATE", 1);
                PlayerPrefs.SetString("exactlyDay1", serverTime.Date.ToString());
                panel.SetActive(false);
                var dicParams2 = new Dictionary<string, object>
                        {
                           { "source", "Daily Gift" },
                          { "value", dailyCoins[1] },
                          };
                SingletonMono<AnalyticService>.instance.LogEvent("currency_income", dicParams2, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
                break;
            case 2:
                Debug.Log("Reward 2 ");
                PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + dailyCoins[2]);
                coinTxt.text = PlayerPrefs.GetInt("coin").ToString();
                PlayerPrefs.SetInt("STATE", 2);
                PlayerPrefs.SetString("exactlyDay2", serverTime.Date.ToString());
                panel.SetActive(false);
                var dicParams3 = new Dictionary<string, object>
                        {
                           { "source", "Daily Gift" },
                          { "value", dailyCoins[2] },
                          };
                SingletonMono<AnalyticService>.instance.LogEvent("currency_income", dicParams3, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

                break;
            case 3:
                PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + dailyCoins[3]);
                coinTxt.text = PlayerPrefs.GetInt("coin").ToString();
                Debug.Log("Reward 3 ");
                PlayerPrefs.SetInt("STATE", 3);
                PlayerPrefs.SetString("exactlyDay3", serverTime.Date.ToString());
                panel.SetActive(false);
                var dicParams4 = new Dictionary<string, object>
                        {
                           { "source", "Daily Gift" },
                          { "value", dailyCoins[3] },
                          };
                SingletonMono<AnalyticService>.instance.LogEvent("currency_income", dicParams4, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

                break;
            case 4:
                PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + dailyCoins[4]);
                coinTxt.text = PlayerPrefs.GetInt("coin").ToString();
                Debug.Log("Reward 4 ");
                PlayerPrefs.SetInt("STATE", 4);
                PlayerPrefs.SetString("exactlyDay4", serverTime.Date.ToString());
                // "false" makes the next start re-anchor firstDay. On this same date the
                // exactlyDay4 check keeps the anchor unlocked, so the new cycle begins on a later
                // date.
                PlayerPrefs.SetString("firstCheck","false");
                panel.SetActive(false);
                var dicParams5 = new Dictionary<string, object>
                        {
                           { "source", "Daily Gift" },
                          { "value", dailyCoins[4] },
                          };
                SingletonMono<AnalyticService>.instance.LogEvent("currency_income", dicParams5, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Counts consecutive steps: sequence n raises sequenceReward to n only if the stored value is
    /// n - 1, and otherwise resets it to 0; sequence 0 always resets. With 2 stored, sequence 3
    /// gives 3 but sequence 4 gives 0. An unset pref reads as 0. Values outside 0..5 change
    /// nothing.
    /// </summary>
    private void CheckSequence(int sequence)
    {
        if (sequence == 0)
        {
            sequenceReward = 0;
            PlayerPrefs.SetInt("sequenceReward", sequenceReward);
        }
        else if (sequence == 1)
        {
            if (PlayerPrefs.GetInt("sequenceReward") == 0)
            {
                sequenceReward = 1;
                PlayerPrefs.SetInt("sequenceReward", sequenceReward);
            }
            else
            {
                sequenceReward = 0;
                PlayerPrefs.SetInt("sequenceReward", sequenceReward);
            }
        }
        else if (sequence == 2)
        {
            if (PlayerPrefs.GetInt("sequenceReward") == 1)
            {
                sequenceReward = 2;
                PlayerPrefs.SetInt("sequenceReward", sequenceReward);
            }
            else
            {
                sequenceReward = 0;
                PlayerPrefs.SetInt("sequenceReward", sequenceReward);
            }
        }
        else if (sequence == 3)
        {
            if (PlayerPrefs.GetInt("sequenceReward") == 2)
            {
                sequenceReward = 3;
                PlayerPrefs.SetInt("sequenceReward", sequenceReward);
            }
            else
            {
                sequenceReward = 0;
                PlayerPrefs.SetInt("sequenceReward", sequenceReward);
            }
        }
        else if (sequence == 4)
        {
            if (PlayerPrefs.GetInt("sequenceReward") == 3)
            {
                sequenceReward = 4;
                PlayerPrefs.SetInt("sequenceReward", sequenceReward);
            }
            else
            {
                sequenceReward = 0;
                PlayerPrefs.SetInt("sequenceReward", sequenceReward);
            }
        }
        else if (sequence == 5)
        {
            if (PlayerPrefs.GetInt("sequenceReward") == 4)
            {
                sequenceReward = 5;
                PlayerPrefs.SetInt("sequenceReward", sequenceReward);
            }
            else
            {
                sequenceReward = 0;
                PlayerPrefs.SetInt("sequenceReward", sequenceReward);
            }
        }
    }

}
