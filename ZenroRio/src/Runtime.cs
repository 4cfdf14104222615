using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using ZenroRio.Logging;
using ZenroRio.Messaging;
using ZenroRio.PlatformAPI;
using ZenroRio.PlatformAPI.View;
using ZenroRio.PortDiscovery;
using ZenroRio.SnapshotSourceAPI;

namespace ZenroRio
{
    /// <summary>
    /// A runtime this process connects to, one instance per version, security realm and uuid.
    /// It starts the runtime through its launcher, keeps the connection and the wrappers of the
    /// runtime's entities.
    /// </summary>
    /// <remarks>Mind the System property: inside this class write global::System for the namespace.</remarks>
    public partial class Runtime
    {
        private static readonly Logger Logger = LogManager.GetCurrentLogger();
        private static readonly Dictionary<string, Runtime> Instances = new Dictionary<string, Runtime>();

        private readonly RuntimeOptions _options;
        private readonly Dictionary<string, Application> _applications = new Dictionary<string, Application>();
        private readonly Dictionary<Tuple<string, string>, Window> _windows = new Dictionary<Tuple<string, string>, Window>();
        private readonly Dictionary<Tuple<string, string>, PlatformView> _views = new Dictionary<Tuple<string, string>, PlatformView>();
        private readonly Dictionary<string, ExternalApplication> _externalApplications = new Dictionary<string, ExternalApplication>();
        private readonly object _connectLock = new object();
        private SnapshotSource _snapshotSource;
        private bool _connecting;
        private Action _onConnected;

        private Runtime(RuntimeOptions options, string id)
        {
            _options = options;
            DesktopConnectionInternal = new DesktopConnectionInternal(id);
            DesktopConnectionInternal.Disconnected += (sender, e) => Disconnected?.Invoke(this, EventArgs.Empty);
        }

        public static Runtime GetRuntimeInstance(RuntimeOptions options)
        {
            string id = string.Join("|", options.Version, options.SecurityRealm, options.UUID);
            lock (Instances)
            {
                if (!Instances.TryGetValue(id, out var runtime))
                {
                    Instances[id] = runtime = new Runtime(options, id);
                }
                return runtime;
            }
        }

        /// <summary>
        /// Finds a runtime by the id its connection stamps on each event (_runtimeID).
        /// </summary>
        internal static Runtime GetRuntimeInstance(string runtimeId)
        {
            lock (Instances)
            {
                return Instances[runtimeId];
            }
        }

        internal DesktopConnectionInternal DesktopConnectionInternal { get; }

        public bool IsConnected => DesktopConnectionInternal.IsConnected;

        public event EventHandler Connected;

        public event EventHandler Disconnected;

        public InterApplicationBus InterApplicationBus => DesktopConnectionInternal.getInterApplicationBus();

        /// <summary>
        /// Registers snapshot source providers and creates their clients over this runtime's
        /// connection.
        /// </summary>
        public SnapshotSource SnapshotSource
        {
            get
            {
                lock (_applications)
                {
                    return _snapshotSource ?? (_snapshotSource = new SnapshotSource(DesktopConnectionInternal));
                }
            }
        }

