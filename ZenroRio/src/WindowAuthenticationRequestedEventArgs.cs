/*
 * Parses a basic-auth request's details from runtime JSON and, after deserialization, links them
 * to the requesting window so client code can answer through IAuthenticationRequest.
 */
using Newtonsoft.Json;
using ZenroRio.Security;
using System;

namespace ZenroRio
{
    /// <summary>
    /// EventArgs class for the basic-auth-requested event.
    /// </summary>
    public class WindowAuthenticationRequestedEventArgs : WindowEventArgs
    {
        /// <summary>
        /// Answers go back through the window: Authenticate passes the credentials with a false
        /// cancel flag, Cancel passes nulls with true.
        /// </summary>
        private class AuthenticationRequestInternal : IAuthenticationRequest
        {
            public Window RequestingWindow { get; set; }

            public string Host { get; set; }
            public bool IsProxy { get; set; }
            public int Port { get; set; }
            public string Realm { get; set; }
            public string Scheme { get; set; }

            public void Authenticate(string username, string password)
            {
                this.RequestingWindow.Authenticate(username, password, false);
            }

            public void Cancel()
            {
                RequestingWindow.Authenticate(null, null, true);
            }
        }

        [JsonProperty(PropertyName = "authInfo")]
        private AuthenticationRequestInternal AuthenticationRequestData { get; set; }

        public IAuthenticationRequest AuthenticationRequest
        {
            get
            {
                return AuthenticationRequestData;
            }
        }

        /// <summary>
        /// After deserialization, hands the request data the event's window, which its Authenticate
        /// and Cancel calls use; authInfo must be present in the JSON for this step to run.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized()]
        void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            AuthenticationRequestData.RequestingWindow = this.Window;
        }
    }
}
