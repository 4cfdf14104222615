using System;

namespace ZenroRio
{
    /// <summary>
    /// Runtime Connection Options
    /// <param name="None">Standard runtime connection options, attaches to an RVM used at connect time and starts a runtime if needed</param>
    /// <param name="Unmanaged">In this case, as soon as the last entity (window or application) in the Runtime terminates or closes the Runtime will terminate</param>
    /// <param name="DirectLaunch">In this case, the .NET adapter will launch the runtime itself. A runtimeArguments string must also be supplied</param>
    /// <param name="UseExternal">Flag to indicate desire to use external RuntimeSupervisor / Runtime in .Net adapter</param>
    /// <param name="NonPersistent">Flag to indicate the runtime desire for non-persistence mode</param>
    /// </summary>
    [Flags]
    public enum RuntimeConnectOptions
    {
        /// <summary>
        /// Default connection without options
        /// </summary>
        None = 0x0, 

        /// <summary>
        /// Default connection without options
        /// </summary>
        [Obsolete("This enum value is obsolete. Use RuntimeConnectOptions.None instead.")]
        Default = None,

        /// <summary>
        /// Unmanaged Runtime
        /// </summary>
        Unmanaged = 0x1,

        /// <summary>
        /// Launch the Runtime in the .NET process
        /// </summary>
        DirectLaunch = 0x2,

        /// <summary>
        /// This mode is used when the desire is to start a single RuntimeSupervisor / Runtime in the Client 
        /// and then connect of that. It initiates a 'direct launch' of the RuntimeSupervisor / Runtime, but 
        /// supplies a runtime argument to "--embedded" combined with a port number to connect to the 
        /// externally launched RuntimeSupervisor. Any other aplication / Runtime that launches in the .NET 
        /// will connect to the single RuntimeSupervisor / Runtime, which has also used discovery to wait for 
        /// the Adapter to connect.
        /// </summary>
        UseExternal = DirectLaunch | 0x4, // Includes DirectLaunch flag

        /// <summary>
        /// Starts the Runtime in a mode where contexts such as:  Window Groups, Channels, and configuration 
        /// settings etc., are stored in memory only, and the running contexts are not serialized to state 
        /// files. When there are no processes left in the Runtime then the application will exit.
        /// </summary>
        NonPersistent = 0x10
    }
}
