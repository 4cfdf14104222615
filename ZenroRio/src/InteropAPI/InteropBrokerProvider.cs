using Newtonsoft.Json.Linq;
using ZenroRio;
using ZenroRio.Api.Chromium;
using ZenroRio.InteropAPI;
using ZenroRio.Messaging;
using System.Collections.Concurrent;

namespace ZenroRio.InteropAPI
{
    /// <summary>
    /// This interface allows development of comprehensive brokers. Your provider can make and enforce runtime decisions about 
    /// what incoming connections to allow, and what application behaviors are enabled.
    /// </summary>
    /// <remarks>
    /// <para>See the Interop API documentation for details.</para>
    /// </remarks>
    public interface InteropBrokerProvider
    {
        /// <summary>
        /// Informs GalnoDex interop whether a given client identity is allowed to connect. 
        /// </summary>
        /// <param name="clientIdentity">A <see cref="ChannelEndpoint"/> object containing identity details of the connecting application
        /// (see <see cref="ChannelEndpoint.Uuid"/> and <see cref="ChannelEndpoint.WindowName"/>).
        /// </param>
        /// <param name="connectionPaylod">A JToken object supplying the payload sent by the software attempting to connect.
        /// </param>
        /// <returns>
        /// True if the application should be allowed to connect, else false.
        /// </returns>
        bool IsConnectionAuthorized(ChannelEndpoint clientIdentity, JToken connectionPaylod);

        /// <summary>
        /// Supplies a list of context groups and their corresponding color. 
        /// </summary>
        /// <returns>
        /// An array of <see cref="ContextGroupInfo"/> containing context group names and their corresponding visual color.
        /// </returns>
        /// <remarks>
        /// When using a custom InteropBroker.RegisterProvider implementation, if more context groups are added to 
        /// the settings than the ones provided via the RegisterProvider callback, they won’t be considered a true 
        /// context groups but just a set of channels that will behave as context groups.
        /// </remarks>
        ContextGroupInfo[] GetContextGroups();
    }
}
