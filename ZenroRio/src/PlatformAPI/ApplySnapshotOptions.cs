using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI
{
    /// <summary>
    /// Defines options for the Platform.ApplySnapshot method.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ApplySnapshotOptions
    {
        /// <summary>
        /// Whether to close existing windows that are open when changing layouts. Keep in mind that windows that have an autoshow value of false will remain open. Defaults to true.
        /// </summary>
        public bool CloseExistingWindows { get; set; } = true;
    }
}
