/*
 * Single-method sink that receives each log entry with its severity and metadata.
 */
namespace RenbeVik.GMConsole
{
    public interface ILogProvider
    {
        void Log(LogType type, object sender, string group, string message, string meta, string callStack);
    }
}
