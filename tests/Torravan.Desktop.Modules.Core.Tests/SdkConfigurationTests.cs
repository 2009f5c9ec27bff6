/*
 * Tests the core's configuration-side SDK classes: subscriptions on the configuration service, the
 * person query engine, presence section parsing, the data-center configuration server manager and
 * the protocol manager's warm-standby setup. SdkObjects builds configuration objects straight from
 * XML and creates the core's internal classes by reflection, so tests can call them without a
 * connected service. Some tests run against a ConfigurationServer instance that is disposed
 * afterwards; others mock IConfigurationService and register core classes in a container by name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Configurations.DataCenter;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Cache;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;
using Xunit;

namespace Torravan.Desktop.Modules.Core.Tests
{
    /// <summary>Configuration objects as the server writes them, for the core's SDK classes.</summary>
    static class SdkObjects
    {
        /// <summary>An element of the configuration namespace.</summary>
        public static XElement X(string name, params object[] content)
        {
            // Content is passed straight to XElement, so attributes and nested X or V elements can
            // be mixed freely.
            return new XElement(name.GetXName(), content);
        }

        /// <summary>A value element, e.g. &lt;name value="TS_Main"/&gt;.</summary>
        public static XElement V(string name, object value)
        {
            // Every scalar field is written as an element with a single value attribute, and
            // XAttribute turns the value into text, so ints and strings both work.
            return X(name, new XAttribute("value", value));
        }

        /// <summary>The configuration object read from its element (without a service).</summary>
        public static T Read<T>(XElement xml) where T : CfgObject
        {
            // Looks for a constructor, public or not, that takes a service and an element. The
            // service is passed as null, so the object is read from the XML alone.
            return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { null, xml }, null);
        }

        /// <summary>One of the core's internal classes, made with the arguments.</summary>
        public static object Core(string coreClass, params object[] arguments)
        {
            // throwOnError is true, so a wrong class name throws at once instead of giving null.
            Type type = Type.GetType("Torravan.Desktop.Modules.Core." + coreClass + ", Torravan.Desktop.Modules.Core", true);
            // Non-public constructors are included so internal classes can be built; the runtime
            // picks the constructor by the types of the arguments.
            return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, arguments, null);
        }
    }

    public class SdkConfigurationServiceTests : IDisposable
    {
        /// <summary>
        /// A new server for each test instance, disposed through IDisposable when that test ends.
        /// </summary>
        readonly ConfigurationServer server = new ConfigurationServer();

        public void Dispose()
        {
            server.Dispose();
        }

        [Fact]
        public void TwoPersonsSubscribedForChangesEachGetTheirOwnSubscription()
        {
            // Adds the applications and the two persons the service will read once it is
            // connected.
            server.Application(99, "confserv", CfgAppType.CFGConfigServer);
            server.Application(201, "IW_Desktop", CfgAppType.CFGInteractionWorkspace);
            server.Person(101, "jdoe", "John", "Doe");
            server.Person(102, "asmith", "Anna", "Smith");
            var configuration = server.Connect(ConfigurationServer.CreateContainer());
            // Notifications are registered before any subscription is requested.
            configuration.RegisterNotification();
            CfgPerson john = configuration.RetrieveObject<CfgPerson>(new CfgPersonQuery { UserName = "jdoe" });
            CfgPerson anna = configuration.RetrieveObject<CfgPerson>(new CfgPersonQuery { UserName = "asmith" });
            // One shared asker object, so the two subscriptions differ only in the person they
            // follow.
            var asker = new object();

            Subscription forJohn = configuration.SubscribeNotification(john, asker);
            Subscription forAnna = configuration.SubscribeNotification(anna, asker);

            Assert.NotNull(forJohn);
            Assert.NotNull(forAnna);
            // With the same asker and different persons, the service must return two distinct
            // subscriptions rather than handing back the first one again.
            Assert.NotSame(forJohn, forAnna);
            // Disconnects before Dispose tears the server down.
            configuration.Disconnect();
        }
    }

    public class SdkConfigurationObjectsTests
    {
        [Fact]
        public void ActionCodeElementsAreLookedUpByTheirOwnName()
        {
            // The action-code type maps to CfgActionCode, the element name its objects are read
            // under.
            Assert.Equal("CfgActionCode", HelperConfReadObjects.GetName(CfgObjectType.CFGActionCode));
        }

        [Fact]
        public void AMultiplePersonQueryByTenantAndUserNameReturnsOnlyThatUser()
        {
            ConfigurationServer.CreateContainer();
            var persons = new[]
            {
                SdkObjects.Read<CfgPerson>(SdkObjects.X("CfgPerson", SdkObjects.V("DBID", 101), SdkObjects.V("tenantDBID", 1), SdkObjects.V("userName", "jdoe"), SdkObjects.V("employeeID", "E-101"))),
                SdkObjects.Read<CfgPerson>(SdkObjects.X("CfgPerson", SdkObjects.V("DBID", 102), SdkObjects.V("tenantDBID", 1), SdkObjects.V("userName", "asmith"), SdkObjects.V("employeeID", "E-102")))
            };
            var storage = new Mock<IConfCacheStorage>();
            storage.Setup(s => s.Retrieve<CfgPerson>()).Returns(persons);
            // Built by reflection with the mocked storage and false as constructor arguments. The
            // storage returns both persons for any CfgPerson retrieval, so the engine itself has
            // to do the filtering.
            var engine = (IConfCacheQueryEngine)SdkObjects.Core("SDK.Configurations.QueryEngine.PersonQueryEngine", storage.Object, false);

            // Both persons share tenant 1, so only the user-name filter separates them, and the
            // result must hold just DBID 102.
            ICollection<CfgPerson> found = engine.RetrieveMultipleObjects<CfgPerson>(new CfgPersonQuery { TenantDbid = 1, UserName = "asmith" });

            Assert.Equal(new[] { 102 }, found.Select(p => p.DBID).ToArray());
        }

        [Fact]
        public void APresenceLevelWithADecimalPointReadsTheSameUnderAnyDesktopLocale()
        {
            // The levels are written with a decimal point, the way the option values are stored.
            var options = new KeyValueCollection { { "statistic-name", "CurrNumberWaitingCalls" }, { "warning-level", "2.5" }, { "error-level", "7.5" } };
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            object section;
            try
            {
                // de-DE uses a comma as its decimal separator, so a parse that followed the
                // current culture would not read 2.5 as two and a half.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // The section is built under de-DE, and its levels are read only after the culture
                // has been restored.
                section = SdkObjects.Core("SDK.Presence.PresenceSection", options, new NullLogger());
            }
            finally
            {
                // Restored in finally, so a constructor that throws doesn't leave the thread in
                // de-DE for later tests.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Type type = section.GetType();
            // WarningLevel and ErrorLevel are non-public instance properties, so they are read by
            // reflection.
            Assert.Equal(2.5, (double)type.GetProperty("WarningLevel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(section, null));
            Assert.Equal(7.5, (double)type.GetProperty("ErrorLevel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(section, null));
        }
    }

    public class SdkDataCenterConfigurationServerTests
    {
        /// <summary>
        /// Kept in a field so a test can remove the locations option after the manager is built and
        /// then refresh again.
        /// </summary>
        readonly Dictionary<string, object> options = new Dictionary<string, object> { { "sip-cluster.data-center-locations", "EU" } };
        readonly IUnityContainer container;

        public SdkDataCenterConfigurationServerTests()
        {
            container = Fixtures.CreateContainer(options);
            // A connected configuration service whose only SCE application serves location EU.
            CfgApplication sce = SdkObjects.Read<CfgApplication>(SdkObjects.X("CfgApplication", SdkObjects.V("DBID", 501), SdkObjects.V("name", "SCE_EU"),
                SdkObjects.V("type", (int)CfgAppType.CFGSCE), SdkObjects.X("CfgServer"),
                SdkObjects.X("options", SdkObjects.X("list_pair", new XAttribute("key", "interaction-workspace"),
                    SdkObjects.X("str_pair", new XAttribute("key", "data-center.EU.location"), new XAttribute("value", "EU"))))));
            // The service reports itself connected and returns the single SCE application for any
            // application query. That application's interaction-workspace options map
            // data-center.EU.location to EU, matching the location listed in the options.
            var configuration = new Mock<IConfigurationService>();
            configuration.Setup(c => c.IsConnected).Returns(true);
            configuration.Setup(c => c.ApplicationName).Returns("IW_Desktop");
            configuration.Setup(c => c.ConnectedApplications).Returns(new List<CfgConnInfo>());
            configuration.Setup(c => c.RetrieveMultipleObjects<CfgApplication>(It.IsAny<ICfgQuery>())).Returns(new List<CfgApplication> { sce });
            container.RegisterInstance(configuration.Object);
            var protocols = new Mock<IProtocolManagerService>();
            protocols.Setup(p => p.GetPort(It.IsAny<CfgApplication>(), It.IsAny<PortMode>())).Returns("2020");
            container.RegisterInstance("configServer", protocols.Object);
            var host = new Mock<IServerHost>();
            host.Setup(h => h.Name).Returns("dc-eu");
            var hosts = new Mock<IHostHelper>();
            hosts.Setup(h => h.GetHost(It.IsAny<CfgHost>())).Returns(host.Object);
            container.RegisterInstance(hosts.Object);
            Fixtures.Register<IDataCenterConfigurationServer>(container, "SDK.Configurations.DataCenter.DataCenterConfigurationServer");
            Fixtures.Register<IDataCenterConfigurationServerManager>(container, "SDK.Configurations.DataCenter.DataCenterConfigurationServerManager", true);
        }

        /// <summary>The addresses the failover walk gives from its start.</summary>
        static List<string> Walk(IDataCenterConfigurationServerManager manager)
        {
            // Resets the walk to its start, so GetNextLocation calls made earlier in a test don't
            // shorten the list.
            manager.ResetNextLocation();
            var urls = new List<string>();
            // GetNextLocation returns an empty string once every location has been given, which
            // ends the loop.
            for (string url = manager.GetNextLocation(); url != ""; url = manager.GetNextLocation())
                urls.Add(url);
            return urls;
        }

        [Fact]
        public void RefreshingTheLocationsAgainKeepsOneServerPerLocation()
        {
            var manager = container.Resolve<IDataCenterConfigurationServerManager>();

            manager.RefreshConfigurationInformation();
            // A second refresh must not add another server for EU.
            manager.RefreshConfigurationInformation();

            Assert.Equal(new[] { "tcp://dc-eu:2020/IW_Desktop" }, Walk(manager));
        }

        [Fact]
        public void AfterTheLocationsAreUnconfiguredTheFailoverWalkEnds()
        {
            var manager = container.Resolve<IDataCenterConfigurationServerManager>();
            manager.RefreshConfigurationInformation();
            // The first step of the walk gives the EU server.
            Assert.Equal("tcp://dc-eu:2020/IW_Desktop", manager.GetNextLocation());

            // Removing the option from the shared dictionary takes EU out of the configured
            // locations for the next refresh.
            options.Remove("sip-cluster.data-center-locations");
            manager.RefreshConfigurationInformation();

            // With no locations left, the walk ends at once with an empty string.
            Assert.Equal("", manager.GetNextLocation());
        }
    }

    public class SdkProtocolManagerServiceTests
    {
        [Fact]
        public void AServerNoConnectionPointsAtIsReachedOnItsDefaultPort()
        {
            var container = Fixtures.CreateContainer(new Dictionary<string, object>());
            var loggers = new Mock<Torravan.Desktop.Modules.Core.Trace.ILoggerManager>();
            // Every logger the service asks for discards its output.
            loggers.Setup(m => m.GetLogger(It.IsAny<string>())).Returns(new NullLogger());
            container.RegisterInstance(loggers.Object);
            // A T-Server on host DBID 11 with port 3000 in its own CfgServer entry and
            // backupServerDBID 0.
            CfgApplication telephony = SdkObjects.Read<CfgApplication>(SdkObjects.X("CfgApplication", SdkObjects.V("DBID", 301), SdkObjects.V("name", "TS_Main"),
                SdkObjects.V("type", (int)CfgAppType.CFGTServer),
                SdkObjects.X("CfgServer", SdkObjects.V("hostDBID", 11), SdkObjects.V("port", "3000"), SdkObjects.V("backupServerDBID", 0))));
            var configuration = new Mock<IConfigurationService>();
            // There are no connected applications, so no connection supplies a port and the port
            // has to come from the server's own entry.
            configuration.Setup(c => c.ConnectedApplications).Returns(new List<CfgConnInfo>());
            // Any host query returns ts-host, which becomes the host name of the URI.
            configuration.Setup(c => c.RetrieveObject<CfgHost>(It.IsAny<ICfgQuery>()))
                .Returns(SdkObjects.Read<CfgHost>(SdkObjects.X("CfgHost", SdkObjects.V("DBID", 11), SdkObjects.V("name", "ts-host"))));
            // Built by reflection from a logger, the mocked service and the container, with the
            // constructor matched by the types of these arguments.
            var service = (IProtocolManagerService)SdkObjects.Core("SDK.Protocol.ProtocolManagerService", new NullLogger(), configuration.Object, container);
            var protocol = new TServerConfiguration("TS_Main");

            service.ConfigureWarmStandBy(protocol, telephony);

            Assert.Equal(new Uri("tcp://ts-host:3000"), protocol.Uri);
        }
    }
}
