using System;
using System.IO.Pipes;

namespace ZenroRio.PortDiscovery
{
    internal static class NamedPipeNative
    {
        /// <summary>
        /// An asynchronous, single-instance server pipe. The security is applied on Windows only:
        /// elsewhere there are no Windows accounts to grant access to.
        /// </summary>
        public static NamedPipeServerStream CreateNamedPipe(string pipeName, PipeSecurity security)
        {
            return new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0,
                Environment.OSVersion.Platform == PlatformID.Win32NT ? security : null);
        }
    }
}
