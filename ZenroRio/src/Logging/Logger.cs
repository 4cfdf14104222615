using System;

namespace ZenroRio.Logging
{
    /// <summary>
    /// Writes the library's log lines to the trace listeners.
    /// </summary>
    internal class Logger
    {
        public void Info(string message)
        {
            System.Diagnostics.Trace.WriteLine(message, "Info");
        }

        public void Trace(string message)
        {
            System.Diagnostics.Trace.WriteLine(message, "Trace");
        }

        public void Trace(Exception exception)
        {
            System.Diagnostics.Trace.WriteLine(exception.ToString(), "Trace");
        }
    }
}
