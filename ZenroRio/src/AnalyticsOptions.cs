using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace ZenroRio
{
    /// <summary>
    /// Represents the analytics configuration of runtime services.
    /// </summary>
    public class AnalyticsOptions
    {
        /// <summary>
        /// Constructor, needs a public analytics key, and can optionally define hashing and service settings.
        /// </summary>
        /// <param name="key">The public key of the Analytics account. Events won't be tracked if not set.</param>
        /// <param name="hashOptions">Defines which data in the network packages will be hashed. None by default.</param>
        /// <param name="services">Sets which part of the application's internal services are tracked and which data sent. None by default.</param>
        public AnalyticsOptions(Guid key, AnalyticsHashOptions hashOptions, AnalyticsServices services)
        {
            // The "B" format gives braces and hyphens, for example {xxxxxxxx-xxxx-...}.
            this.Key = key.ToString("B");
            this.HashOptions = hashOptions;
            this.EnabledServices = services;
        }

        [JsonProperty(PropertyName = "key")]
        public string Key { get; private set; }

        /// <summary>
        /// Defines which data in the network packages will be hashed.
        /// </summary>
        [JsonIgnore]
        public AnalyticsHashOptions HashOptions { get; set; }

        /// <summary>
        /// Sets which part of the application's internal services are tracked and which data sent.
        /// </summary>
        [JsonIgnore]
        public AnalyticsServices EnabledServices { get; set; }

        /// <summary>
        /// This property is derived from EnabledServices and is serialized as a list of disabled
        /// service names. Only None, which disables nothing, is omitted.
        /// </summary>
        [JsonProperty(PropertyName = "disableServices", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [JsonConverter(typeof(StringArrayEnumConverter))]
        [DefaultValue(AnalyticsServices.None)]
        private AnalyticsServices DisabledServices => this.EnabledServices ^ AnalyticsServices.All;

        [JsonProperty(PropertyName = "hashUser")]
        private bool HashUser => this.HashOptions.HasFlag(AnalyticsHashOptions.User);

        [JsonProperty(PropertyName = "hashManifest")]
        private bool HashManifest => this.HashOptions.HasFlag(AnalyticsHashOptions.Manifest);
        
        [JsonProperty(PropertyName = "hashDomain")]
        private bool HashDomain => this.HashOptions.HasFlag(AnalyticsHashOptions.Domain);

        /// <summary>
        /// Defines which data in the network packages will be hashed.
        /// </summary>
        [Flags]
        public enum AnalyticsHashOptions
        {
            /// <summary>
            /// Default no hashing.
            /// </summary>
            None = 0,

            /// <summary>
            /// Indicates a user will be hashed automatically.
            /// </summary>
            User = 1,

            /// <summary>
            /// Indicates a manifest URL will be hashed automatically.
            /// </summary>
            Manifest = 2,

            /// <summary>
            /// Indicates a domain will be hashed automatically.
            /// </summary>
            Domain = 4,

            /// <summary>
            /// Defines that all information hashed automatically.
            /// </summary>
            All = User | Manifest | Domain
        }

        /// <summary>
        /// Defines which part of the application's internal services are tracked and which data sent.
        /// </summary>
        [Flags]
        public enum AnalyticsServices
        {
            /// <summary>
            /// Analytics are disabled.
            /// </summary>
            [EnumMember(Value = "none")]
            None = 0,

            /// <summary>
            /// Application events like app.minimize.
            /// </summary>
            [EnumMember(Value = "appEvent")]
            ApplicationEvent = 1,

            /// <summary>
            /// Installation of an application from async-installer.
            /// </summary>
            [EnumMember(Value = "installApp")]
            InstallApplication = 2,

            /// <summary>
            /// Installation of the runtime by the async-installer.
            /// </summary>
            [EnumMember(Value = "installRuntime")]
            InstallRuntime = 4,

            /// <summary>
            /// Installation of Remote View Manager by the async-installer.
            /// </summary>
            [EnumMember(Value = "installRvm")]
            InstallRvm = 8,

            /// <summary>
            /// Launches the an application from the the async-installer.
            /// </summary>
            [EnumMember(Value = "launchApp")]
            LaunchApplication = 16,

            /// <summary>
            /// Uninstalling an application from async-installer.
            /// </summary>
            [EnumMember(Value = "uninstallApp")]
            UninstallApplication = 32,

            /// <summary>
            /// Uninstalling an runtime from async-installer.
            /// </summary>
            [EnumMember(Value = "uninstallRuntime")]
            UninstallRuntime = 64,

            /// <summary>
            /// Enables all available analytics.
            /// </summary>
            [EnumMember(Value = "appEvent, installApp, installRuntime, installRvm, launchApp, uninstallApp, uninstallRuntime")]
            All = (UninstallRuntime * 2) - 1
        }

        /// <summary>
        /// Writes a flags enum as an array of EnumMember names, for example
        /// ["appEvent","installApp"]. It is write-only.
        /// </summary>
        private class StringArrayEnumConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType.IsEnum;
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                if (value == null)
                {
                    writer.WriteNull();
                    return;
                }

                Enum parsingEnum = (Enum)value;
                // The "G" format gives comma-separated names for combined flags, or a number when
                // no name combination matches.
                string stringValue = parsingEnum.ToString("G");

                // check if the value is a number, meaning that the formatter didn't find a matching value
                if (char.IsNumber(stringValue[0]) || stringValue[0] == '-')
                {
                    // write as an enum
                    writer.WriteValue(value);
                    return;
                }

                // write an array
                writer.WriteStartArray();

                // expand a single named value into its EnumMember value first
                Type type = parsingEnum.GetType();
                string expandedValue = stringValue;
                // A single name such as All is first expanded to its EnumMember string, which
                // lists all of its parts.
                MemberInfo[] valueInfo = type.GetMember(stringValue);
                if (valueInfo.Length > 0)
                {
                    object[] valueAttributes = valueInfo[0].GetCustomAttributes(typeof(EnumMemberAttribute), false);
                    if (valueAttributes.Length > 0)
                    {
                        expandedValue = ((EnumMemberAttribute)valueAttributes[0]).Value;
                    }
                }

                // then build values from each on
                string[] valueElements = expandedValue.Split(new[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string element in valueElements)
                {
                    // get member attributes for comparison
                    MemberInfo[] memInfo = type.GetMember(element);

                    // tell the writer to write a EnumMemberValue or string value of the item
                    if (memInfo.Length > 0)
                    {
                        object[] attributes = memInfo[0].GetCustomAttributes(typeof(EnumMemberAttribute), false);
                        if (attributes.Length > 0)
                        {
                            // Each name is written as its EnumMember value when one is defined,
                            // and as the C# name otherwise.
                            writer.WriteValue(((EnumMemberAttribute)attributes[0]).Value);
                            continue;
                        }
                    }

                    // write the string value as is
                    writer.WriteValue(element);
                }

                // close the array
                writer.WriteEndArray();
            }
        }
    }
}
