using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Modules.Core.DisasterRecovery;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Core.Trace;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;
using Xunit;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.Core.Tests
{
    public class ConfigurationServiceTests : IDisposable
    {
        readonly ConfigurationServer server = new ConfigurationServer();

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>The configuration service with the core services it works with, registered as the core module does.</summary>
        internal static IUnityContainer CreateContainer()
        {
            var container = Fixtures.CreateContainer(new Dictionary<string, object>());
            var loggers = new Mock<ILoggerManager>();
            loggers.Setup(m => m.GetLogger(It.IsAny<string>())).Returns(new NullLogger());
            container.RegisterInstance(loggers.Object);
            container.RegisterInstance(new Mock<ICfgDisasterRecoveryCluster>().Object);
            container.RegisterInstance(new Mock<IChannelManager>().Object);
            container.RegisterInstance<IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
            Fixtures.Register<IServerHost>(container, "SDK.Protocol.ServerHost");
            Fixtures.Register<IServerInformation>(container, "SDK.Protocol.ServerInformation");
            Fixtures.Register<IServerInformationManager>(container, "SDK.Protocol.ServerInformationManager", true);
            Fixtures.Register<Torravan.Enterprise.Model.Channel.IProtocolConfiguration2>(container, "SDK.Protocol.ProtocolConfigurationInformation2");
            Fixtures.Register<Torravan.Enterprise.Model.Channel.IEndPointConfiguration>(container, "SDK.Protocol.EndPointConfiguration");
            Fixtures.Register<IHostHelper>(container, "SDK.Protocol.HostHelper", true);
            Fixtures.Register<IConnectionHelper>(container, "SDK.Configurations.Cluster.ConnectionHelper", true);
            Fixtures.Register<IClusterApplication>(container, "SDK.Configurations.Cluster.ClusterApplication");
            Fixtures.Register<IConfigurationService>(container, "SDK.Configurations.ConfigurationService", true);
            return container;
        }

        /// <summary>Logs the desktop "IW_Desktop" in as jdoe on the configuration server.</summary>
        internal static IConfigurationService Connect(IUnityContainer container, ConfigurationServer server)
        {
            var configuration = container.Resolve<IConfigurationService>();
            configuration.ConfigurationKey = "127.0.0.1:" + server.Port;
            configuration.ApplicationName = "IW_Desktop";
            configuration.UserName = "jdoe";
            configuration.Password = "secret";
            var connect = Task.Run(() => configuration.ConnectEx());
            Assert.True(connect.Wait(TimeSpan.FromSeconds(20)), "no answer from the configuration service");
            Assert.False(connect.Result.IsError, connect.Result.Description);
            return configuration;
        }

        [Fact]
        public void TheConfigurationServiceReadsTheAgentsApplicationAndPersonFromTheServer()
        {
            server.Application(99, "confserv", CfgAppType.CFGConfigServer);
            server.Application(201, "IW_Desktop", CfgAppType.CFGInteractionWorkspace);
            server.Person(101, "jdoe", "John", "Doe");

            var configuration = Connect(CreateContainer(), server);

            Assert.True(configuration.IsConnected);
            Assert.Equal("IW_Desktop", configuration.MyApplication.Name);
            Assert.Equal(201, configuration.MyApplication.DBID);
            CfgPerson person = configuration.RetrieveObject<CfgPerson>(new CfgPersonQuery { UserName = "jdoe" });
            Assert.Equal("John", person.FirstName);
            Assert.Equal("Doe", person.LastName);
            configuration.Disconnect();
        }
    }
}
