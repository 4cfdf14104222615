using System;
using System.Linq;
using System.Text.RegularExpressions;
using Jint;
using JsJson = Jint.Native.Json.JsonSerializer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RuntimeStandIn
{
    /// <summary>
    /// The web contents actions, on a window or a view ({windowUUID, windowName} or {uuid, name}):
    /// pages and their history, scripts (Jint, a context per page), focus, search, printing, devtools.
    /// </summary>
    static class WebContentsActions
    {
        const string Printer = "RuntimeStandIn printer";
        static readonly string[] StopFindActions = { "clearSelection", "keepSelection", "activateSelection" };
        static int findRequests;

        internal static void Register()
        {
            Entities.On("execute-javascript-in-window", payload => Evaluate(ContentsOf(payload), (string)payload["javascript"]));
            Entities.On("get-zoom-level", payload => ContentsOf(payload).ZoomLevel);
            Entities.On("navigate-window", payload =>
            {
                Navigate(ContentsOf(payload), (string)payload["url"]);
                return null;
            });
            Entities.On("navigate-back", payload =>
            {
                var contents = ContentsOf(payload);
                if (contents.Position == 0)
                    throw new StandInException($"{contents.Uuid}/{contents.Name} has no earlier page");
                contents.Position--;
                contents.Show();
                return null;
            });
            // A page of the stand-in loads at once: no navigation is ever in progress.
            Entities.On("stop-window-navigation", payload =>
            {
                ContentsOf(payload);
                return null;
            });
            Entities.On("reload-window", payload =>
            {
                ContentsOf(payload).Show();
                return null;
            });
            Entities.On("print", payload =>
            {
                ContentsOf(payload);
                var device = (string)(payload["printOptions"] as JObject)?["deviceName"];
                if (!string.IsNullOrEmpty(device) && device != Printer)
                    throw new StandInException($"No printer named {device}");
                return null;
            });
            Entities.On("get-printers", payload =>
            {
                ContentsOf(payload);
                return new JObject { ["name"] = Printer, ["description"] = "The stand-in's only printer" };
            });
            Entities.On("find-in-page", payload =>
            {
                ContentsOf(payload);
                var term = (string)payload["searchTerm"];
                if (string.IsNullOrEmpty(term))
                    throw new StandInException("find-in-page needs a searchTerm");
                // Only counts requests and returns the count as the request id; no page text is
                // searched.
                return ++findRequests;
            });
            Entities.On("stop-find-in-page", payload =>
            {
                ContentsOf(payload);
                var action = (string)payload["action"];
                if (!StopFindActions.Contains(action))
                    throw new StandInException($"stop-find-in-page action must be one of {string.Join(", ", StopFindActions)}, not {action}");
                return null;
            });
            Entities.On("focus-window", payload =>
            {
                var contents = ContentsOf(payload);
                Entities.Emit(contents is View view ? ViewActions.EventOf(view, "focused") : Entities.Event("window", "focused", contents.Uuid, contents.Name), false);
                return null;
            });
            Entities.On("show-developer-tools", payload =>
            {
                // Only checks that the window or view exists; no developer tools open.
                ContentsOf(payload);
                return null;
            });
        }

        static Contents ContentsOf(JObject payload)
        {
            var uuid = (string)(payload["windowUUID"] ?? payload["uuid"]);
            var name = (string)(payload["windowName"] ?? payload["name"]);
            return (Contents)Entities.Windows.FirstOrDefault(w => w.Uuid == uuid && w.Name == name)
                ?? Entities.Views.FirstOrDefault(v => v.Uuid == uuid && v.Name == name)
                ?? throw new StandInException($"No window or view {uuid}/{name}");
        }

        /// <summary>Loads the url unless the content navigation rules (the contents' or else its application's) reject it.</summary>
        static void Navigate(Contents contents, string url)
        {
            if (string.IsNullOrEmpty(url))
                throw new StandInException("navigate-window needs a url");
            var rules = contents.Options["contentNavigation"] as JObject
                ?? Entities.Apps.FirstOrDefault(a => a.Uuid == contents.Uuid)?.Options["contentNavigation"] as JObject;
            if (rules != null && ((rules["whitelist"] is JArray allowed && !allowed.Any(p => Matches(url, (string)p)))
                || (rules["blacklist"] is JArray blocked && blocked.Any(p => Matches(url, (string)p)))))
            {
                var e = contents is View view ? ViewActions.EventOf(view, "navigation-rejected") : Entities.Event("window", "navigation-rejected", contents.Uuid, contents.Name);
                e["url"] = url;
                Entities.Emit(e, false);
                throw new StandInException($"Navigation to {url} is rejected by the content navigation rules");
            }
            contents.Load(url);
        }

        /// <summary>Matches a url pattern where * stands for any text.</summary>
        static bool Matches(string url, string pattern)
        {
            return Regex.IsMatch(url, "^" + Regex.Escape(pattern ?? "").Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase);
        }

        /// <summary>Evaluates the script in the page's context; the result comes back as JSON (undefined as null).</summary>
        static JToken Evaluate(Contents contents, string script)
        {
            if (contents.Script == null)
            {
                contents.Script = new Engine(options => options.TimeoutInterval(TimeSpan.FromSeconds(10)));
                contents.Script.Execute($"var window = globalThis; var location = {{ href: {JsonConvert.ToString(contents.Url)} }};");
            }
            try
            {
                var json = new JsJson(contents.Script).Serialize(contents.Script.Evaluate(script ?? ""));
                return json.IsUndefined() ? null : JToken.Parse(json.AsString());
            }
            catch (Exception e)
            {
                throw new StandInException(e.Message);
            }
        }
    }
}
