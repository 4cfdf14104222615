using System;
using System.IO;

namespace ZenroRio
{
    /// <summary>
    /// Which runtime to start and connect to, and how.
    /// </summary>
    public class RuntimeOptions
    {
        public string Version { get; set; }

        public string UUID { get; set; }

        public string SecurityRealm { get; set; }

        public PortDiscoveryMode PortDiscoveryMode { get; set; } = PortDiscoveryMode.Default;

        /// <summary>
        /// The launcher program that Connect starts; by default where an installed launcher lives.
        /// </summary>
        public string LauncherPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenroRio", "RVM", "ZenroRioRVM.exe");
    }
}
