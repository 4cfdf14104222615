using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ZenroRio
{
    /// <summary>
    /// Session reason type
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SessionReasonType
    {
        /// <summary>
        /// Desktop session locked
        /// </summary>
        [EnumMember(Value = "lock")]
        Lock = 0,
        /// <summary>
        /// Desktop session unlocked
        /// </summary>
        [EnumMember(Value = "unlock")]
        Unlock = 1,
        /// <summary>
        /// Desktop session connected to remote
        /// </summary>
        [EnumMember(Value = "remote-connect")]
        RemoteConnect = 2,
        /// <summary>
        /// Desktop session disconnected from remote
        /// </summary>
        [EnumMember(Value = "remote-disconnect")]
        RemoteDisconnect = 3,
        /// <summary>
        /// Unknown session change reason
        /// </summary>
        [EnumMember(Value = "unknown")]
        Unknown = 4
    }
}
