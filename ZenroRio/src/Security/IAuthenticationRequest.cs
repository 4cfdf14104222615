namespace ZenroRio.Security
{
    /// <summary>
    /// An authentication request raised by the runtime
    /// </summary>
    public interface IAuthenticationRequest
    {
        /// <summary>
        /// The host requesting authentication
        /// </summary>
        string Host { get; }

        /// <summary>
        /// The port of the host
        /// </summary>
        int Port { get; }

        /// <summary>
        /// Whether the request comes from a proxy
        /// </summary>
        bool IsProxy { get; }

        /// <summary>
        /// The authentication realm
        /// </summary>
        string Realm { get; }

        /// <summary>
        /// The authentication scheme
        /// </summary>
        string Scheme { get; }

        /// <summary>
        /// Supplies credentials for the request
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        void Authenticate(string username, string password);

        /// <summary>
        /// Cancels the request
        /// </summary>
        void Cancel();
    }
}
