/*
 * Checks that ActiveConsultations, asked about an interaction that has no case, answers true and
 * does not clear the colleagues it already lists. The interaction manager is mocked with an empty
 * interaction list, and the agent is a bare mock.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Moq;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Modules.TeamCommunicator.Tests
{
    /// <summary>
    /// The colleagues consulted on the same case as an interaction, as the Team Communicator lists them.
    /// </summary>
    public class ActiveConsultationsTests
    {
        [Fact]
        public void AskingWhetherAnInteractionWithoutCaseHasConsultationsKeepsTheListedOnes()
        {
            var container = Core.Tests.Fixtures.CreateContainer(new Dictionary<string, object>());
            var interactionManager = new Mock<IInteractionManager>();
            interactionManager.Setup(m => m.Interactions).Returns(new ObservableCollection<IInteraction>());
            var consultations = new ActiveConsultations(container, new Mock<IAgent>().Object, interactionManager.Object, new NullLogger());
            // A colleague identified only by "7001".
            var colleague = new ObjectTC("7001", null);
            consultations.ListActiveConsultations.Add(colleague);
            var interaction = new Mock<IInteraction>();
            interaction.Setup(i => i.InteractionId).Returns("ixn1");
            // An empty case id is the no-case input under test.
            interaction.Setup(i => i.CaseId).Returns("");

            Assert.True(consultations.IsActiveConsultation(interaction.Object));

            // The list must still hold exactly the colleague added before the call, as the same
            // instance.
            Assert.Same(colleague, Assert.Single(consultations.ListActiveConsultations));
        }
    }
}
