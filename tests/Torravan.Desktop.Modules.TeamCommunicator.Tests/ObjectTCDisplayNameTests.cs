using Moq;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Xunit;

namespace Torravan.Desktop.Modules.TeamCommunicator.Tests
{
    /// <summary>
    /// The media the Team Communicator reads from the name typed for a person it did not find.
    /// </summary>
    public class ObjectTCDisplayNameTests
    {
        /// <summary>
        /// The plain person of the Team Communicator, taking every media type: the allowed types
        /// come from the module's options, whose type needs WPF to load.
        /// </summary>
        class ObjectTC : TeamCommunicator.ObjectTC
        {
            public ObjectTC(IAgent agent) : base("search", agent) { }

            public override MediaInfo AddMedia(eMedia mediaType, string mediaName, string mediaAdded)
            {
                var media = new MediaInfo(mediaName, mediaAdded, mediaType);
                listMedias.Add(media);
                return media;
            }
        }

        [Fact]
        public void NamingAPersonByAnAddressGivesThatAddressAsItsMedia()
        {
            var agent = new Mock<IAgent>();
            agent.Setup(a => a.HasMediaCapacity("email")).Returns(true);
            var person = new ObjectTC(agent.Object);

            person.DisplayName = "ann@example.com";
            Assert.Equal("ann@example.com", Assert.Single(person.Medias).Media);

            person.DisplayName = "bob@example.com";
            Assert.Equal("bob@example.com", Assert.Single(person.Medias).Media);
        }
    }
}
