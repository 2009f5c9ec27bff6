/*
 * Checks that the configuration index finds a record by its exact DBID. The searcher is created by
 * reflection from its assembly-qualified name with mocked collaborators. Its index is opened, two
 * queues are added, and one of them is fetched by id.
 */
using System;
using System.Collections.Generic;
using Moq;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.TeamCommunicator.CrossData;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Modules.TeamCommunicator.Tests
{
    /// <summary>
    /// The Team Communicator's index of configuration objects, in memory as the module opens it.
    /// </summary>
    public class ConfigSearcherTests
    {
        [Fact]
        public void AnObjectIsFoundByItsIdWhenAnotherIdStartsWithTheSameDigits()
        {
            var container = Core.Tests.Fixtures.CreateContainer(new Dictionary<string, object>());
            Type type = Type.GetType("Torravan.Desktop.Modules.TeamCommunicator.LuceneTC.LuceneConfigServer, Torravan.Desktop.Modules.TeamCommunicator", true);
            var searcher = (IMySearcher)Activator.CreateInstance(type, container, new Mock<IAgent>().Object, new Mock<IConfigParser>().Object,
                new NullLogger(), new Mock<ITeamComContactObjectManager>().Object);
            // Opens the in-memory index before any record goes into it.
            type.GetMethod("OpenIndex").Invoke(searcher, null);
            // DBIDs 12 and 120 share a prefix and get the numbers 7012 and 70120, so the returned
            // number shows which record came back.
            foreach (string dbid in new[] { "12", "120" })
                searcher.AddRecord(new Dictionary<string, string> { { "ContactType", "cfgQueue" }, { "DBID", dbid }, { "Number", "70" + dbid } }, "cfgQueue");

            var queue = searcher.GetDocumentById(new List<string> { "Queue" }, "12");

            Assert.NotNull(queue);
            // Getting 7012 shows that the record for 12 was found, not the one for 120.
            Assert.Equal("7012", queue.GetField("Number").StringValue());
        }
    }
}
