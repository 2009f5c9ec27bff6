/*
 * Checks that the channel manager opens a client channel to a configured telephony server and
 * opens it again after the server side closes the link. The constructor starts a loopback listener
 * whose Received handler keeps the latest sending connection in client and answers message id 0
 * with EventLinkConnected, which TelephonyFactory lets it decode. The test reads its applications
 * through a ConfigurationServer, builds a connection definition aimed at the listener's port,
 * opens the channel and waits for Opened. It then closes client and waits for a second Opened.
 * Dispose closes both servers after each test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Core.Utils.DataCenter;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Xunit;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.Core.Tests
{
    public class ChannelManagerTests : IDisposable
    {
        /// <summary>
        /// Upper bound for each wait on the Opened signal; when it passes the wait returns false,
        /// so the assert fails with its message instead of hanging.
        /// </summary>
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        readonly ConfigurationServer configurationServer = new ConfigurationServer();
        readonly ServerChannel telephonyServer;
        /// <summary>
        /// Server side of the most recent connection that sent a message, set from the listener's
        /// handler; the test closes it to drop the channel's link.
        /// </summary>
        DuplexChannel client;

        public ChannelManagerTests()
        {
            // A telephony server that registers its clients.
            telephonyServer = new ServerChannel(new Endpoint("127.0.0.1", 0), new TelephonyFactory());
            telephonyServer.Received += (sender, e) =>
            {
                client = (DuplexChannel)sender;
                // Only id 0 is answered, and each time it arrives, so the first open and the
                // reopen each get their EventLinkConnected; other requests arrive but get no
                // reply.
                if (((IMessage)((MessageEventArgs)e).Message).Id == 0)
                    client.Send(EventLinkConnected.Create());
            };
            // Opening binds the port-0 endpoint to a free port picked by the system, which the
            // test later reads back through LocalEndPoint.
            telephonyServer.Open();
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets fresh listeners on new
        /// ports and this releases them.
        /// </summary>
        public void Dispose()
        {
            telephonyServer.Close();
            telephonyServer.Dispose();
            configurationServer.Dispose();
        }

        /// <summary>A telephony application and this desktop's, read through the configuration service.</summary>
        static IConfigurationService ReadApplications(IUnityContainer container, ConfigurationServer server)
        {
            // DBID 99 matches the ServerDbid the ConfigurationServer sends at registration, and
            // IW_Desktop is the application Connect logs in as.
            server.Application(99, "confserv", CfgAppType.CFGConfigServer);
            server.Application(201, "IW_Desktop", CfgAppType.CFGInteractionWorkspace);
            server.Application(301, "TS_Main", CfgAppType.CFGTServer);
            var configuration = server.Connect(container);
            return configuration;
        }

        [Fact]
        public void TheChannelManagerOpensTheConfiguredServersChannelAndReopensItWhenTheServerDrops()
        {
            var container = ConfigurationServer.CreateContainer();
            var configuration = ReadApplications(container, configurationServer);
            // The server matches the read by its name key, so only the TS_Main record comes back.
            CfgApplication telephony = configuration.RetrieveObject<CfgApplication>(new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgApplicationQuery { Name = "TS_Main" });

            // The connection the desktop's configuration gives to the telephony server.
            var serverInformation = container.Resolve<IServerInformation>();
            // The channel's target is the loopback host and the telephony listener's actual port,
            // passed as a string because it is only known after binding.
            serverInformation.Host = container.Resolve<IServerHost>();
            serverInformation.Host.Name = "127.0.0.1";
            serverInformation.Host.Ip = "127.0.0.1";
            serverInformation.Port = ((IPEndPoint)telephonyServer.LocalEndPoint).Port.ToString();
            var parameters = new Mock<IConnectionParameters>();
            parameters.Setup(p => p.ServerInformation).Returns(serverInformation);
            parameters.Setup(p => p.Application).Returns(telephony);
            var connection = new Mock<IConnectionDefinition>();
            connection.Setup(c => c.Application).Returns(new List<CfgApplication> { telephony });
            connection.Setup(c => c.ConnectionParameters).Returns(new List<IConnectionParameters> { parameters.Object });
            connection.Setup(c => c.ConnectionMode).Returns(ConnectionMode.PrimaryBackup);
            // A short retry delay keeps the reconnect after the drop well within Wait.
            connection.Setup(c => c.RetryDelay).Returns(1);
            // The channel manager finds its connections here: only the telephony definition,
            // together with the MyApplication the real service read.
            var available = new Mock<IConfigurationService>();
            available.Setup(c => c.MyApplication).Returns(configuration.MyApplication);
            available.Setup(c => c.AvailableConnections).Returns(new List<IConnectionDefinition> { connection.Object });

            var services = new Mock<IEnterpriseServiceProvider>();
            services.Setup(s => s.Resolve<IChannelService>("channelService")).Returns(new ChannelService(new EnterpriseServiceProvider((object)null, new NullLogger())));
            var agent = new Mock<IAgent>();
            agent.Setup(a => a.UserName).Returns("jdoe");
            agent.Setup(a => a.EntrepriseService).Returns(services.Object);
            container.RegisterInstance(agent.Object);
            container.RegisterInstance(available.Object);
            Fixtures.Register<IDataCenterHelper>(container, "Utils.DataCenter.DataCenterHelper", true);
            Fixtures.Register<IChannelManager>(container, "SDK.Protocol.ChannelManager85106", true);
            // Counts Opened events from zero; each Wait consumes one release, so the second Wait
            // succeeds only on a new Opened after the drop.
            var opened = new SemaphoreSlim(0);

            IClientChannel channel = container.Resolve<IChannelManager>().Register(telephony, "Voice");
            // Subscribed before Open so the first Opened cannot be missed.
            channel.Opened += (s, e) => opened.Release();
            channel.Open();

            Assert.True(opened.Wait(Wait), "the channel did not open");
            Assert.Equal(ChannelState.Opened, channel.State);

            // Closing the server's end takes the link down; the assert then needs the manager to
            // reconnect and raise Opened again.
            client.Close();
            Assert.True(opened.Wait(Wait), "the channel was not reopened");
            Assert.Equal(ChannelState.Opened, channel.State);
            // Closes the channel before disconnecting so neither keeps retrying after the test.
            container.Resolve<IChannelManager>().CloseAllClientChannels();
            configuration.Disconnect();
        }

        /// <summary>The voice protocol's messages as a server reads them; the registration by its wire ids.</summary>
        sealed class TelephonyFactory : TServerProtocolFactory
        {
            /// <summary>
            /// Id 0 becomes a generic message over a table of four attributes keyed by their wire
            /// ids, so the server can read the client's id-0 request; every other id is built by
            /// TServerProtocolFactory.
            /// </summary>
            protected override IMessage CreateRequest(int id)
            {
                if (id != 0)
                    return base.CreateRequest(id);
                var attributes = new Hashtable
                {
                    { "ProtocolVersion", new AttributeInfo(typeof(string), "ProtocolVersion", "0") },
                    { "SessionID", new AttributeInfo(typeof(int), "SessionID", "108") },
                    { "ApplicationName", new AttributeInfo(typeof(string), "ApplicationName", "64") },
                    { "Password", new AttributeInfo(typeof(string), "Password", "65") }
                };
                return ProtocolUnknownMessage.Create(0, attributes, null, ProtocolDescription);
            }
        }
    }
}
