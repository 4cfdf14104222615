using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jint;
using Newtonsoft.Json.Linq;

namespace RuntimeStandIn
{
    /// <summary>An application: created from its options (a platform when isPlatformController is true), then run.</summary>
    class App
    {
        public string Uuid;
        public JObject Options;
        public JObject Snapshot; // a platform's windows at start: the manifest's snapshot, or options.snapshot
        public bool IsPlatform;
        public bool Running;
        public string ChannelName => "custom-frame-" + Uuid;
    }

    /// <summary>What windows and views share: options, the pages they went through and a script context.</summary>
    abstract class Contents
    {
        public string Uuid;
        public string Name;
        public JObject Options;
        public List<string> History = new();
        public int Position = -1;
        public Engine Script; // the current page's script context; a new page gets a new one
        public int ZoomLevel { get; } // no action of the library sets a zoom: pages stay at level 0

        public string Url => History[Position];
        public JObject Identity => Entities.IdentityOf(Uuid, Name);

        /// <summary>Loads <paramref name="url"/> as a new page after the current one.</summary>
        public void Load(string url)
        {
            History.RemoveRange(Position + 1, History.Count - Position - 1);
            History.Add(url);
            Position++;
            Show();
        }

        /// <summary>The current page is (re)loaded: its script context starts anew.</summary>
        public void Show()
        {
            Options["url"] = Url;
            Script = null;
        }
    }

    class Window : Contents
    {
        public int NativeId;
        public JObject Layout => Options["layout"] as JObject; // platform windows only
    }

    class View : Contents
    {
        public Window Target;
    }

    /// <summary>
    /// The stand-in's model of applications, windows and views, and the handlers of their actions.
    /// Handlers run concurrently: every one works on the model under <see cref="Gate"/>.
    /// </summary>
    static class Entities
    {
        internal static readonly object Gate = new();
        internal static readonly List<App> Apps = new();
        internal static readonly List<Window> Windows = new(); // open windows, in creation order
        internal static readonly List<View> Views = new();
        static int nativeIds;
        static int names;

        public static void Register()
        {
            On("create-application", CreateApplication);
            On("run-application", payload => { Run(AppOf((string)payload["uuid"])); return null; });
            On("close-application", payload => { CloseApp(AppOf((string)payload["uuid"])); return null; });
            On("get-child-windows", payload =>
            {
                var app = AppOf((string)payload["uuid"]);
                return new JArray(Windows.Where(w => w.Uuid == app.Uuid && w.Name != app.Uuid).Select(w => w.Identity));
            });
            On("create-child-window", payload =>
            {
                var app = AppOf((string)payload["uuid"]);
                var options = payload["options"]?.DeepClone() as JObject ?? new JObject();
                var name = (string)options["name"];
                if (string.IsNullOrEmpty(name))
                    options["name"] = name = NewName("window");
                if (Taken(app.Uuid, name))
                    throw new StandInException($"Application {app.Uuid} already has a window or view named {name}");
                return OpenWindow(app, options, false).Identity;
            });
            On("get-window-views", payload =>
            {
                var window = WindowOf(payload);
                return new JArray(Views.Where(v => v.Target == window).Select(v => v.Identity));
            });
            On("get-window-options", payload => OptionsOf(WindowOf(payload)));
            On("close-window", payload => { CloseWindow(WindowOf(payload)); return null; });
            On("get-window-native-id", payload => WindowOf(payload).NativeId);
            // No window of the stand-in ever asks for credentials: the answer is taken for a window that exists.
            On("window-authenticate", payload => { WindowOf(payload); return null; });
            On("parent-window-move-start-calibration", payload => { WindowOf(payload); return null; });
            On("parent-window-moved-calibration", payload => { WindowOf(payload); return null; });

            Platforms.Register();
            ViewActions.Register();
            WebContentsActions.Register();
        }

        /// <summary>Registers a handler that works on the model under the lock.</summary>
        internal static void On(string action, Func<JObject, JToken> handler)
        {
            Host.On(action, (connection, payload) =>
            {
                lock (Gate) return Task.FromResult(handler(payload));
            });
        }

        static JToken CreateApplication(JObject payload)
        {
            AddApp((JObject)payload.DeepClone());
            return null;
        }

