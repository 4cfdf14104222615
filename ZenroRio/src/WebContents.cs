using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;

namespace ZenroRio
{
    /// <summary>
    /// Each instance is bound to one window identity and to the runtime's connection, both captured
    /// at construction and never changed afterwards.
    /// </summary>
    public abstract class WebContents
    {
        private PlatformAPI.Identity identity;
        private DesktopConnectionInternal connection;

        public WebContents(Runtime runtime, PlatformAPI.Identity identity)
        {
            // The connection is read once here, so runtime must be non-null; later changes to
            // runtime.DesktopConnectionInternal are not picked up by this instance.
            this.connection = runtime.DesktopConnectionInternal;
            this.identity = identity;
        }

        /// <summary>
        /// Execute the given JavaScript code in the context of the current page.
        /// </summary>
        /// <param name="jsCode">Code to be executed</param>
        /// <returns>The result of evaluating the given code</returns>
        public Task<object > ExecuteJavascriptAsync(String jsCode)
        {
            // The payload carries windowUUID, windowName and the script text.
            var payload = new { windowUUID = this.identity.UUID, windowName = this.identity.Name, javascript = jsCode };
            return this.connection.SendActionAsync<object >("execute-javascript-in-window", payload, this);
        }

        /// <summary>
        /// Get the current zoom factor.
        /// </summary>
        /// <returns>Gets the zoom factor of the target view.</returns>
        public Task<int> GetZoomLevelAsync()
        {
            // The identity field is sent as it is, not in the windowUUID/windowName shape that the
            // other payloads use.
            return this.connection.SendActionAsync<int>("get-zoom-level", identity, this);
        }

        /// <summary>
        /// Navigates the window to a provided URL
        /// </summary>
        /// <param name="url">The DNS-resolvable URL to navigate the window to</param>
        /// <returns>
        /// A task that contains the result of navigating the window
        /// </returns>
        public Task NavigateAsync(String url)
        {
            var payload = new { windowUUID = this.identity.UUID, windowName = this.identity.Name, url = url };
            return this.connection.SendActionAsync<Task>("navigate-window", payload, this);
        }

        /// <summary>
        /// Navigates the window backwards one level
        /// </summary>
        /// <returns>
        /// A task that contains the result of navigating the window
        /// </returns>
        public Task NavigateBackAsync()
        {
            // As in GetZoomLevelAsync, the identity field object is the payload.
            return this.connection.SendActionAsync<Task>("navigate-back", identity, this);
        }

        /// <summary>
        /// Stops navigation of the window
        /// </summary>
        /// <returns>
        /// A task that contains the result of stopping the window's navigation
        /// </returns>
        public Task StopNavigationAsync()
        {
            return this.connection.SendActionAsync<Task>("stop-window-navigation", identity, this);
        }

        /// <summary>
        /// Reloads the visible page. If 'location.reload()' is called following
        /// the call to {@link window#reload}, the page will be reloaded again
        /// </summary>
        /// <returns>
        /// A task that contains the result of reloading the window
        /// </returns>
        public Task ReloadAsync(bool ignoreCache = false)
        {
            // ignoreCache is always present in the payload and is false when the caller omits it.
            var payload = new { windowUUID = this.identity.UUID, windowName = this.identity.Name, ignoreCache = ignoreCache };
            return this.connection.SendActionAsync<Task>("reload-window", payload, this);
        }

        /// <summary>
        /// Prints the window's page as it is displayed in the underlying Chromium instance.
        /// </summary>
        /// <param name="options">Customized print options</param>
        /// <returns>
        /// A task that contains the result of ordering printing of the page
        /// </returns>
        public Task PrintAsync(PrintOptions options)
        {
           
            var payload = new { windowUUID = this.identity.UUID, windowName = this.identity.Name, printOptions = options };
            return this.connection.SendActionAsync<Task>("print", payload, this);
        }

        /// <summary>
        /// Searches for a term in the page
        /// </summary>
        /// <param name="searchTerm">Term to search for in the page</param>
        /// <param name="options">Options for navigating around the matched term in the page</param>
        /// <returns>
        /// A task that contains the result of navigating to a match in the page
        /// </returns>
        public Task FindInPageAsync(String searchTerm, FindInPageOptions options = null)
        {
            // options defaults to null and is passed through unchanged alongside the search term.
            var payload = new { windowUUID = this.identity.UUID, windowName = this.identity.Name, searchTerm = searchTerm, options = options };
            return this.connection.SendActionAsync<Task>("find-in-page", payload, this);
        }


        /// <summary>
        /// Stops finding in the page
        /// </summary>
        /// <returns>
        /// A task that contains the result of stopping the page search
        /// </returns>
        public Task StopFindInPageAsync(String action)
        {
            // The action string goes into the payload verbatim; this method does not check it.
            var payload = new { windowUUID = this.identity.UUID, windowName = this.identity.Name, action = action };
            return this.connection.SendActionAsync<Task>("stop-find-in-page", payload,  this);
        }

        /// <summary>
        /// Returns info on the available printers
        /// </summary>
        /// <returns>
        /// A task containing the list of available printers
        /// </returns>
        public Task<PrinterInfo> GetPrintersAsync()
        {
            var payload = new { windowUUID = this.identity.UUID, windowName = this.identity.Name };
            return this.connection.SendActionAsync<PrinterInfo>("get-printers", payload, this);
        }

        /// <summary>
        /// Focuses the window on the desktop. This method can be used to bring
        /// windows forward and to focus them. Emits the 'focused' event.
        /// </summary>
        /// <param name="emitSynthFocused">
        /// Optionally emit 'disabled-frame-*focused' events. 'disabled-frame-*'
        /// events are emitted for windows where FrameView is not supported.
        /// E.g. OSX
        /// </param>
        /// <returns>
        /// A task that will contain the gained/lost focus actions of the windows
        /// that gained/lost focus as a result of the api call
        /// </returns>
        public Task FocusAsync(bool emitSynthFocused = true)
        {
            // The send runs on a pool thread through sendAction rather than SendActionAsync. The
            // returned task finishes once that call returns, and no reply value is read here.
            return Task.Run(() =>
            {

                var payload = new { windowUUID = this.identity.UUID, windowName = this.identity.Name, emitSynthFocused = emitSynthFocused };
                // The anonymous payload is turned into a JObject first because sendAction takes
                // JSON, not an arbitrary object.
                this.connection.sendAction("focus-window", JObject.FromObject(payload));
            });
        }

        /// <summary>
        /// Displays the developer tools for this window in a separate window
        /// </summary>
        public Task ShowDeveloperToolsAsync()
        {
            return this.connection.SendActionAsync<Task>("show-developer-tools", identity, this);
        }

    }
}
