using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace RuntimeStandIn
{
    /// <summary>
    /// A platform window's layout: {settings, dimensions, labels, content: [items]}, where an item is
    /// a row, column or stack holding items, or a component (a view, named by componentState.name).
    /// </summary>
    static class Layouts
    {
        internal static JObject Empty()
        {
            return new JObject { ["content"] = new JArray(Item("stack")) };
        }

        /// <summary>The window's layout with each component's state taken from its view as it is now.</summary>
        internal static JObject Current(Window window)
        {
            var layout = (JObject)window.Layout.DeepClone();
            foreach (var component in Components(layout).ToList())
            {
                var view = Entities.Views.FirstOrDefault(v => v.Target == window && v.Name == NameOf(component));
                if (view == null)
                    continue;
                var state = (JObject)view.Options.DeepClone();
                state.Remove("target");
                component["componentState"] = state;
            }
            return layout;
        }

        /// <summary>Makes the window's views those its layout's components name: new components get views, views left out are destroyed.</summary>
        internal static void SyncViews(Window window)
        {
            var kept = new List<View>();
            foreach (var component in Components(window.Layout).ToList())
            {
                var state = component["componentState"] as JObject ?? new JObject();
                component["componentState"] = state;
                var name = (string)state["name"];
                var view = Entities.Views.FirstOrDefault(v => v.Target == window && v.Name == name && !kept.Contains(v));
                if (view == null)
                {
                    if (string.IsNullOrEmpty(name) || Entities.Taken(window.Uuid, name))
                        state["name"] = Entities.NewName("view");
                    view = ViewActions.New(window.Uuid, (JObject)state.DeepClone(), window);
                }
                kept.Add(view);
            }
            foreach (var view in Entities.Views.Where(v => v.Target == window && !kept.Contains(v)).ToList())
                ViewActions.Destroy(view);
        }

        /// <summary>Adds the view's component to the window's first stack (or a new one).</summary>
        internal static void Add(Window window, View view)
        {
            var component = new JObject { ["type"] = "component", ["componentName"] = "view", ["componentState"] = new JObject { ["name"] = view.Name } };
            var stack = Items(window.Layout).FirstOrDefault(i => (string)i["type"] == "stack");
            if (stack != null)
            {
                ContentOf(stack).Add(component);
                return;
            }
            var content = ContentOf(window.Layout);
            if (content.Count == 0)
                content.Add(Item("stack", component));
            else
                content[0] = Item("row", content[0], Item("stack", component));
        }

        internal static void Remove(View view)
        {
            if (view.Target?.Layout != null)
                Components(view.Target.Layout).FirstOrDefault(c => NameOf(c) == view.Name)?.Remove();
        }

        /// <summary>Lays the components out again: columns (a row of stacks), rows (a column of stacks), grid (rows of stacks) or tabs (one stack).</summary>
        internal static void Preset(JObject layout, string presetType)
        {
            var components = Components(layout).Select(c => (JToken)c.DeepClone()).ToList();
            var stacks = components.Select(c => (JToken)Item("stack", c)).ToArray();
            var perRow = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(components.Count)));
            var root = presetType switch
            {
                "columns" => Item("row", stacks),
                "rows" => Item("column", stacks),
                "grid" => Item("column", stacks.Chunk(perRow).Select(row => (JToken)Item("row", row)).ToArray()),
                "tabs" => Item("stack", components.ToArray()),
                _ => throw new StandInException($"Unknown preset type {presetType}")
            };
            layout["content"] = new JArray(root);
        }

        static JObject Item(string type, params JToken[] content)
        {
            return new JObject { ["type"] = type, ["content"] = new JArray(content) };
        }

        static JArray ContentOf(JObject item)
        {
            if (!(item["content"] is JArray content))
                item["content"] = content = new JArray();
            return content;
        }

        /// <summary>Every item under <paramref name="item"/> (itself included), in document order.</summary>
        static IEnumerable<JObject> Items(JToken item)
        {
            if (!(item is JObject o))
                yield break;
            yield return o;
            if (o["content"] is JArray content)
            {
                foreach (var child in content.SelectMany(Items))
                    yield return child;
            }
        }

        static IEnumerable<JObject> Components(JObject layout)
        {
            return Items(layout).Where(i => (string)i["type"] == "component");
        }

        static string NameOf(JObject component)
        {
            return (string)(component["componentState"] as JObject)?["name"];
        }
    }
}
