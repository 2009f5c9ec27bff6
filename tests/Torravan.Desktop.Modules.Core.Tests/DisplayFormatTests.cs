/*
 * Tests the core's display-format objects, which turn configured templates into the strings the
 * desktop shows. Each test builds a container from an options dictionary, registers the concrete
 * format classes by their names under the core, resolves them through their interfaces, sets their
 * inputs and then reads FormattedString or UserData. The two voice caption tests share one helper.
 * It wires a main-party label into a caption and puts that caption in the connected state of an
 * external interaction, so the only difference between the tests is the template option.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Enterprise.Model.Interaction;
using Xunit;

namespace Torravan.Desktop.Modules.Core.Tests
{
    public class DisplayFormatTests
    {
        /// <summary>The caller's number as the voice module shows it: a label formatted as its id.</summary>
        static IFormattedDisplayLabel Label(IUnityContainer container, string id)
        {
            // The label comes from the caption's own container, so both are built from the same
            // options dictionary. With the default format $Label.Id$ the label reads as its Id, so
            // the main party shows as the number passed in.
            var label = container.Resolve<IFormattedDisplayLabel>();
            label.DefaultOptionFormat = "$Label.Id$";
            label.OptionId = "Label";
            label.Id = id;
            return label;
        }

        static IFormattedInteractionVoice VoiceCaption(Dictionary<string, object> options)
        {
            var container = Fixtures.CreateContainer(options);
            // Both classes are registered before anything is resolved, because the label helper
            // also resolves IFormattedDisplayLabel from this container.
            Fixtures.Register<IFormattedDisplayLabel>(container, "DisplayFormat.FormattedDisplayLabel");
            Fixtures.Register<IFormattedInteractionVoice>(container, "DisplayFormat.FormattedInteractionVoice");
            var caption = container.Resolve<IFormattedInteractionVoice>();
            caption.MainPartyFormattedObject = Label(container, "5551234");
            // Internal returns false, which the assertions expect to render as Inbound wherever
            // the template asks for the interaction type.
            var external = new Mock<IInteractionType>();
            external.Setup(t => t.Internal).Returns(false);
            // The caption's type and state come from this call, and the label set just above
            // supplies the main party.
            caption.SetInteractionStatus(external.Object, InteractionStateType.Connected, ProfileType.Primary, false);
            return caption;
        }

        [Fact]
        public void AVoiceInteractionCaptionIsRenderedFromTheConfiguredTemplate()
        {
            // Each $...$ field is replaced in place and the literal words stay: $Interaction.Type$
            // gives Inbound and $Interaction.MainParty$ gives 5551234, producing "Inbound call
            // from 5551234".
            var caption = VoiceCaption(new Dictionary<string, object> { { "display-format.interaction-voice-name", "$Interaction.Type$ call from $Interaction.MainParty$" } });

            Assert.Equal("Inbound call from 5551234", caption.FormattedString);
        }

        [Fact]
        public void WithoutATemplateTheDefaultOneFallsBackToTheMainPartyWhenNoContactIsKnown()
        {
            // With an empty options dictionary the caption uses its default template, and since no
            // contact is known the main party's number follows the type.
            var caption = VoiceCaption(new Dictionary<string, object>());

            Assert.Equal("Inbound 5551234", caption.FormattedString);
        }

        [Fact]
        public void AQueueWithNeitherAnnexNorAliasIsShownAsItsNumberAtItsLocationAndAVirtualQueueCloneStaysAVirtualQueue()
        {
            var container = Fixtures.CreateContainer(new Dictionary<string, object>());
            // The mock has no setups, so nothing supplies an annex or alias for either queue.
            container.RegisterInstance(new Mock<IConfigurationService>().Object);
            Fixtures.Register<IFormattedCfgACDQueue>(container, "DisplayFormat.FormattedCfgACDQueue");
            Fixtures.Register<IFormattedCfgVirtualQueue>(container, "DisplayFormat.FormattedCfgVirtualQueue");
            var acdQueue = container.Resolve<IFormattedCfgACDQueue>();
            acdQueue.Id = "Q1";
            acdQueue.Number = "7001";
            acdQueue.Location = "SW1";
            var virtualQueue = container.Resolve<IFormattedCfgVirtualQueue>();
            virtualQueue.Id = "VQ1";
            virtualQueue.Number = "8001";
            virtualQueue.Location = "SW1";

            // With neither annex nor alias, a queue reads as Number@Location: 7001 and SW1 give
            // 7001@SW1.
            Assert.Equal("7001@SW1", acdQueue.FormattedString);
            Assert.Equal("8001@SW1", virtualQueue.FormattedString);

            // Clone has to return a virtual-queue object rather than a plain queue, and after its
            // Id is set again the copy still shows the original number and location.
            var clone = Assert.IsAssignableFrom<IFormattedCfgVirtualQueue>(virtualQueue.Clone());
            clone.Id = "VQ1";
            Assert.Equal("8001@SW1", clone.FormattedString);
        }

        [Fact]
        public void APartyShowsItsInteractionsAttachedDataAgainWhenOnlyThatDataChanged()
        {
            var container = Fixtures.CreateContainer(new Dictionary<string, object>());
            Fixtures.Register<IFormattedParty>(container, "DisplayFormat.FormattedParty");
            // The lambda returns whatever data points to at call time, so reassigning data later
            // changes what the party reads next.
            var data = new Torravan.Platform.Commons.Collections.KeyValueCollection { { "Segment", "Gold" } };
            var interaction = new Mock<Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction>();
            interaction.Setup(i => i.ContextualConfigManager).Returns(container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>());
            interaction.Setup(i => i.GetAllAttachedData()).Returns(() => data);
            var party = container.Resolve<IFormattedParty>();
            party.RelatedInteraction = interaction.Object;
            // Each attached-data key appears in UserData under the AttachedData. prefix.
            Assert.Equal("Gold", party.UserData["AttachedData.Segment"]);

            data = new Torravan.Platform.Commons.Collections.KeyValueCollection { { "Segment", "Platinum" } };
            // DefaultValue.Mock makes the nested Header.CurrentContext chain resolve to mocks, so
            // only Reason needs a setup.
            var dataChanged = new Mock<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> { DefaultValue = DefaultValue.Mock };
            dataChanged.Setup(e => e.Header.CurrentContext.Reason).Returns(Torravan.Enterprise.Model.ComponentModel.BrokerActionReasonFlag.KVChanged);
            // Only the event carries the change, with reason KVChanged, so Platinum can appear
            // only if the party reads the attached data again when the event arrives.
            interaction.Raise(i => i.InteractionEvent += null, new Torravan.Desktop.Modules.Core.Model.Interactions.InteractionEventArgs(dataChanged.Object));

            Assert.Equal("Platinum", party.UserData["AttachedData.Segment"]);
        }
    }
}
