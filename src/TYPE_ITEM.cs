/// <summary>
/// Four item kinds with implicit values from zero to three, with REMOVEADS first.
/// </summary>
public enum TYPE_ITEM
{
    REMOVEADS,
    DIAMOND,
    PACK,
    VIP
}
