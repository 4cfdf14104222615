/*
 * A WPF tray application that reads the runtime version, channel name and connection uuid from its
 * command-line arguments, connects to the runtime, and then serves native window snapshots over a
 * channel provider. Once connected, the callback fetches the provider permissions and builds a
 * NativeSnapshotManager from the Win32, process, restorer and rescuer implementations and the
 * allow list. It then registers one topic that returns a snapshot and one that restores it, and
 * opens the provider. The permissions and channelName fields are shared by that callback and
 * Provider_ClientConnected, which rejects a client whose library version, channel name or uuid
 * does not match.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows;
using H.NotifyIcon;
using Newtonsoft.Json;
using GalnoDex.NWI.Provider.Lib;
using GalnoDex.NWI.Provider.Lib.Application;
using GalnoDex.NWI.Provider.Lib.Extensions;
using GalnoDex.Utils.NativeWindowProviderUtils;
using GalnoDex.Utils.Extensions;
using ZenroRio;
using ZenroRio.Messaging;

namespace GalnoDex.NWI.Provider
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class App : System.Windows.Application
    {
        private TaskbarIcon icon;
        private Runtime? runtime;
        private readonly AppViewModel vm = new AppViewModel();
        /// <summary>
        /// Stays null until the connect callback fetches it, and Provider_ClientConnected rejects
        /// every client while it is null.
        /// </summary>
        private NwipPermissions? permissions;
        /// <summary>
        /// Kept so Provider_ClientConnected can compare channel names; OnStartup's local of the
        /// same name shadows it, hence the explicit this.channelName assignment.
        /// </summary>
        private string? channelName;
        private INWILogger logger;

        NativeSnapshotManager? snapshotManager;
        private Win32 win32Implementation;
        private ProcessesImpl processesImplementation;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            logger = new NWILoggerImpl(vm);

            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                logger.Log($"An unhandled exception occurred - {e.ExceptionObject}");
            };

            // The check is a case-insensitive substring test, so "--Runtime-Version=x" also
            // passes; a missing argument throws before anything connects.
            if (!e.Args.Any(x => x.ToLower().Contains("runtime-version")))
            {
                throw new Exception("runtime version argument is required");
            }
            if (!e.Args.Any(x => x.ToLower().Contains("channel-name")))
            {
                throw new Exception("channel-name argument is required.");
            }
            if (!e.Args.Any(x => x.ToLower().Contains("connection-uuid")))
            {
                throw new Exception("connection-uuid argument is required.");
            }
            // Takes the text after the first '=', e.g. "runtime-version=abc" gives "abc"; an
            // argument with no '=' makes Split return one element and [1] throws
            // IndexOutOfRangeException.
            string runtimeVersion = e.Args.First(x => x.ToLower().Contains("runtime-version")).Split('=')[1];
            string channelName = e.Args.First(x => x.ToLower().Contains("channel-name")).Split('=')[1];
            // A flag: its mere presence turns rescue on, and no value is read.
            bool rescueOnDisplayChange = e.Args.Any(x => x.ToLower().Contains("rescue-on-display-change"));
            
            // FindResource throws if no resource has this key.
            icon = (TaskbarIcon)FindResource("NotificationIcon");
            icon.ForceCreate(false);
            icon.DataContext = vm;
            string uuid = e.Args.First(x => x.ToLower().Contains("connection-uuid")).Split('=')[1];

            this.channelName = channelName;
            var opts = new RuntimeOptions
            {
                Version = runtimeVersion,
                UUID = uuid
            };
            win32Implementation = new Win32();
            processesImplementation = new ProcessesImpl();
            // Set up before connecting, so it is ready before any topic handler can run.
            ApplicationLauncherFactory.Initialise(processesImplementation);
            runtime = Runtime.GetRuntimeInstance(opts);
            logger.Log("Connecting to runtime version " + runtimeVersion + "...");
            // Everything that needs the connected runtime is built inside this callback, so
            // neither topic exists until the connection succeeds.
            runtime.Connect(async () =>
            {
                var layoutMonitor = new ScreenLayoutMonitorImpl(this.runtime.System);

                logger.Log("NWI provider started and connected to runtime version " + runtimeVersion + " successfully");
                this.permissions = await this.runtime.GetNativeWindowIntegrationProviderPermissionsAsync();
                // Assigned before the topics are registered below, so their handlers never see a
                // null snapshotManager.
                this.snapshotManager =  new NativeSnapshotManager(
                    this.logger,
                    this.processesImplementation,
                    this.win32Implementation,
                    new ItemRestorer(win32Implementation),
                    new StackedWindowRescuerImpl(rescueOnDisplayChange, layoutMonitor, this.logger),
                    this.permissions.AllowList.ToApplicationConfiguration()
                );

                var provider = runtime.InterApplicationBus.Channel.CreateProvider(channelName);
                provider.ClientConnected += Provider_ClientConnected;
                provider.RegisterTopic<NativeSnapshotConfiguration>("get:snapshot:fragment", () =>
                {
                    NativeSnapshotConfiguration nativeSnapshot = this.snapshotManager.GetNativeSnapshot();
                    logger.Log("get:snapshot:fragment");
                    return nativeSnapshot;
                });
                provider.RegisterTopic<NativeSnapshotConfiguration, IEnumerable<ApiResponse<RestoreItem>>>("apply:snapshot:fragment", nativeSnapshot =>
                {
                    logger.Log("in apply:snapshot:fragment");
                    // The topic delegate returns synchronously, so .Result blocks this handler
                    // until the restore task completes.
                    return snapshotManager.RestoreNativeSnapshot(nativeSnapshot).Result;
                });
                // Opened only after both topics are registered, so a connecting client can reach
                // both.
                await provider.OpenAsync();
                logger.Log("Provider open waiting for platform connections...");
            });
        }

        protected override void OnExit(ExitEventArgs e)
        {
            icon.Dispose();
            base.OnExit(e);
        }

        private void Provider_ClientConnected(object sender, ChannelConnectedEventArgs e)
        {
            // Each check below throws, so a client gets through only if all of them pass.
            if (e.Payload["libVersion"] == null)
            {
                throw new Exception("Improper payload. Are you using the correct version of the library and provider?");
            }

            string providerLibVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(3);

            // Maintaining versions between provider and library
            if (e.Payload["libVersion"].ToString() != providerLibVersion)
            {
                throw new Exception($"Version mismatch: Provider Version {providerLibVersion} Library Version: {e.Payload["libVersion"]}");
            }
            if (permissions == null)
            {
                throw new Exception("Unauthorized access. Permissions not enabled.");
            }
            if (e.Client.ChannelName != channelName)
            {
                throw new Exception("Unauthorized access from channel with name " + e.Client.ChannelName);
            }

            // Only the endpoint whose uuid matches the one recorded as having started the provider
            // is accepted.
            if (e.Client.RemoteEndpoint.Uuid != permissions.StartedBy)
            {
                throw new Exception("this uuid is not authorized to connect to this provider " + JsonConvert.SerializeObject(permissions));
            }
            logger.Log(e.Client.ChannelName + " connected");
        }
    }
}
