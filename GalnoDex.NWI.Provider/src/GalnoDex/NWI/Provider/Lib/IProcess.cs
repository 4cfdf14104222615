using System;

namespace GalnoDex.NWI.Provider.Lib
{
    public interface IProcess
    {
        int Id { get; }
        string MainWindowTitle { get; }
        /// <summary>
        /// Zero until the process creates its main window; the launchers poll this.
        /// </summary>
        IntPtr MainWindowHandle { get; }
        IProcessModule MainModule { get; }

        String ProcessName { get; }

        /// <summary>
        /// Gets the command line arguments used when the process was launched, including the command to launch
        /// </summary>
        CommandLineArgs GetCommandArgs();
        DateTime StartTime { get; }

        string MachineName { get; }

        /// <summary>
        /// Gets the window bounds
        /// </summary>
        ApiResponse<WindowBounds> GetWindowBounds();

        /// <summary>
        /// The timeout is in milliseconds; Timeout.Infinite waits without limit.
        /// </summary>
        void WaitForInputIdle(int timeout);
    }
}
