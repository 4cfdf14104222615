using System;
using System.IO;

namespace GalnoDex.NWI.Provider
{
    /// <summary>
    /// Appends each message to the provider's log file (GalnoDex\NWI.Provider.log under the local
    /// application data folder) and shows the latest one in the tray tooltip.
    /// </summary>
    public class NWILoggerImpl : INWILogger
    {
        private static readonly string LogPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GalnoDex", "NWI.Provider.log");

        private readonly object sync = new object();
        private readonly AppViewModel vm;

        public NWILoggerImpl(AppViewModel vm)
        {
            this.vm = vm;
        }

        public void Info(string message)
        {
            Write("INFO", message);
        }

        public void Log(string message)
        {
            Write("LOG", message);
        }

        private void Write(string level, string message)
        {
            lock (sync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LogPath));
                File.AppendAllText(LogPath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {message}{Environment.NewLine}");
                vm.TooltipText = message;
            }
        }
    }
}
