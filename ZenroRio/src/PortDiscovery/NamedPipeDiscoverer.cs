using System;
using System.IO;
using System.IO.Pipes;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;

using Newtonsoft.Json;

using ZenroRio.Api;
using ZenroRio.Api.Chromium;
using ZenroRio.Logging;

namespace ZenroRio.PortDiscovery
{
    /// <summary>
    /// The NamedPipeDiscoverer is required for the universal install flow, because the universal install
    /// will cause a new instance of the runtime to be launched.
    /// We start listening on a named pipe and pass arguments to the runtime to configure it to launch
    /// the pipe client.
    /// </summary>
    class NamedPipeDiscoverer : IPortDiscoverer
    {
        private static readonly Logger Logger = LogManager.GetCurrentLogger();

        private RuntimeOptions _runtimeOptions;
        private string _namedPipeName;

        public event EventHandler<RuntimeDiscoveredEventArgs> RuntimeDiscovered;

        /// <summary>
        /// The pipe name stays null until DiscoverRuntime runs, so read this afterwards. Example:
        /// "--runtime-information-channel-v6=ZenroRio.&lt;guid&gt;".
        /// </summary>
        public string RuntimeArguments {
            get { return (String.Format("--runtime-information-channel-v6={0}", _namedPipeName)); }
        }

        public NamedPipeDiscoverer(RuntimeOptions runtimeOptions) {
            _runtimeOptions = runtimeOptions;
            _namedPipeName = null;
        }

        public void DiscoverRuntime() {
            // Only the first call opens a pipe. The name stays set afterwards, so later calls do
            // nothing, even after the pipe has been disposed.
            if (String.IsNullOrEmpty(_namedPipeName)) {
                // A new GUID makes the pipe name unique to this discoverer.
                _namedPipeName = "ZenroRio." + Guid.NewGuid();
                StartServer();
            }
        }

        private void StartServer() {
            // The only access rule grants the current Windows user data, attribute and permission
            // access to the pipe.
            PipeSecurity pipeSecurity = new PipeSecurity();
            // Elsewhere there are no Windows accounts: the pipe gets no access rule.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT) {
                string principalName = WindowsIdentity.GetCurrent().Name;
                pipeSecurity.AddAccessRule(new PipeAccessRule(principalName, PipeAccessRights.ReadData | PipeAccessRights.WriteData |
                    PipeAccessRights.ReadAttributes | PipeAccessRights.WriteAttributes |
                    PipeAccessRights.ReadExtendedAttributes | PipeAccessRights.WriteExtendedAttributes |
                    PipeAccessRights.ReadPermissions | PipeAccessRights.Synchronize, AccessControlType.Allow));
            }

            //Use the custom NamedPipeServerStream wrapper to allow us to explicitly set the pipe security
            NamedPipeServerStream pipeServer = ZenroRio.PortDiscovery.NamedPipeNative.CreateNamedPipe(String.Format("chrome.{0}", _namedPipeName), pipeSecurity);

            Logger.Info(String.Format("Waiting connection on named pipe \"{0}\"", _namedPipeName));
            // The wait is asynchronous and accepts a single connection. The callback runs later on
            // a thread-pool thread.
            pipeServer.BeginWaitForConnection(WaitForConnectionCallback, pipeServer);
        }

        private void WaitForConnectionCallback(IAsyncResult asyncResult) {
            NamedPipeServerStream pipeServer = asyncResult.AsyncState as NamedPipeServerStream;
            try {
                pipeServer.EndWaitForConnection(asyncResult);
                Logger.Info(String.Format("Named pipe \"{0}\" connected!", _namedPipeName));

                // The writer is buffered, so the reply hello goes out as one write at Flush.
                BinaryWriter writer = new BinaryWriter(new BufferedStream(pipeServer));
                BinaryReader reader = new BinaryReader(pipeServer);

                // Handshake order: read the runtime's hello, answer it with our own process id,
                // then read one string message holding JSON. A message of another type makes the
                // cast yield null, and the general catch below logs the failure.
                ChromiumHelloMessage hello = reader.ReadChromiumMessage() as ChromiumHelloMessage;
                Logger.Trace(String.Format("Chrome HelloMessage Received (PID {0})", hello.Payload));
                hello.Payload = System.Diagnostics.Process.GetCurrentProcess().Id;

                writer.Write(hello);
                writer.Flush();
                Logger.Trace("Chrome HelloMessage Sent");

                string jsonContent = (reader.ReadChromiumMessage() as ChromiumStringMessage).Payload;
                RuntimeActionMessage responseObj = RuntimeActionMessage.Parse(jsonContent);

                // Only RuntimeInformation raises the event. Any other action is read and ignored.
                switch (responseObj.Action) {
                    case RuntimeAction.RuntimeInformation:
                        RuntimeDiscoveryPayload config = responseObj.Payload as RuntimeDiscoveryPayload;
                        Logger.Trace("Pipe received a runtime discovery object. Version: " + config.Version);
                        RuntimeDiscovered?.Invoke(this, new RuntimeDiscoveredEventArgs
                        {
                            RuntimeDiscoveryPayload = config,
                            RequestedRuntimeOptions = _runtimeOptions
                        });
                        break;
                }
            } catch (ObjectDisposedException) {
                Logger.Info("Named pipe server closed unexpectedly.");
            } catch (EndOfStreamException) {
                //Pipe closed during a read attempt, presumably because of a crash in the runtime
                Logger.Info("Named pipe server closed unexpectedly during a read attempt.");
            } catch (Exception e) {
                Logger.Info(String.Format("NamedPipeDiscoverer encountered an unexpected error:\n{0}", e));
            } finally {
                // The pipe is disposed on every path, so each discoverer handles at most one
                // runtime connection.
                pipeServer?.Dispose();
            }
        }
    }
}
