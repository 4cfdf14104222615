/*
 * Holds the runtime section of a startup manifest and keeps the security realm apart from the
 * other launch arguments. The JSON carries a single "arguments" string. Reading it splits the
 * realm into SecurityRealm and the rest into Arguments, and writing it joins them again, so
 * callers can edit the two separately.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace ZenroRio
{
    internal class RuntimeManifest
    {
        private static class Default
        {
            // ReSharper disable once InconsistentNaming, NotAccessedField.Local, UnusedMember.Local
            public const string ArgumentsInternal = null;
            // ReSharper disable once NotAccessedField.Local
            public const string FallbackVersion = null;
            // ReSharper disable once NotAccessedField.Local
            public const bool ForceLatest = false;
        }

        [JsonIgnore]
        internal string SecurityRealm { get; set; }
        [JsonIgnore]
        public string Arguments { get; set; }

        /// <summary>
        /// This private member connects the single JSON string to the two properties. Its getter
        /// and setter store nothing of their own.
        /// </summary>
        [JsonProperty(PropertyName = "arguments", NullValueHandling = NullValueHandling.Ignore), DefaultValue(Default.ArgumentsInternal)]
        private string ArgumentsInternal {
            get
            {
                return this.ExpandArguments();
            }
            set
            {
                this.ExtractArguments(value);
            }
        }

        [JsonProperty(PropertyName = "version", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; set; }

        [JsonProperty(PropertyName = "fallbackVersion", NullValueHandling = NullValueHandling.Ignore), DefaultValue(Default.FallbackVersion)]
        public string FallbackVersion { get; set; }

        [JsonProperty(PropertyName = "forceLatest"), DefaultValue(Default.ForceLatest)]
        public bool ForceLatest { get; set; }

        private void ExtractArguments(string value)
        {
            // The realm is either a double-quoted run of non-quote characters or a run of word
            // characters and hyphens. Any text before and after it, each part separated by one
            // space, becomes prefix and suffix. For "--a --security-realm=x-1 --b" this gives
            // SecurityRealm "x-1" and Arguments "--a --b".
            Regex argumentsRegex = new Regex(@"((?<prefix>.*) )?--security-realm=((\""(?<securityRealm>[^\""]*)\"")|(?<securityRealm>[\w-]*))( (?<suffix>.*))?");
            Match match = argumentsRegex.Match(value);
            if (match.Success)
            {
                this.SecurityRealm = match.Groups["securityRealm"].Value;
                this.Arguments = match.Groups["prefix"].Value + " " + match.Groups["suffix"].Value;
            }
            else
            {
                this.Arguments = value;
            }
        }

        private string ExpandArguments()
        {
            if (String.IsNullOrEmpty(this.SecurityRealm))
            {
                return this.Arguments;
            }

            return $"--security-realm={this.SecurityRealm} {this.Arguments}";
        }
    }
}
