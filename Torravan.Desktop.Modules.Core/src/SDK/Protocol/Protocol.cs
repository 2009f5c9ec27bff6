/*
 * Server address records, plus a manager that marks a server's configured host and port as the
 * ones in use. ServerInformation keeps two pairs, configured and connected.
 * UpdateConnectedServerInformation copies the first pair into the second.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests;

using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;

using Microsoft.Practices.Unity;

using Torravan.Platform.Reporting.Protocols.StatServer;

namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    class ServerHost : IServerHost
    {
        public string Name { get; set; }

        public string Ip { get; set; }

        public bool IsResolve { get; set; }

        public override string ToString()
        {
            return string.Format("Host: Name:'{0}'/ IP address:'{1}'", Name, Ip);
        }
    }

    class ServerInformation : IServerInformation
    {
        public IServerHost Host { get; set; }

        public string Port { get; set; }

        public IServerHost ConnectedHost { get; set; }

        public string ConnectedPort { get; set; }
    }

    class ServerInformationManager : IServerInformationManager
    {
        IUnityContainer container;
        ILogger log;

        public ServerInformationManager(IUnityContainer container, ILogger log)
        {
            this.container = container;
            // Stores a child logger named for this class rather than the logger that was passed
            // in.
            this.log = log.CreateChildLogger("ServerInformationManager");
        }

       
        #region IServerInformationManager Members

        /// <summary>
        /// The host is copied by reference, so afterwards ConnectedHost and Host point to the same
        /// host object and a later change through either shows in both. The port string is simply
        /// reassigned.
        /// </summary>
        public void UpdateConnectedServerInformation(IServerInformation serverInformation)
        {
            serverInformation.ConnectedHost = serverInformation.Host;
            serverInformation.ConnectedPort = serverInformation.Port;
        }

        #endregion
    } 

}
