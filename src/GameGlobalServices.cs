/*
 * Singleton holding state shared across screens: the selected song, a local song path, the popup
 * and new-user flags, a tutorial flag kept in PlayerPrefs, and extra data from a push
 * notification. While enabled it listens for the app being opened from a push. It parses the JSON
 * and logs the event name to analytics. Any extra data is stored and announced on the message bus,
 * and it stays there until a consumer reads it with GetPushData and clears it with ResetPushData.
 * It also schedules four reward notifications and writes files through an asynchronous coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Evvezo.Utils;
using MultiThread;
using UnityEngine;
using UnityEngine.UI;

public class GameGlobalServices : SingletonMono<GameGlobalServices>
{
    private ConfigSongItem currentSongSelection;
    private string localSongPathFile = string.Empty;

    private bool isShowVipPopup = false;

    private bool isNewUser = false;

    private GartaroPushExtraData pushExtraData = null;

    public int CheckPlayTutorial()
    {

        // Returns 1 when the key has never been written; SetFinishTutorial writes the same key
        // with whatever value the caller passes.
        return PlayerPrefs.GetInt("Beat_Maker_Tutorial", 1);
    }

    public ConfigSongItem CurrentSongSelection
    {
        get { return this.currentSongSelection; }
        set { this.currentSongSelection = value; }
    }

    public void SetFinishTutorial(int finishValue)
    {
        PlayerPrefs.SetInt("Beat_Maker_Tutorial", finishValue);
    }

    public bool IsShowVipPopup
    {
        get { return this.isShowVipPopup; }
        set { isShowVipPopup = value; }
    }

    public bool IsNewUser
    {
        get { return this.isNewUser; }
        set { this.isNewUser = value; }
    }

    public string LocalSongPathFile
    {
        get { return this.localSongPathFile; }
        set { this.localSongPathFile = value; }
    }

    public void ShowHideTransition(float time, TransitionShowHideEffect type)
    {
        // A delay under 0.1 seconds switches the transition at once instead of starting a
        // coroutine; on both paths nothing happens when no ShowHideMode handler is assigned.
        if (time < 0.1f)
        {
            if (TransitionController.ShowHideMode != null)
            {
                TransitionController.ShowHideMode(type);
            }
        }
        else
        {
            // The coroutine runs on this component, so deactivating its GameObject or destroying
            // it before the delay ends cancels the transition.
            this.StartCoroutine(HideTransitionRoutine(time, type));
        }
    }

    IEnumerator HideTransitionRoutine(float time, TransitionShowHideEffect type)
    {
        yield return new WaitForSeconds(time);
        
        if (TransitionController.ShowHideMode != null)
        {
            TransitionController.ShowHideMode(type);
        }
    }

    private void SetPushData(string json)
    {
        // Parse exceptions are logged and swallowed; in that case, and when extra_info is empty,
        // any extra data stored earlier stays in place.
        try
        {
            var jsonData = JsonUtility.FromJson<GartaroNotificationData>(json);
            if (jsonData != null)
            {
                if (!string.IsNullOrEmpty(jsonData.event_name))
                {
                    AnalyticService.Instance.LogEvent(jsonData.event_name, null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
                }

                if (!string.IsNullOrEmpty(jsonData.extra_info))
                {
                    // Overwrites any earlier extra data; the bus message is sent only when the
                    // inner JSON parses to an object.
                    pushExtraData = JsonUtility.FromJson<GartaroPushExtraData>(jsonData.extra_info);
                    if (pushExtraData != null)
                    {
                        MessageBus.Annouce(new Message(MessageBusType.ComebackFromPushWithExtraData, 1));
                    }
                    
                }
            }
            
        }
        catch (System.Exception e)
        {
            Debug.Log("GameGlobalService->SetPushData Exception: " + e.Message);
        }
        
    }

    public GartaroPushExtraData GetPushData()
    {
        return pushExtraData;
    }

    public void ResetPushData()
    {
        pushExtraData = null;
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable stops the static event from calling a
        // disabled or destroyed instance, and it prevents a double subscription after re-enabling.
        EvvezoPushAction.OpenFromPushCallBack += OpenFromPushCallBack;
    }
    
    private void OnDisable()
    {
        EvvezoPushAction.OpenFromPushCallBack -= OpenFromPushCallBack;
    }
    
    private void OpenFromPushCallBack(string json)
    {
        Debug.Log("Evvezo OpenFromPushCallBack:" + json);
        SetPushData(json);
        
        // Logged even when the payload failed to parse, because SetPushData catches its own
        // exceptions.
        AnalyticService.Instance.LogEvent("open_from_push", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
    }

    public void ProcessingLocalPush()
    {
        Development.Log("Evvezo ProcessingLocalPush");
        Evvezo.Push.NotificationManager.Instance.ClearAllShowingNotification();

        // 86,400 is the number of seconds in a day; the four notifications below get 1, 2, 7 and
        // 30 times that value as their second constructor argument, with ids 101 to 104 and ruby
        // rewards of 5, 10, 20 and 50.
        var a_day = 60 * 60 * 24;
        var extraData = new GartaroPushExtraData()
        {
            ruby = 5
        };
        
        var content = "Claim your reward to unlock stunning new cars!";
        
        var data = new GartaroNotificationData(101, a_day,content, string.Empty,
            "open_push_1d_event", JsonUtility.ToJson(extraData));
        data.app_icon = "notify_icon";
        data.type = 7;
        data.url_image_logo = "bg_push_notify_reward.png";
        data.layout_small = "custom_magicpad_reward";
        data.extra_text_1 = "CLAIM NOW !";
        data.extra_text_2 = string.Empty;
        
        Evvezo.Push.NotificationManager.instance.RegisterNotification(data);

        
        
        extraData = new GartaroPushExtraData()
        {
            ruby = 10
        };
        // Uses the same content and layout fields as the first notification; only the id, the
        // delay, the event name and the reward differ.
        var data3 = new GartaroNotificationData(102, 2 * a_day,content, string.Empty, "open_push_3d_event", JsonUtility.ToJson(extraData));
        data3.app_icon = "notify_icon";
        data3.type = 7;
        data3.url_image_logo = "bg_push_notify_reward.png";
        data3.layout_small = "custom_magicpad_reward";
        data3.extra_text_1 = "CLAIM NOW !";
        data3.extra_text_2 = string.Empty;
        
        Evvezo.Push.NotificationManager.instance.RegisterNotification(data3);
        

        extraData = new GartaroPushExtraData()
        {
            ruby = 20
        };
        var data7 = new GartaroNotificationData(103,7 * a_day,content, string.Empty, "open_push_7d_event", JsonUtility.ToJson(extraData));
        data7.app_icon = "notify_icon";
        data7.type = 7;
        data7.url_image_logo = "bg_push_notify_reward.png";
        data7.layout_small = "custom_magicpad_reward";
        data7.extra_text_1 = "CLAIM NOW !";
        data7.extra_text_2 = string.Empty;
        
        Evvezo.Push.NotificationManager.instance.RegisterNotification(data7);
        

        extraData = new GartaroPushExtraData()
        {
            ruby = 50
        };
        var data30 = new GartaroNotificationData(104,30 * a_day, content, string.Empty, "open_push_30d_event", JsonUtility.ToJson(extraData));
        data30.app_icon = "notify_icon";
        data30.type = 7;
        data30.url_image_logo = "bg_push_notify_reward.png";
        data30.layout_small = "custom_magicpad_reward";
        data30.extra_text_1 = "CLAIM NOW !";
        data30.extra_text_2 = string.Empty;
        
        Evvezo.Push.NotificationManager.instance.RegisterNotification(data30);

    }
    
    public void SaveFileInOtherThread(string data, string path, bool isEncode)
    {
        this.StartCoroutineAsync(RoutineSaveFileInOtherThread(data, path, isEncode));
    }
    
    private IEnumerator RoutineSaveFileInOtherThread(string data, string path, bool isEncode)
    {
        // An exception from encoding or saving is logged; the caller still gets no signal.
        try
        {
            string encodedData;
            if (isEncode == true)
            {
                // With isEncode set, the string passes through FileUtilities.EncodeData before
                // being written as UTF-8 bytes; otherwise the raw string is written as UTF-8.
                encodedData = FileUtilities.EncodeData(data);
            }
            else
            {
                encodedData = data;
            }
        
            FileUtilities.SaveFileOtherThread(System.Text.Encoding.UTF8.GetBytes(encodedData), path);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
        yield break;
    }
}
