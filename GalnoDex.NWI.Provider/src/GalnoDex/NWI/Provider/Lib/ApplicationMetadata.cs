using GalnoDex.NWI.Provider.Lib.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace GalnoDex.NWI.Provider.Lib
{
    /// <summary>
    /// One application window of a native snapshot.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ApplicationMetadata
    {
        public ApplicationMetadata()
        {
        }

        /// <summary>
        /// Names the process's main window. It makes no Win32 call, so error paths of Win32 can use it.
        /// </summary>
        public ApplicationMetadata(IProcess process)
        {
            NativeId = process.MainWindowHandle.GetNativeId();
            Title = process.MainWindowTitle;
        }

        /// <summary>
        /// The main window's handle as IntPtrExt.GetNativeId writes it.
        /// </summary>
        public string NativeId { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// The Name of the allow-list entry the window was captured under.
        /// </summary>
        public string ConfigurationName { get; set; }

        public ApiResponse<ProcessResponse> Process { get; set; }

        public ApiResponse<WindowBounds> Bounds { get; set; }

        public ApiResponse<bool> Minimized { get; set; }

        public ApiResponse<bool> Maximized { get; set; }

        /// <summary>
        /// Position among all top-level windows, 0 being the topmost.
        /// </summary>
        public ApiResponse<int> ZOrder { get; set; }
    }
}
