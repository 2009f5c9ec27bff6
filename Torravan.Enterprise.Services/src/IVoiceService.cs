/*
 * Declares the voice service as the interaction domain combined with event management, channel
 * monitoring, persistence and broker publishing and subscribing over interaction envelopes. Typed
 * filters are attached, detached and listed per interaction.
 */
using System.Collections.Generic;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;

using Torravan.Enterprise.Model.Strategy;

namespace Torravan.Enterprise.Services
{
    public enum MessageContentType
    {
       TextPlain, TextHTML,
       /// <summary>
       /// PlainText is an alias with the same value as TextPlain, so the two compare equal and
       /// either name parses to it.
       /// </summary>
       PlainText = TextPlain
    }


    [EnterpriseService("voiceService")]
    public interface IVoiceService : IInteractionDomain, IEventManager<IVoiceService, IEnvelope<IInteraction>>,
        IChannelMonitor<IVoiceService>, IPersistable<IInteraction>, IBrokerPublisher, IBrokerSubscriber<IEnvelope<IInteraction>>, Model.ServiceModel.IService
    {
        IVoiceService RegisterFilter<T>(IInteraction interaction, T filter);
        IVoiceService UnRegisterFilter<T>(IInteraction interaction, T filter);

        IEnumerable<T> ListFilter<T>(IInteraction interaction);
    }

  
}
