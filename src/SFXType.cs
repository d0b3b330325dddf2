/// <summary>
/// Five styles numbered one to five; the default zero matches no member.
/// </summary>
public enum SFXType
{
    BASIC = 1,
    EDM = 2,
    ROCK = 3,
    POP = 4,
    COUNTRY = 5
}