        /// <summary>
        /// Starts the runtime through the launcher, discovers it and connects; when the runtime
        /// has accepted this runtime's uuid, raises Connected and calls <paramref name="onConnected"/>.
        /// A runtime already connected or connecting starts nothing new: it calls back at once, or
        /// once the connect under way is done.
        /// </summary>
        public void Connect(Action onConnected)
        {
            bool connected;
            lock (_connectLock)
            {
                connected = IsConnected;
                if (!connected)
                {
                    _onConnected += onConnected;
                    if (_connecting)
                    {
                        return;
                    }
                    _connecting = true;
                }
            }
            if (connected)
            {
                onConnected?.Invoke();
                return;
            }

            PortDiscoveryMode mode = _options.PortDiscoveryMode == PortDiscoveryMode.None ? PortDiscoveryMode.Default : _options.PortDiscoveryMode;
            var discoverers = new List<IPortDiscoverer>();
            // The window class discoverer needs user32.
            if (mode.HasFlag(PortDiscoveryMode.WindowClass) && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                discoverers.Add(new WindowClassDiscoverer(_options));
            }
            if (mode.HasFlag(PortDiscoveryMode.NamedPipes))
            {
                discoverers.Add(new NamedPipeDiscoverer(_options));
            }

            string manifestPath = Path.Combine(Path.GetTempPath(), "ZenroRio-" + Guid.NewGuid() + ".json");
            int discovered = 0;
            EventHandler<RuntimeDiscoveredEventArgs> onDiscovered = async (sender, e) =>
            {
                // The first discoverer to find the runtime wins.
                if (Interlocked.Exchange(ref discovered, 1) == 1)
                {
                    return;
                }
                // The runtime has read its manifest by the time it tells about itself.
                File.Delete(manifestPath);
                try
                {
                    await DesktopConnectionInternal.ConnectAsync(e.RuntimeDiscoveryPayload.Port, _options.UUID).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Logger.Info("Connecting to the runtime failed: " + ex.Message);
                    EndConnecting();
                    return;
                }
                var callbacks = EndConnecting();
                Connected?.Invoke(this, EventArgs.Empty);
                callbacks?.Invoke();
            };
            foreach (var discoverer in discoverers)
            {
                discoverer.RuntimeDiscovered += onDiscovered;
                discoverer.DiscoverRuntime();
            }

            var manifest = new StartUpManifest { RuntimeManifest = new RuntimeManifest { Version = _options.Version, SecurityRealm = _options.SecurityRealm } };
            File.WriteAllText(manifestPath, JsonConvert.SerializeObject(manifest));
            string arguments = string.Join(" ", new[] { $"--config=\"{manifestPath}\"" }.Concat(discoverers.Select(d => d.RuntimeArguments)));
            try
            {
                Process.Start(new ProcessStartInfo(_options.LauncherPath, arguments) { UseShellExecute = false })?.Dispose();
            }
            catch
            {
                // Nothing started: a later Connect starts anew.
                EndConnecting();
                throw;
            }
        }

        /// <summary>
        /// Ends the connect under way and hands over the callbacks that waited for it.
        /// </summary>
        private Action EndConnecting()
        {
            lock (_connectLock)
            {
                var callbacks = _onConnected;
                _onConnected = null;
                _connecting = false;
                return callbacks;
            }
        }

        internal EventMapper GetEventMapper(object sender, string topic, string uuid, string name)
        {
            return new EventMapper(this, sender, topic, uuid, name);
        }

        /// <summary>
        /// A window when a name is given, else the application.
        /// </summary>
        internal IGalnodexEntity GetEntity(string uuid, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return GetApplication(uuid);
            }
            return GetWindow(uuid, name);
        }

        internal Window GetWindow(string uuid, string name)
        {
            return GetOrAdd(_windows, Tuple.Create(uuid, name), () => new Window(uuid, name, this));
        }

        internal Application GetApplication(string uuid)
        {
            return GetOrAdd(_applications, uuid, () => new Application(uuid, this));
        }

        internal Application WrapApplication(string uuid)
        {
            return GetApplication(uuid);
        }

        public ExternalApplication GetExternalApplication(string uuid)
        {
            return GetOrAdd(_externalApplications, uuid, () => new ExternalApplication(uuid, this));
        }

        internal PlatformView GetView(string uuid, string name)
        {
            return GetOrAdd(_views, Tuple.Create(uuid, name), () => new PlatformView(this, new Identity { UUID = uuid, Name = name }));
        }

        internal void ReleaseEntity(IGalnodexEntity entity)
        {
            lock (_applications)
            {
                _externalApplications.Remove(entity.Uuid);
            }
        }

        private TEntity GetOrAdd<TKey, TEntity>(Dictionary<TKey, TEntity> entities, TKey key, Func<TEntity> create)
        {
            lock (_applications)
            {
                if (!entities.TryGetValue(key, out var entity))
                {
                    entities[key] = entity = create();
                }
                return entity;
            }
        }
    }
}
