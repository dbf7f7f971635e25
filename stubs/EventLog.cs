// Stand-in for the Windows event log, which these machines lack: each entry is one line on
// standard error.
namespace System.Diagnostics
{
    public enum EventLogEntryType
    {
        Error = 1,
        Warning = 2
    }

    public static class EventLog
    {
        public static void WriteEntry(string source, string message, EventLogEntryType type, int eventID)
        {
            Console.Error.WriteLine($"{source} {type} {eventID}: {message}");
        }
    }
}
