/*
 * Runs the modify-favourite command on a custom contact whose new number cannot be stored, and
 * checks that the original entry survives. One Moq mock serves both favourite interfaces and is
 * registered in the container. The command is created by reflection with that container and a
 * mocked agent, and it receives the edited and the initial contact as parameters.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;
using Xunit;

namespace Torravan.Desktop.Modules.TeamCommunicator.Tests
{
    /// <summary>
    /// The command the favourite dialog runs to save an edited favourite ("TeamCommunicatorModifyFavorite").
    /// </summary>
    public class FavoritesCommandTests
    {
        [Fact]
        public void ACustomContactWhoseEditCannotBeStoredStaysAFavorite()
        {
            var container = Core.Tests.Fixtures.CreateContainer(new Dictionary<string, object>());
            var before = new CustomContact("5551234", "cfgPerson", "101", "", "", "Sally", "Brown", "5551234", null);
            var after = new CustomContact("5559876", "cfgPerson", "101", "", "", "Sally", "Brown", "5559876", null);
            var favorites = new Mock<ILuceneFavorites>();
            // As<IFavoriteSearcher> makes the same mocked object implement both interfaces, so
            // whichever of the two the command uses, it reaches these setups.
            Mock<IFavoriteSearcher> searcher = favorites.As<IFavoriteSearcher>();
            searcher.Setup(s => s.CheckContact(after)).Returns(false);
            searcher.Setup(s => s.RemoveContact(before)).Returns(true);
            // Adding the edited contact fails while adding the original back succeeds; that
            // pairing is the case this test exercises.
            searcher.Setup(s => s.AddContact(after)).Returns(false);
            searcher.Setup(s => s.AddContact(before)).Returns(true);
            container.RegisterInstance(favorites.Object);
            var command = (IElementOfCommand)Activator.CreateInstance(
                Type.GetType("Torravan.Desktop.Modules.TeamCommunicator.ModifyFavoriteCommand, Torravan.Desktop.Modules.TeamCommunicator", true),
                container, new Mock<IAgent>().Object);
            var parameters = new Dictionary<string, object> { { "ObjectTC", after }, { "InitialObjectTC", before } };

            // The command reports failure, yet the original was removed once and added back once,
            // so it remains a favourite.
            Assert.False(command.Execute(parameters, null));

            searcher.Verify(s => s.RemoveContact(before), Times.Once());
            searcher.Verify(s => s.AddContact(before), Times.Once());
        }
    }
}
