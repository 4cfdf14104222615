using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace GalnoDex.NWI.Provider.Lib
{
    /// <summary>
    /// What a snapshot keeps of a process: its command line, to launch it again, and the main window
    /// it had when read, to restore it.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ProcessResponse
    {
        public ProcessResponse()
        {
        }

        public ProcessResponse(IProcess process)
        {
            CommandLineArguments = process.GetCommandArgs();
            MainWindowHandle = process.MainWindowHandle;
        }

        public CommandLineArgs CommandLineArguments { get; set; }

        /// <summary>
        /// Valid only in the provider that read it, so it is not sent.
        /// </summary>
        [JsonIgnore]
        public IntPtr MainWindowHandle { get; set; }
    }
}
