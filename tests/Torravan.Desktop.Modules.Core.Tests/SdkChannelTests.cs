/*
 * Tests the core's SDK channel manager and a statistic value formatter. The constructor wires a
 * shared container for the channel tests. It holds a configuration service with one primary-backup
 * connection to a telephony application, an agent whose enterprise services return a real channel
 * service, and a data-center helper that knows an endpoint only for location EU; the manager is
 * then registered by its class name. Each channel test resolves the manager, registers channels
 * and ends by closing every client channel.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Core.Utils.DataCenter;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Reporting.Protocols.StatServer;
using EventInfo = Torravan.Platform.Reporting.Protocols.StatServer.Events.EventInfo;
using Xunit;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.Core.Tests
{
    public class SdkChannelManagerTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test gets its own
        /// container and registrations don't carry over.
        /// </summary>
        readonly IUnityContainer container = ConfigurationServer.CreateContainer();
        /// <summary>
        /// The telephony server application, read from configuration XML with DBID 301, name
        /// TS_Main and the T-Server type. The same object is used in the connection setup and in
        /// every registration call.
        /// </summary>
        readonly CfgApplication telephony = SdkObjects.Read<CfgApplication>(SdkObjects.X("CfgApplication", SdkObjects.V("DBID", 301), SdkObjects.V("name", "TS_Main"),
            SdkObjects.V("type", (int)CfgAppType.CFGTServer)));
        readonly Mock<IDataCenterHelper> dataCenters = new Mock<IDataCenterHelper>();

        public SdkChannelManagerTests()
        {
            // The desktop's connection to the telephony server.
            var serverInformation = container.Resolve<IServerInformation>();
            serverInformation.Host = container.Resolve<IServerHost>();
            serverInformation.Host.Name = "127.0.0.1";
            serverInformation.Host.Ip = "127.0.0.1";
            serverInformation.Port = "7000";
            var parameters = new Mock<IConnectionParameters>();
            parameters.Setup(p => p.ServerInformation).Returns(serverInformation);
            parameters.Setup(p => p.Application).Returns(telephony);
            var connection = new Mock<IConnectionDefinition>();
            connection.Setup(c => c.Application).Returns(new List<CfgApplication> { telephony });
            connection.Setup(c => c.ConnectionParameters).Returns(new List<IConnectionParameters> { parameters.Object });
            connection.Setup(c => c.ConnectionMode).Returns(ConnectionMode.PrimaryBackup);
            var configuration = new Mock<IConfigurationService>();
            configuration.Setup(c => c.MyApplication).Returns(SdkObjects.Read<CfgApplication>(SdkObjects.X("CfgApplication", SdkObjects.V("DBID", 201), SdkObjects.V("name", "IW_Desktop"))));
            configuration.Setup(c => c.AvailableConnections).Returns(new List<IConnectionDefinition> { connection.Object });
            container.RegisterInstance(configuration.Object);

            var services = new Mock<IEnterpriseServiceProvider>();
            // A real ChannelService rather than a mock, built on a provider given a null object
            // and a logger that discards output, so the manager gets channel objects it can
            // actually name and close.
            services.Setup(s => s.Resolve<IChannelService>("channelService")).Returns(new ChannelService(new EnterpriseServiceProvider((object)null, new NullLogger())));
            var agent = new Mock<IAgent>();
            agent.Setup(a => a.UserName).Returns("jdoe");
            agent.Setup(a => a.EntrepriseService).Returns(services.Object);
            container.RegisterInstance(agent.Object);

            // Location EU has a data-center endpoint; other locations have none.
            var endPoint = new Mock<IDataCenterEndPoint>();
            endPoint.Setup(e => e.HostName).Returns("127.0.0.1");
            endPoint.Setup(e => e.Port).Returns(7100);
            dataCenters.Setup(d => d.GetLocationInformation(It.IsAny<CfgApplication>(), "EU")).Returns("eu-endpoint");
            dataCenters.Setup(d => d.GetEndPoint("eu-endpoint")).Returns(endPoint.Object);
            container.RegisterInstance(dataCenters.Object);
            Fixtures.Register<IChannelManager>(container, "SDK.Protocol.ChannelManager85106", true);
        }

        [Fact]
        public void ARegularRegistrationAfterALocationOneGetsTheRegularChannel()
        {
            var manager = container.Resolve<IChannelManager>();

            // A location channel is named from the application and the location joined by an
            // underscore, so TS_Main and EU give TS_Main_EU.
            IClientChannel location = manager.RegisterLocation(telephony, "EU", "TS_Main@EU");
            // This is registered after the location channel, yet it must get the plain application
            // channel and not the one just created for EU.
            IClientChannel regular = manager.Register(telephony, "Voice");

            Assert.Equal("TS_Main_EU", location.Name);
            Assert.Equal("TS_Main", regular.Name);
            // Closes both channels so none stays open after the test.
            manager.CloseAllClientChannels();
        }

        [Fact]
        public void ALocationWithoutADataCenterEndpointGetsNoChannel()
        {
            var manager = container.Resolve<IChannelManager>();

            // US has no endpoint in the helper mock, so RegisterLocation returns null instead of a
            // channel.
            Assert.Null(manager.RegisterLocation(telephony, "US", "TS_Main@US"));
            manager.CloseAllClientChannels();
        }
    }

    public class SdkStatServerTests
    {
        [Fact]
        public void ADurationInExponentNotationWithAnUpperCaseEIsShownInFull()
        {
            // The statistic is formatted as a duration, and its value arrives as text in the
            // event.
            var stat = new Stat { StatValueFormat = StatisticValueFormat.Duration };

            // 1.5E3 with an upper-case E parses as 1500 seconds, which is 25 minutes, shown in
            // full as 00:25:00.
            Assert.Equal("00:25:00", stat.FormatStatisticValue(EventInfo.Create(1, 0, 0, 0, "1.5E3", null, null)));
        }
    }
}
