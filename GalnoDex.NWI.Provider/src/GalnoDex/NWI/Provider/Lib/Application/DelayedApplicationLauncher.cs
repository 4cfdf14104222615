/*
 * Starts an application, then looks for its window by title instead of trusting the started
 * process. It polls the running processes named after the image file every 100 ms until one's main
 * window title contains the metadata title. The process returned is the one found, which need not
 * be the process Start returned. Failures become error responses, as in the default launcher.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;

namespace GalnoDex.NWI.Provider.Lib.Application
{
    public class DelayedApplicationLauncher : IApplicationLauncher
    {
        private const int FileNotFound = 2;
        private readonly IProcesses processes;

        internal DelayedApplicationLauncher(IProcesses processes)
        {
            this.processes = processes;
        }

        public ApiResponse<ProcessResponse> Launch(ApplicationMetadata applicationMetadata)
        {
            var imagePath = applicationMetadata.Process.Value.CommandLineArguments.ImagePath;
            var arguments = applicationMetadata.Process.Value.CommandLineArguments.Arguments;
            var title = applicationMetadata.Title;

            try
            {
                // Quotes are trimmed from both ends and one pair wraps the rest, so the arguments
                // pass as a single argument.
                var process = processes.Start(imagePath, $"\"{arguments.Trim('"')}\"");

                // The name used to find processes is the file name without its extension:
                // C:\apps\tool.exe gives "tool".
                var processName = Path.GetFileNameWithoutExtension(imagePath);
                var deadline = DateTime.UtcNow + ApplicationLauncherFactory.WindowTimeout;

                // Contains is case-sensitive, and an empty title matches any process with that
                // name. A null title throws, which is caught below as a general failure.
                while ((process = processes.GetProcessesByName(processName)
                           .FirstOrDefault(x => x.MainWindowTitle.Contains(title))) == null)
                {
                    if (DateTime.UtcNow > deadline)
                    {
                        throw new TimeoutException($"{imagePath} showed no window titled {title}.");
                    }
                    Thread.Sleep(100);
                }

                return new ApiResponse<ProcessResponse>
                {
                    Value = new ProcessResponse(process)
                };
            }
            catch (Win32Exception e) when (e.NativeErrorCode == FileNotFound)
            {
                var message = $"{imagePath} does not exist.";
                return ApiResponse<ProcessResponse>.GenerateErrorResponse(null, null, "", message, null);
            }
            catch (Exception e)
            {
                // Unlike the not-found case, general failures carry the application metadata in
                // the error response.
                return ApiResponse<ProcessResponse>.GenerateErrorResponse(null, e, "", "", applicationMetadata);
            }
        }
    }
}
