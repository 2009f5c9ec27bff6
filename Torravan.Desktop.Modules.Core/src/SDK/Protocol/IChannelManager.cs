using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;

namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    /// <summary>
    /// Hands out client channels per caller and releases them by channel and caller name.
    /// </summary>
    public interface IChannelManager
    {
        /// <summary>
        /// <para>
        /// Return an agent-less UC channel. Use IUCSService.CreateAgentlessUcsChannel to set caapabilities.
        /// Request for agent login/logout must be performed before creating a channel if caller is SAT page.
        /// </para>
        /// </summary>
        /// <param name="applicationName">Configuration application name</param>
        /// <param name="clientName"> The caller Module|GUID|View e.g.Voice|GUID|GWB|GUID|DialVoice|GUID|SOP|GUID|BackOffice</param>
        IClientChannel Register(string applicationName, string clientName);
        /// <summary>
        /// <para>
        /// Obsolete use the method with one parameter, spl as argument is not used.
        /// Return an agent-less UC channel. Use IUCSService.CreateAgentlessUcsChannel to set caapabilities.
        /// Request for agent login/logout must be performed before creating a channel if caller is SAT page.
        /// </para>
        /// </summary>
        /// <param name="applicationName">Configuration application name</param>
        /// <param name="clientName"> The caller Module|GUID|View e.g.Voice|GUID|GWB|GUID|DialVoice|GUID|SOP|GUID|BackOffice</param>
        [System.Obsolete]
        IClientChannel Register(string applicationName, string spl, string clientName);

        /// <summary>
        /// Takes the configuration application directly instead of its name.
        /// </summary>
        IClientChannel Register(CfgApplication cfgApplication, string clientName);

        /// <summary>
        /// Needed by configuration for its EDR
        /// </summary>
        IClientChannel RegisterLocation(CfgApplication cfgApplication, string location, string clientName);

        /// <summary>
        /// Obsolete overload; its spl argument is not used.
        /// </summary>
        [System.Obsolete]
        IClientChannel Register(CfgApplication cfgApplication, string spl, string clientName);

        /// <summary>
        /// Needs the same clientName used when registering.
        /// </summary>
        bool Unregister(string channelName, string clientName);

        /// <summary>
        /// The obsolete attribute says this returns null.
        /// </summary>
        [System.Obsolete("Since 8.1.4, now return null")]
        ProtocolConfiguration GetProtocolConfiguration(string channelName);

        /// <summary>
        /// Closes every client channel, not only the caller's.
        /// </summary>
        void CloseAllClientChannels();

        KeyValueConfiguration GetTLSConfigurationByHostName(string hostName);

        string GetNonUnicodeConnectionEncoding();

        /// <summary>
        /// Returns false when the move does not happen.
        /// </summary>
        bool MoveToSite(string oldSite, string newSite, CfgAppType type);

        bool StopSite(string site, CfgAppType type);

        /// <summary>
        /// Registers the caller on the current connection for the given application type.
        /// </summary>
        IClientChannel RegisterCurrent(CfgAppType type, string clientName);
    }
}
