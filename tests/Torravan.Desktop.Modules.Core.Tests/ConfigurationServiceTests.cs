/*
 * Tests the configuration service's login and object reads against a ConfigurationServer. It also
 * checks that UserSettings survive an XmlSerializer round trip, and that the disaster-recovery
 * component reports a preferred URL when no preferred site is known. The server is created for
 * each test instance and disposed after each test; only the first test connects to it.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Modules.Core.DisasterRecovery;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Configuration;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;
using Xunit;

namespace Torravan.Desktop.Modules.Core.Tests
{
    public class ConfigurationServiceTests : IDisposable
    {
        readonly ConfigurationServer server = new ConfigurationServer();

        public void Dispose()
        {
            server.Dispose();
        }

        [Fact]
        public void TheConfigurationServiceReadsTheAgentsApplicationAndPersonFromTheServer()
        {
            // 201 is the DBID MyApplication must report after the login; 99 matches the ServerDbid
            // sent at registration.
            server.Application(99, "confserv", CfgAppType.CFGConfigServer);
            server.Application(201, "IW_Desktop", CfgAppType.CFGInteractionWorkspace);
            server.Person(101, "jdoe", "John", "Doe");

            var configuration = server.Connect(ConfigurationServer.CreateContainer());

            Assert.True(configuration.IsConnected);
            Assert.Equal("IW_Desktop", configuration.MyApplication.Name);
            Assert.Equal(201, configuration.MyApplication.DBID);
            // Found through the user_name filter value that Person stores for the record.
            CfgPerson person = configuration.RetrieveObject<CfgPerson>(new CfgPersonQuery { UserName = "jdoe" });
            Assert.Equal("John", person.FirstName);
            Assert.Equal("Doe", person.LastName);
            configuration.Disconnect();
        }

        [Fact]
        public void UserSettingsSavedWithAndWithoutEntriesLoadBack()
        {
            var serializer = new XmlSerializer(typeof(UserSettings));
            // An empty collection and one with two entries, so both the form without entries and
            // the form with them are written and read back.
            foreach (var settings in new[] { new UserSettings(), new UserSettings { { "views.position", "10,20" }, { "sounds.volume", "3" } } })
            {
                var file = new MemoryStream();
                serializer.Serialize(file, settings);
                // Rewinds the stream so Deserialize reads from the start of what was just written.
                file.Position = 0;

                var loaded = (UserSettings)serializer.Deserialize(file);

                // Equal counts plus equal values for each original key mean no entry was lost,
                // added or changed.
                Assert.Equal(settings.Count, loaded.Count);
                foreach (string key in settings.Keys)
                    Assert.Equal(settings[key], loaded[key]);
            }
        }

        [Fact]
        public void BeforeAnyPreferredSiteIsKnownThePreferredAddressIsTheConnectedConfigurationServer()
        {
            var container = Fixtures.CreateContainer(new System.Collections.Generic.Dictionary<string, object>());
            var configuration = new Mock<IConfigurationService>();
            // With SetupAllProperties the object keeps whatever is assigned to its properties, so
            // the values set next are what the recovery component reads.
            configuration.SetupAllProperties();
            configuration.Object.ConfigServerHost = "cs1";
            configuration.Object.ConfigServerPort = "2020";
            configuration.Object.ApplicationName = "IW_Desktop";
            configuration.Object.URL = "tcp://cs1:2020/IW_Desktop";
            container.RegisterInstance(configuration.Object);
            // The protocol manager is registered under the name "configServer"; the recovery
            // component resolves it when it is built.
            container.RegisterInstance("configServer", new Mock<Torravan.Desktop.Modules.Core.SDK.Protocol.IProtocolManagerService>().Object);
            container.RegisterInstance(new Mock<ICfgDisasterRecoveryPrefCheck>().Object);
            Fixtures.Register<ICfgDisasterRecovery>(container, "DisasterRecovery.CfgDisasterRecovery");

            Assert.Equal("tcp://cs1:2020/IW_Desktop", container.Resolve<ICfgDisasterRecovery>().PreferredURL);
        }
    }
}
