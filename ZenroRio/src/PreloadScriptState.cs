using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ZenroRio
{
    /// <summary>
    /// Preload script state
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PreloadScriptState
    {
        /// <summary>
        /// The preload script is in an unknown state
        /// </summary>
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        /// <summary>
        /// The preload script is in loading state
        /// </summary>
        [EnumMember(Value = "load-started")]
        Loading = 1,
        /// <summary>
        /// The preload script load failed
        /// </summary>
        [EnumMember(Value = "load-failed")]
        LoadFailed = 2,
        /// <summary>
        /// The preload script successfully loaded
        /// </summary>
        [EnumMember(Value = "load-succeeded")]
        Loaded = 3,
        /// <summary>
        /// The preload script failed to evaluate
        /// </summary>
        [EnumMember(Value = "failed")]
        EvaluationFailed = 4,
        /// <summary>
        /// The preload script evaluated successfully
        /// </summary>
        [EnumMember(Value = "succeeded")]
        Evaluated = 5,
    }
}
