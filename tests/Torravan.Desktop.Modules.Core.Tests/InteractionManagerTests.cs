using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Xunit;

namespace Torravan.Desktop.Modules.Core.Tests
{
    public class InteractionManagerTests
    {
        // A new case's main interaction makes its disposition code (the case's setter asks it to) while it
        // already is the main interaction of the case's main bundle, the only one that may have one.
        [Fact]
        public void ANewCasesMainInteractionMakesItsDispositionCodeAsTheMainOneOfItsMainBundle()
        {
            var container = Fixtures.CreateContainer(new Dictionary<string, object>());
            Fixtures.RegisterInteractionManager(container);
            var manager = container.Resolve<IInteractionManager>();
            var interaction = new Mock<IInteraction> { DefaultValue = DefaultValue.Mock };
            interaction.SetupAllProperties();
            interaction.Setup(i => i.InteractionParties).Returns(new System.Collections.ObjectModel.ObservableCollection<IInteractionParty>());
            bool? mainInMainBundle = null;
            interaction.Setup(i => i.CreateDispositionCode()).Returns(() => (mainInMainBundle = manager.IsMainInteractionInMainBundle(interaction.Object)).Value);
            var extension = new Mock<IInteractionManagerInteractionExtension>();
            extension.Setup(e => e.CreateInteraction(null, null)).Returns(interaction.Object);
            container.RegisterInstance("test", extension.Object);

            Assert.Same(interaction.Object, manager.CreateInteraction(null, null));

            Assert.True(mainInMainBundle);
        }
    }
}
