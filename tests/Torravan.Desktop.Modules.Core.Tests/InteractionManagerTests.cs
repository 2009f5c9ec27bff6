using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Services;
using Xunit;
using ContextStateType = Torravan.Enterprise.Model.Interaction.ContextStateType;
using EnterpriseInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;
using InteractionStateType = Torravan.Enterprise.Model.Interaction.InteractionStateType;
using ReasonTypes = Torravan.Enterprise.Model.Interaction.ReasonTypes;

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

        // A call the desktop closed (its web callback's, or one marked done) while its last events were
        // still on their way: its release and the middle layer's close of it make no new interaction;
        // nor do the answer to a work item's move to a workbin and the workbin's notification of it once the desktop closed it.
        // (The desktop's close itself runs only with WPF: its bundle's handler reads the application.)
        [Fact]
        public void AnEnvelopeEndingAnInteractionAlreadyClosedMakesNone()
        {
            var container = Fixtures.CreateContainer(new Dictionary<string, object>());
            Fixtures.RegisterInteractionManager(container);
            Fixtures.Register<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>(container, "Utils.Context.ContextManager", true);
            var manager = container.Resolve<IInteractionManager>();
            var extension = new Mock<IInteractionManagerInteractionExtension>();
            extension.Setup(e => e.CreateInteraction(It.IsAny<IEnvelope<EnterpriseInteraction>>())).Returns(() =>
            {
                var interaction = new Mock<IInteraction> { DefaultValue = DefaultValue.Mock };
                interaction.SetupAllProperties();
                interaction.Setup(i => i.EntrepriseInteractions).Returns(new List<EnterpriseInteraction>());
                interaction.Setup(i => i.InteractionParties).Returns(new System.Collections.ObjectModel.ObservableCollection<IInteractionParty>());
                return interaction.Object;
            });
            container.RegisterInstance("test", extension.Object);
            System.Action<IEnvelope<EnterpriseInteraction>> events = null;
            var eventManager = new Mock<IEventManager<object, IEnvelope<EnterpriseInteraction>>>();
            eventManager.Setup(m => m.RegisterEvents(null, It.IsAny<System.Action<IEnvelope<EnterpriseInteraction>>>()))
                .Callback<Torravan.Enterprise.Model.Channel.IClientChannel, System.Action<IEnvelope<EnterpriseInteraction>>>((c, h) => events = h);
            manager.RegisterExternalChannel(null, eventManager.Object);
            System.Func<InteractionStateType, ContextStateType, IEnvelope<EnterpriseInteraction>> call = (state, context) =>
                new Envelope<EnterpriseInteraction>(Mock.Of<EnterpriseInteraction>(i => i.Id == "1002" && i.State == state),
                    new Header(new PayLoadContext(null, context, ReasonTypes.ConnectionClear)));

            events(call(InteractionStateType.Release, ContextStateType.Updated));
            events(call(InteractionStateType.Close, ContextStateType.ToClose));
            System.Func<Torravan.Platform.Commons.Protocols.IMessage, IEnvelope<EnterpriseInteraction>> moved = (msg) =>
                new Envelope<EnterpriseInteraction>(Mock.Of<EnterpriseInteraction>(i => i.Id == "1002" && i.State == InteractionStateType.Unknown),
                    new Header(new PayLoadContext(msg, msg is Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events.EventAck
                        ? Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement.RequestPlaceInWorkbin.Create() : null, ContextStateType.Updated, ReasonTypes.None)));
            events(moved(Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events.EventAck.Create()));
            events(moved(Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events.EventWorkbinContentChanged.Create()));

            Assert.Empty(manager.Interactions);
            Assert.Empty(manager.Cases);
        }
    }
}
