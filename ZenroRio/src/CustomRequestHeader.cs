using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZenroRio
{
    /// <summary>
    /// @nodoc
    /// @desc Setting the CustomRequestHeader will instruct the runtime to inject the parsed custom headers into all requests 
    /// made from the runtime. The CustomRequestHeader object will need to be set upon instaitialition of the application and 
    /// will not take affect if it is updated afterwards.
    /// </summary>
    /// <example>
    /// Adding a custom header to all requests made to url patterns matching https://www.foo.com/ with key as foo and value as a UUID:
    ///
    /// <code>
    /// 
    /// public void InitializeApp()
    /// {
    ///     var applicationConfiguration = new ApplicationOptions("ad.Name", "application-with-cutom-request-header", "http://localhost/public.html")
    ///     {
    ///         CustomRequestHeader = new CustomRequestHeader
    ///         {
    ///             UrlPatterns =
    ///             {
    ///                 "https://www.foo.com/",
    ///             },
    ///             Headers =
    ///             {
    ///                 new Dictionary&lt;object, object&gt;
    ///                 {
    ///                     { "foo", "738ae9b1-6d34-48d4-af38-e0937a2c7840" },
    ///                 }
    ///             },
    ///         },
    ///     };
    /// 
    ///     Application customRequestHeaderApp = new Application(applicationConfiguration, this.desktop, callback: ar =>
    ///     {
    ///         customRequestHeaderApp.Run();
    ///     }, null);
    /// }
    /// </code>
    /// </example>
    public class CustomRequestHeader
    {
        /// <summary>
        /// urlPatterns (https://www.foo.com/)
        /// </summary>
        [JsonProperty("urlPatterns")]
        public List<string> UrlPatterns { get; } = new List<string>();

        /// <summary>
        /// "headers": [
        ///     { 
        ///         "foo": "738ae9b1-6d34-48d4-af38-e0937a2c7840"
        ///     }
        /// ]
        /// </summary>
        [JsonProperty("headers")]
        public List<Dictionary<object, object>> Headers { get; } = new List<Dictionary<object, object>>();
    }
}
