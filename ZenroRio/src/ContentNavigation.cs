using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ZenroRio
{
    /// <summary>
    /// Sets content filter policies for an application.
    /// For example, only allow my application to communicate with *.google.com.
    /// </summary>
    public class ContentNavigation
    {
        /// <summary>
        /// Creates a ContentNavigation instance
        /// </summary>
        [Obsolete("Manual creation of ContentNavigation lists is deprecated. Use appropriate static method or overloaded constructor instead.")]
        public ContentNavigation()
        {
            // Manual creation of ContentNavigation instances should be
            // avoided because the semantics of creating an empty list are contradictory between white- and blacklists.
            // Static constructors enforce the appropriate semantics depending on the use case.
            this.Whitelist = null;
            // Both lists null means neither list is sent to the runtime.
            this.Blacklist = null;
        }

        /// <summary>
        /// Creates a ContentNavigation instance
        /// </summary>
        /// <param name="whitelist">The domain whitelist</param>
        /// <param name="blacklist">The domain blacklist</param>
        public ContentNavigation(IEnumerable<string> whitelist, IEnumerable<string> blacklist)
        {
            // Input sequences are copied into new lists, so later changes to the caller's
            // collections do not affect this instance.
            this.Whitelist = whitelist != null ? new List<string>(whitelist) : null;
            this.Blacklist = blacklist != null ? new List<string>(blacklist) : null;
        }

        /// <summary>
        /// An array of doman names that the application cannot visit. Should not be used with a whitelist.
        /// </summary>
        [JsonProperty(PropertyName = "blacklist", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Blacklist { get; private set; }

        /// <summary>
        /// An array of doman names that the application can visit. Should not be used with a blacklist.
        /// </summary>
        [JsonProperty(PropertyName = "whitelist", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Whitelist { get; private set; }

        /// <summary>
        /// Creates a ContentNavigation instance initialized as an empty blacklist
        /// </summary>
        /// <returns>Returns the new instance</returns>
        public static ContentNavigation CreateBlacklist()
        {
            // An empty list and a null list serialize differently. An empty list is written as [],
            // but a null list is omitted.
            return new ContentNavigation(null, Enumerable.Empty<string>());
        }

        /// <summary>
        /// Creates a ContentNavigation instance initialized with a list of domains that the application should not visit
        /// </summary>
        /// <param name="listItems">The list of domains that the application should not visit</param>
        /// <returns>Returns the new instance</returns>
        public static ContentNavigation CreateBlacklist(IEnumerable<string> listItems)
        {
            return new ContentNavigation(null, listItems);
        }

        /// <summary>
        /// Creates a ContentNavigation instance initialized with a list of domains that the application should not visit
        /// </summary>
        /// <param name="listItems">The list of domains that the application should not visit</param>
        /// <returns>Returns the new instance</returns>
        public static ContentNavigation CreateBlacklist(params string[] listItems)
        {
            return new ContentNavigation(null, listItems);
        }

        /// <summary>
        /// Creates a ContentNavigation instance initialized as an empty whitelist
        /// </summary>
        /// <returns>Returns the new instance</returns>
        public static ContentNavigation CreateWhitelist()
        {
            // An empty whitelist is written as [], unlike null, which is omitted. The runtime may
            // read the empty list as allowing nothing.
            return new ContentNavigation(Enumerable.Empty<string>(), null);
        }

        /// <summary>
        /// Creates a ContentNavigation instance initialized with a list of domains that the application can visit
        /// </summary>
        /// <param name="listItems">The list of domains that the application can visit</param>
        /// <returns>Returns the new instance</returns>
        public static ContentNavigation CreateWhitelist(IEnumerable<string> listItems)
        {
            return new ContentNavigation(listItems, null);
        }

        /// <summary>
        /// Creates a ContentNavigation instance initialized with a list of domains that the application can visit
        /// </summary>
        /// <param name="listItems">The list of domains that the application can visit</param>
        /// <returns>Returns the new instance</returns>
        public static ContentNavigation CreateWhitelist(params string[] listItems)
        {
            return new ContentNavigation(listItems, null);
        }
    }
}
