using System;

/// <summary>
/// The last subscription bought: product id, when it began and how many days it runs.
/// </summary>
[Serializable]
public class PlayerIapModel
{
    public string IdIap = string.Empty;
    public int TimeDayActive;
    /// <summary>
    /// TimeBegin in ticks, as JsonUtility does not write a DateTime.
    /// </summary>
    public long timeBeginTicks;

    public DateTime TimeBegin
    {
        get { return new DateTime(timeBeginTicks); }
        set { timeBeginTicks = value.Ticks; }
    }
}