        /// <summary>Adds an application created from <paramref name="options"/> (uuid, name, ...).</summary>
        internal static App AddApp(JObject options)
        {
            var uuid = (string)options["uuid"];
            if (string.IsNullOrEmpty(uuid))
                throw new StandInException("An application needs options with a uuid");
            if (Apps.Any(a => a.Uuid == uuid))
                throw new StandInException($"Application {uuid} already exists");
            var app = new App { Uuid = uuid, Options = options, IsPlatform = (bool?)options["isPlatformController"] == true, Snapshot = options["snapshot"] as JObject };
            Apps.Add(app);
            return app;
        }

        /// <summary>Runs the application: its main window, or a platform's provider window, channel and windows.</summary>
        static void Run(App app)
        {
            if (app.Running)
                throw new StandInException($"Application {app.Uuid} is already running");
            if (app.IsPlatform)
            {
                Platforms.Start(app);
            }
            else
            {
                var options = app.Options["mainWindowOptions"]?.DeepClone() as JObject ?? new JObject();
                options["name"] = app.Uuid;
                app.Running = true;
                OpenWindow(app, options, true);
            }
        }

        internal static void CloseApp(App app)
        {
            foreach (var window in Windows.Where(w => w.Uuid == app.Uuid).Reverse().ToList())
                Close(window);
            if (app.IsPlatform && app.Running)
                Host.CloseChannel(app.ChannelName);
            app.Running = false;
            Apps.Remove(app);
            Emit(AppEvent(app, "closed", null), false);
        }

        /// <summary>Closes the window; its main or provider window closes the whole application.</summary>
        internal static void CloseWindow(Window window)
        {
            if (window.Name == window.Uuid)
                CloseApp(AppOf(window.Uuid));
            else
                Close(window);
        }

        static void Close(Window window)
        {
            foreach (var view in Views.Where(v => v.Target == window).ToList())
                ViewActions.Destroy(view);
            Windows.Remove(window);
            Emit(Event("window", "closed", window.Uuid, window.Name), false);
        }

        /// <summary>Opens a window of <paramref name="app"/> named as its options say, and tells the application's listeners.</summary>
        internal static Window OpenWindow(App app, JObject options, bool sticky)
        {
            var window = new Window { Uuid = app.Uuid, Name = (string)options["name"], Options = options, NativeId = ++nativeIds };
            window.Load((string)options["url"] ?? "about:blank");
            Windows.Add(window);
            Emit(AppEvent(app, "window-created", window.Name), sticky);
            return window;
        }

        /// <summary>The window's options as they are now: its page and, for a platform window, its layout with its views.</summary>
        internal static JObject OptionsOf(Window window)
        {
            var options = (JObject)window.Options.DeepClone();
            if (window.Layout != null)
                options["layout"] = Layouts.Current(window);
            return options;
        }

        internal static App AppOf(string uuid)
        {
            return Apps.FirstOrDefault(a => a.Uuid == uuid) ?? throw new StandInException($"No application {uuid}");
        }

        /// <summary>The window named by an identity ({uuid, name}).</summary>
        internal static Window WindowOf(JToken identity)
        {
            var uuid = (string)identity?["uuid"];
            var name = (string)identity?["name"];
            return Windows.FirstOrDefault(w => w.Uuid == uuid && w.Name == name) ?? throw new StandInException($"No window {uuid}/{name}");
        }

        internal static bool Taken(string uuid, string name)
        {
            return Windows.Any(w => w.Uuid == uuid && w.Name == name) || Views.Any(v => v.Uuid == uuid && v.Name == name);
        }

        /// <summary>A name the stand-in gives a window or view that came without one (or with one already taken).</summary>
        internal static string NewName(string kind)
        {
            return $"internal-generated-{kind}-{++names}";
        }

        internal static JObject IdentityOf(string uuid, string name)
        {
            return new JObject { ["uuid"] = uuid, ["name"] = name };
        }

        internal static JObject Event(string topic, string type, string uuid, string name)
        {
            return new JObject { ["topic"] = topic, ["type"] = type, ["uuid"] = uuid, ["name"] = name };
        }

        static JObject AppEvent(App app, string type, string name)
        {
            return Event("application", type, app.Uuid, name);
        }

        /// <summary>Sends the event; a sticky one waits for its first subscriber when it has none yet.</summary>
        internal static void Emit(JObject e, bool sticky)
        {
            if (sticky)
                Host.StickyEvent(e);
            else
                Host.Event(e);
        }
    }
}
