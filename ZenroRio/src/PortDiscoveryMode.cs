using System;

namespace ZenroRio
{
    /// <summary>
    /// Defines RVM port discovery methods
    /// </summary>
    [Flags]
    public enum PortDiscoveryMode
    {
        /// <summary>
        /// No port discovery method specified, implicitly the default methods will be chosen
        /// </summary>
        None = 0x0,

        /// <summary>
        /// GalnoDex's window class strategy for port discovery
        /// </summary>
        WindowClass = 0x1,

        /// <summary>
        /// GalnoDex's named pipe strategy for port discovery
        /// </summary>
        NamedPipes = 0x2,

        /// <summary>
        /// Use all port discovery techniques when starting or connecting to the runtime
        /// </summary>
        /// <remarks>This is an alias of <see cref="NamedPipes"/> and <see cref="WindowClass"/> 
        /// combined</remarks>
        Default = WindowClass | NamedPipes
    }
}
