using System.Linq;
using Newtonsoft.Json.Linq;

namespace RuntimeStandIn
{
    /// <summary>Views: each is (uuid, name), shown in one window (its target) as a component of that window's layout.</summary>
    static class ViewActions
    {
        internal static void Register()
        {
            Entities.On("attach-view", payload =>
            {
                Attach(ViewOf(payload["viewIdentity"]), Entities.WindowOf(payload["target"]));
                return null;
            });
            Entities.On("destroy-view", payload =>
            {
                Destroy(ViewOf(payload["viewIdentity"]));
                return null;
            });
            // target is the uuid of the application the view belongs to; the options may name its window.
            Entities.On("create-view", payload =>
            {
                var options = payload["viewCreationOptions"]?.DeepClone() as JObject ?? new JObject();
                var app = Entities.AppOf((string)payload["target"]);
                var window = options["target"] is JObject target ? Entities.WindowOf(target) : Platforms.WindowFor(app);
                return Create(app.Uuid, options, window).Identity;
            });
            Entities.On("get-view-window", payload => ViewOf(payload).Target.Identity);
        }

        internal static View ViewOf(JToken identity)
        {
            var uuid = (string)identity?["uuid"];
            var name = (string)identity?["name"];
            return Entities.Views.FirstOrDefault(v => v.Uuid == uuid && v.Name == name) ?? throw new StandInException($"No view {uuid}/{name}");
        }

        /// <summary>Creates a view named as its options say (a new name when they have none) and adds it to the window's layout.</summary>
        internal static View Create(string uuid, JObject options, Window window)
        {
            var name = (string)options["name"];
            if (string.IsNullOrEmpty(name))
                options["name"] = Entities.NewName("view");
            else if (Entities.Taken(uuid, name))
                throw new StandInException($"{uuid} already has a window or view named {name}");
            if (window.Layout == null)
                throw new StandInException($"Window {window.Uuid}/{window.Name} has no layout to hold a view");
            var view = New(uuid, options, window);
            Layouts.Add(window, view);
            return view;
        }

        /// <summary>A view of the window, whose layout already holds it.</summary>
        internal static View New(string uuid, JObject options, Window window)
        {
            var view = new View { Uuid = uuid, Name = (string)options["name"], Options = options, Target = window };
            options["target"] = window.Identity;
            view.Load((string)options["url"] ?? "about:blank");
            Entities.Views.Add(view);
            Entities.Emit(EventOf(view, "created"), false);
            return view;
        }

        static void Attach(View view, Window window)
        {
            if (window.Layout == null)
                throw new StandInException($"Window {window.Uuid}/{window.Name} has no layout to hold a view");
            if (view.Target == window)
                return;
            var previous = view.Target;
            Layouts.Remove(view);
            view.Target = window;
            view.Options["target"] = window.Identity;
            Layouts.Add(window, view);
            var e = EventOf(view, "target-changed");
            e["previousTarget"] = previous.Identity;
            Entities.Emit(e, false);
        }

        internal static void Destroy(View view)
        {
            Layouts.Remove(view);
            Entities.Views.Remove(view);
            Entities.Emit(EventOf(view, "destroyed"), false);
        }

        /// <summary>A view event: topic view, the view's identity, and the window it is in as target.</summary>
        internal static JObject EventOf(View view, string type)
        {
            var e = Entities.Event("view", type, view.Uuid, view.Name);
            e["target"] = view.Target.Identity;
            return e;
        }
    }
}
