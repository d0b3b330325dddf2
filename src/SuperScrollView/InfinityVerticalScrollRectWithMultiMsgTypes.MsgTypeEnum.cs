/*
 * Message kinds; Count equals two, the number of kinds before it.
 */
namespace SuperScrollView
{
    public enum MsgTypeEnum
    {
        Str = 0,
        Picture,
        Count
    }
}
