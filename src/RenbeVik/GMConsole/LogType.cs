/*
 * Log severities ordered from Debug at zero to Fatal at four.
 */
using System.CodeDom;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace RenbeVik.GMConsole
{
    public enum LogType
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
    }
}
