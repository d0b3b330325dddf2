/// <summary>
/// A local notification as the push plugin takes it (JsonUtility.ToJson) and hands it back when
/// the app is opened from it. extra_info carries its own JSON (a GartaroPushExtraData).
/// </summary>
[System.Serializable]
public class GartaroNotificationData
{
    public int id;
    public int delay;
    public string content;
    public string title;
    public string event_name;
    public string extra_info;
    public string app_icon;
    public int type;
    public string url_image_logo;
    public string layout_small;
    public string extra_text_1;
    public string extra_text_2;

    public GartaroNotificationData()
    {
    }

    public GartaroNotificationData(int id, int delay, string content, string title, string event_name, string extra_info)
    {
        this.id = id;
        this.delay = delay;
        this.content = content;
        this.title = title;
        this.event_name = event_name;
        this.extra_info = extra_info;
    }
}
