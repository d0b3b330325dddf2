/// <summary>
/// The reward carried in a notification's extra_info.
/// </summary>
[System.Serializable]
public class GartaroPushExtraData
{
    public int ruby;
}
