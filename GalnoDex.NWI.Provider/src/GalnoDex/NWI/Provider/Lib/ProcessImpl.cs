using System;
using System.Diagnostics;
using System.Management;

namespace GalnoDex.NWI.Provider.Lib
{
    public class ProcessImpl : IProcess
    {
        private readonly Process process;

        public ProcessImpl(Process process)
        {
            this.process = process;
        }

        public int Id => process.Id;

        public string MainWindowTitle => process.MainWindowTitle;

        /// <summary>
        /// Read anew until the process has a main window.
        /// </summary>
        public IntPtr MainWindowHandle => process.MainWindowHandle;

        public IProcessModule MainModule => new ProcessModuleImpl(process.MainModule);

        public string ProcessName => process.ProcessName;

        public DateTime StartTime => process.StartTime;

        public string MachineName => process.MachineName;

        /// <summary>
        /// The command line comes from WMI; the image path is its first token, quoted or not. A
        /// command line the caller may not read gives empty strings.
        /// </summary>
        public CommandLineArgs GetCommandArgs()
        {
            string commandLine;
            using (var wmiProcess = new ManagementObject($"Win32_Process.Handle=\"{process.Id}\""))
            {
                commandLine = ((wmiProcess["CommandLine"] as string) ?? "").Trim();
            }

            int end = commandLine.StartsWith("\"") ? commandLine.IndexOf('"', 1) + 1 : commandLine.IndexOf(' ');
            if (end <= 0)
            {
                end = commandLine.Length;
            }

            return new CommandLineArgs
            {
                ImagePath = commandLine.Substring(0, end).Trim('"'),
                Arguments = commandLine.Substring(end).Trim()
            };
        }

        public ApiResponse<WindowBounds> GetWindowBounds()
        {
            return new Win32().GetWindowBounds(this);
        }

        public void WaitForInputIdle(int timeout)
        {
            process.WaitForInputIdle(timeout);
        }
    }
}
