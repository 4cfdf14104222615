/*
 * Starts an application from its metadata's image path and arguments, then blocks until the
 * process reports a main window handle. It returns that process wrapped in a response, or an error
 * response if the start fails or no window appears before the shared window timeout.
 */
using System;
using System.ComponentModel;
using System.Threading;
using GalnoDex.NWI.Provider.Lib.Extensions;

namespace GalnoDex.NWI.Provider.Lib.Application
{
    public class DefaultApplicationLauncher : IApplicationLauncher
    {
        private const int FileNotFound = 2;
        private readonly IProcesses processes;

        internal DefaultApplicationLauncher(IProcesses processes)
        {
            this.processes = processes;
        }

        public ApiResponse<ProcessResponse> Launch(ApplicationMetadata applicationMetadata)
        {
            var imagePath = applicationMetadata.Process.Value.CommandLineArguments.ImagePath;
            var arguments = applicationMetadata.Process.Value.CommandLineArguments.Arguments;
            IProcess process;

            try
            {
                // Quotes at each end are stripped and one pair is put back, so the arguments pass
                // as a single quoted argument: "C:\x y.dat" becomes C:\x y.dat and then "C:\x
                // y.dat" again. Empty arguments become "".
                process = processes.Start(imagePath, $"\"{arguments.Trim('"')}\"");

                // This wait has no limit. The window deadline below only starts counting once the
                // process reports input idle.
                process.WaitForInputIdle(Timeout.Infinite);
                var deadline = DateTime.UtcNow + ApplicationLauncherFactory.WindowTimeout;
                // Polls every 300 ms. The handle stays zero until the process shows a main window.
                while (process.MainWindowHandle == IntPtr.Zero)
                {
                    if (DateTime.UtcNow > deadline)
                    {
                        throw new TimeoutException($"{imagePath} showed no main window.");
                    }
                    Thread.Sleep(300);
                }
            }
            catch (Win32Exception e) when (e.NativeErrorCode == FileNotFound)
            {
                var message = $"{imagePath} does not exist.";
                return ApiResponse<ProcessResponse>.GenerateErrorResponse(null, null, "", message, null);
            }
            catch (Exception e)
            {
                return ApiResponse<ProcessResponse>.GenerateErrorResponse(null, e, "", "", null);
            }

            return new ApiResponse<ProcessResponse>
            {
                Value = new ProcessResponse(process)
            };
        }
    }
}
