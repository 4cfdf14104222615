/*
 * Handles the platform actions: it creates a platform from a manifest file, reads a manifest,
 * checks a platform before one of its views closes, and gives the declared
 * NativeWindowIntegrationProvider permissions. Once a platform runs, it answers the topics sent on
 * the platform's custom-frame channel by changing the shared model under Entities.Gate. Start
 * opens the channel, the provider window and the first windows. Each platform window gets a
 * layout, a view for each of its components and a layout-ready event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RuntimeStandIn
{
    /// <summary>
    /// Platforms: applications whose provider window (named after their uuid) provides the channel
    /// custom-frame-&lt;uuid&gt;; their manifests; and the permissions they declare.
    /// </summary>
    static class Platforms
    {
        const string Nwip = "NativeWindowIntegrationProvider";

        internal static void Register()
        {
            Entities.On("create-application-from-manifest", payload =>
            {
                var url = (string)payload["manifestUrl"];
                var manifest = ReadManifest(url);
                var options = manifest["platform"]?.DeepClone() as JObject ?? throw new StandInException($"The manifest {url} has no platform");
                options["isPlatformController"] = true;
                var app = Entities.AddApp(options);
                if (manifest["snapshot"] is JObject snapshot)
                    app.Snapshot = snapshot;
                return new JObject { ["uuid"] = app.Uuid };
            });
            Entities.On("get-application-manifest", payload =>
            {
                var manifest = ReadManifest((string)payload["manifestUrl"]);
                return manifest["snapshot"] as JObject ?? manifest;
            });
            // Sent with the platform's identity before the platform closes a view over its channel.
            Entities.On("platform-close-view", payload =>
            {
                var app = Entities.AppOf((string)payload["uuid"]);
                if (!app.IsPlatform || !app.Running)
                    throw new StandInException($"{app.Uuid} is not a running platform");
                return null;
            });
            // The section of the latest running platform that declared one, with that platform as its starter.
            Entities.On("get-permissions", payload =>
            {
                foreach (var app in Entities.Apps.Where(a => a.IsPlatform && a.Running).Reverse())
                {
                    var section = (app.Options["permissions"] as JObject)?.Properties()
                        .FirstOrDefault(p => string.Equals(p.Name, Nwip, StringComparison.OrdinalIgnoreCase))?.Value as JObject;
                    if (section == null)
                        continue;
                    var permissions = (JObject)section.DeepClone();
                    permissions["startedBy"] = app.Uuid;
                    return new JObject { [Nwip] = permissions };
                }
                throw new StandInException($"No running platform declared {Nwip} permissions");
            });
        }

        /// <summary>
        /// Starts the platform: its channel, platform-api-ready, its provider window, then each of its
        /// windows (the snapshot's, or one from defaultWindowOptions) with its views and layout-ready.
        /// The start's events wait for their first subscriber.
        /// </summary>
        internal static void Start(App app)
        {
            Host.ProvideChannel(app.ChannelName, new Identity(app.Uuid, app.Uuid), (topic, payload, sender) => Dispatch(app, topic, payload as JObject ?? new JObject()));
            app.Running = true;
            Entities.Emit(Entities.Event("application", "platform-api-ready", app.Uuid, null), true);
            Entities.OpenWindow(app, new JObject { ["name"] = app.Uuid, ["url"] = (string)app.Options["providerUrl"] }, true);
            var windows = (app.Snapshot?["windows"] as JArray)?.OfType<JObject>().ToList();
            if (windows == null || windows.Count == 0)
                windows = new List<JObject> { DefaultWindowOptions(app) };
            foreach (var options in windows)
                OpenWindow(app, (JObject)options.DeepClone(), true);
        }

        static Task<JToken> Dispatch(App app, string topic, JObject payload)
        {
            lock (Entities.Gate)
            {
                if (!app.Running)
                    throw new StandInException($"Platform {app.Uuid} is not running");
                return Task.FromResult(topic switch
                {
                    "apply-snapshot" => ApplySnapshot(app, payload),
                    "get-snapshot" => new JObject { ["windows"] = new JArray(WindowsOf(app).Select(Entities.OptionsOf)) },
                    "quit" => Quit(app),
                    "create-view-container" => CreateContainer(app, payload),
                    "create-view" => CreateView(app, payload),
                    "close-view" => CloseView(payload),
                    "replace-layout" => ReplaceLayout(payload),
                    "get-frame-snapshot" => Layouts.Current(LaidOut(payload["identity"])),
                    "apply-preset-layout" => ApplyPreset(payload),
                    _ => throw new StandInException($"No topic {topic}")
                });
            }
        }

        /// <summary>Opens the snapshot's windows, first closing the open ones unless told not to (those with autoShow false stay).</summary>
        static JToken ApplySnapshot(App app, JObject payload)
        {
            var windows = (payload["snapshot"]?["windows"] as JArray)?.OfType<JObject>().ToList();
            if (windows == null || windows.Count == 0)
                throw new StandInException("apply-snapshot needs a snapshot with windows");
            if ((bool?)(payload["options"] as JObject)?["closeExistingWindows"] ?? true)
            {
                foreach (var window in WindowsOf(app).Where(w => (bool?)w.Options["autoShow"] != false).ToList())
                    Entities.CloseWindow(window);
            }
            foreach (var options in windows)
                OpenWindow(app, (JObject)options.DeepClone(), false);
            return null;
        }

        static JToken Quit(App app)
        {
            Entities.CloseApp(app);
            return null;
        }

        static JToken CreateContainer(App app, JObject options)
        {
            var name = (string)options["name"];
            if (!string.IsNullOrEmpty(name) && Entities.Taken(app.Uuid, name))
                throw new StandInException($"Platform {app.Uuid} already has a window or view named {name}");
            return new JObject { ["identity"] = OpenWindow(app, (JObject)options.DeepClone(), false).Identity };
        }

        /// <summary>A view in the target window, or with no target in a window of the platform.</summary>
        static JToken CreateView(App app, JObject payload)
        {
            var options = payload["options"]?.DeepClone() as JObject ?? new JObject();
            var target = payload["target"] as JObject ?? options["target"] as JObject;
            var window = target != null ? Entities.WindowOf(target) : WindowFor(app);
            return new JObject { ["identity"] = ViewActions.Create(app.Uuid, options, window).Identity };
        }

        static JToken CloseView(JObject payload)
        {
            ViewActions.Destroy(ViewActions.ViewOf(payload["viewIdentity"]));
            return null;
        }

        static JToken ReplaceLayout(JObject payload)
        {
            var window = LaidOut(payload["identity"]);
            var layout = (payload["options"] as JObject)?["layout"] as JObject ?? throw new StandInException("replace-layout needs options with a layout");
            window.Options["layout"] = layout.DeepClone();
            Layouts.SyncViews(window);
            return null;
        }

        static JToken ApplyPreset(JObject payload)
        {
            var window = LaidOut(payload["identity"]);
            Layouts.Preset(window.Layout, (string)(payload["presetOptions"] as JObject)?["presetType"]);
            return null;
        }

        /// <summary>Opens a platform window: a new name when it has none or a taken one, an empty layout when it has none, a view per component.</summary>
        static Window OpenWindow(App app, JObject options, bool sticky)
        {
            var name = (string)options["name"];
            if (string.IsNullOrEmpty(name) || Entities.Taken(app.Uuid, name))
                options["name"] = Entities.NewName("window");
            if (!(options["layout"] is JObject))
                options["layout"] = Layouts.Empty();
            var window = Entities.OpenWindow(app, options, sticky);
            Layouts.SyncViews(window);
            var ready = Entities.Event("window", "layout-ready", window.Uuid, window.Name);
            ready["views"] = new JArray(Entities.Views.Where(v => v.Target == window).Select(v => new JObject { ["success"] = true, ["viewIdentity"] = v.Identity }));
            Entities.Emit(ready, sticky);
            return window;
        }

        /// <summary>The window a view goes to when none is named: the platform's first, or a new one.</summary>
        internal static Window WindowFor(App app)
        {
            return WindowsOf(app).FirstOrDefault(w => w.Layout != null) ?? OpenWindow(app, DefaultWindowOptions(app), false);
        }

        static JObject DefaultWindowOptions(App app)
        {
            return app.Options["defaultWindowOptions"]?.DeepClone() as JObject ?? new JObject();
        }

        /// <summary>The platform's windows, its provider window excepted.</summary>
        static IEnumerable<Window> WindowsOf(App app)
        {
            return Entities.Windows.Where(w => w.Uuid == app.Uuid && w.Name != app.Uuid);
        }

        static Window LaidOut(JToken identity)
        {
            var window = Entities.WindowOf(identity);
            return window.Layout != null ? window : throw new StandInException($"Window {window.Uuid}/{window.Name} has no layout");
        }

        /// <summary>Reads the JSON manifest at a path or file: URL.</summary>
        static JObject ReadManifest(string url)
        {
            if (string.IsNullOrEmpty(url))
                throw new StandInException("No manifestUrl given");
            try
            {
                var path = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
                return JObject.Parse(File.ReadAllText(path));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException || e is UriFormatException || e is ArgumentException || e is NotSupportedException)
            {
                throw new StandInException($"Could not read the manifest {url}: {e.Message}");
            }
        }
    }
}
