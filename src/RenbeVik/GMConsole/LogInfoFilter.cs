/*
 * Filter levels ordered from VERBOSE at zero to EXCEPTION at four.
 */
namespace RenbeVik.GMConsole
{
    public enum LogInfoFilter
    {
        VERBOSE,
        INFO,
        WARNING,
        ERROR,
        EXCEPTION
    }
}
