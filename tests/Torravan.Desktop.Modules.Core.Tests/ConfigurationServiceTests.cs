using System;
using System.IO;
using System.Xml.Serialization;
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
            server.Application(99, "confserv", CfgAppType.CFGConfigServer);
            server.Application(201, "IW_Desktop", CfgAppType.CFGInteractionWorkspace);
            server.Person(101, "jdoe", "John", "Doe");

            var configuration = server.Connect(ConfigurationServer.CreateContainer());

            Assert.True(configuration.IsConnected);
            Assert.Equal("IW_Desktop", configuration.MyApplication.Name);
            Assert.Equal(201, configuration.MyApplication.DBID);
            CfgPerson person = configuration.RetrieveObject<CfgPerson>(new CfgPersonQuery { UserName = "jdoe" });
            Assert.Equal("John", person.FirstName);
            Assert.Equal("Doe", person.LastName);
            configuration.Disconnect();
        }

        [Fact]
        public void UserSettingsSavedWithAndWithoutEntriesLoadBack()
        {
            var serializer = new XmlSerializer(typeof(UserSettings));
            foreach (var settings in new[] { new UserSettings(), new UserSettings { { "views.position", "10,20" }, { "sounds.volume", "3" } } })
            {
                var file = new MemoryStream();
                serializer.Serialize(file, settings);
                file.Position = 0;

                var loaded = (UserSettings)serializer.Deserialize(file);

                Assert.Equal(settings.Count, loaded.Count);
                foreach (string key in settings.Keys)
                    Assert.Equal(settings[key], loaded[key]);
            }
        }
    }
}
