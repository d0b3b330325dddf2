/*
 * Flag bits, so values combine; Sender plus Type gives five.
 */
using System;

namespace RenbeVik.GMConsole
{
    [Flags]
    public enum LogFormat
    {
        Sender = 1,
        DateTime = 2,
        Type = 4
    }
}
