using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Services.Strategy;
using OpenMediaInteraction = Torravan.Enterprise.Interaction.OpenMediaInteraction;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionDelivery;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// What the strategy that makes an interaction from an invite is given, and gives back.
    /// </summary>
    public class CreateInteractionContainer
    {
        public IEnvelope<IRequest> Envelope { get; set; }
        public IEnumerable<IDevice> DeviceList { get; set; }
        public string MediaType { get; set; }
        public IOpenMediaInteraction Interaction { get; set; }
    }

    /// <summary>
    /// The interactions the interaction server offers to the places of its channels. An invite
    /// makes an interaction (through the create strategy when one is set, else a plain open media
    /// interaction); the later events of that interaction update it. Each is published to the
    /// subscribers.
    /// </summary>
    public class OpenMediaService : CustomSubscriber<IEnvelope<IOpenMediaInteraction>>, IOpenMediaService, ISubscribeable<IEnvelope<IRequest>>
    {
        private const string kInvite = "Invite";
        private readonly Dictionary<IClientChannel, IDevice[]> m_places = new Dictionary<IClientChannel, IDevice[]>();
        private readonly List<IOpenMediaInteraction> m_interactions = new List<IOpenMediaInteraction>();
        private IStrategy m_createStrategy;
        private string m_Description;

        [InjectionConstructor]
        public OpenMediaService(IContainerBase provider) : base(provider) { }

        public override string ServiceName { get { return "openmediaService"; } }
        public override string Description { get { return m_Description; } set { m_Description = value; } }

        public void SetStrategyCreateInteraction(IStrategy strategy) { m_createStrategy = strategy; }

        /// <summary>
        /// Takes the interaction server messages of the channel for its places.
        /// </summary>
        public IOpenMediaService AddChannel(IClientChannel channel, params IDevice[] places)
        {
            if (channel == null) throw new ArgumentNullException("channel");
            lock (m_places) m_places[channel] = places ?? new IDevice[0];
            if (!channel.Strategy.Any(s => s is OpenMediaProtocolEventStrategy)) channel.Strategy.Add(new OpenMediaProtocolEventStrategy("InteractionServer"));
            if (!channel.Strategy.Any(s => s is ChannelMultimediaServiceRequestStrategy)) channel.Strategy.Add(new ChannelMultimediaServiceRequestStrategy("SendOpenMediaRequests"));
            ((IBrokerSubscriber<IEnvelope<IRequest>>)channel).EventSubscription.Register(this);
            return this;
        }

        public IOpenMediaInteraction[] GetInteractions(IDevice place)
        {
            lock (m_interactions)
                return m_interactions.Where(i => place == null || ((OpenMediaInteraction)i).Devices == null || ((OpenMediaInteraction)i).Devices.Contains(place)).ToArray();
        }

        public IPredicatable<IEnvelope<IRequest>> Filter { get { return null; } }

        public void Handle(IEnvelope<IRequest> obj)
        {
            var context = obj != null && obj.Header != null ? obj.Header.CurrentContext : null;
            var msg = context != null ? context.msg : null;
            if (msg == null) return;
            var id = OpenMediaInteraction.InteractionIdOf(msg) ?? OpenMediaInteraction.InteractionIdOf(context.RawRequest);
            IOpenMediaInteraction interaction;
            lock (m_interactions) interaction = m_interactions.FirstOrDefault(i => id != null && i.Id == id);
            var state = ContextStateType.Updated;
            if (interaction == null)
            {
                if (msg.Name != "EventInvite") return;
                interaction = CreateInteraction(obj, msg);
                interaction.Data[kInvite].SetElement("TicketId", msg["TicketId"]);
                lock (m_interactions) m_interactions.Add(interaction);
                state = ContextStateType.Created;
            }
            ((ISubscribeable<IEnvelope<IRequest>>)interaction).Handle(obj);
            Publish<IEnvelope<IOpenMediaInteraction>>(new Envelope<IOpenMediaInteraction>(obj.Body, interaction,
                new Header(new PayLoadContext(msg, context.RawRequest, state, ReasonTypes.None), ServiceName, FQName, obj.Header.CorrelatorData)));
        }

        private IOpenMediaInteraction CreateInteraction(IEnvelope<IRequest> envelope, Platform.Commons.Protocols.IMessage invite)
        {
            IDevice[] places;
            var channel = m_places.Keys.FirstOrDefault(c => c.Endpoint != null && invite.Endpoint != null && c.Endpoint.Equals(invite.Endpoint.Uri)) ?? m_places.Keys.FirstOrDefault();
            lock (m_places) places = channel != null ? m_places[channel] : new IDevice[0];
            var container = new CreateInteractionContainer
            {
                Envelope = envelope,
                DeviceList = places,
                MediaType = invite.Contains("InteractionType") ? invite["InteractionType"] as string : null
            };
            if (m_createStrategy != null) m_createStrategy.Evaluate(container, this);
            var interaction = container.Interaction;
            if (interaction == null)
            {
                interaction = new OpenMediaInteraction(places);
                Evaluate<IInteraction>(interaction);
            }
            interaction.ActiveChannel = channel;
            return interaction;
        }

        /// <summary>
        /// Accepts the interaction on its channel and waits, up to the timeout in milliseconds,
        /// for the server's answer; null when none came.
        /// </summary>
        public IEnvelope<IOpenMediaInteraction> AcceptInteraction(IOpenMediaInteraction interaction, KeyValueCollection extension, int timeout)
        {
            if (interaction == null) throw new ArgumentNullException("interaction");
            var channel = interaction.ActiveChannel;
            if (channel == null) throw new InvalidOperationException("Interaction " + interaction.Id + " has no channel");
            var ticket = interaction.Data[kInvite].GetElementAsInt("TicketId") ?? 0;
            var request = RequestAccept.Create(ticket, interaction.Id);
            if (extension != null) request.Extension = extension;
            IEnvelope<IOpenMediaInteraction> answer = null;
            var answered = new ManualResetEvent(false);
            Action<IEnvelope<IOpenMediaInteraction>> handler = e =>
            {
                if (e.Body == interaction && e.Header.CurrentContext.RawRequest == request) { answer = e; answered.Set(); }
            };
            EventSubscription.Register(handler);
            try
            {
                channel.Send(new Request(request, channel.Endpoint, FQName, ServiceName));
                answered.WaitOne(timeout);
                return answer;
            }
            finally
            {
                EventSubscription.Unregister(handler);
            }
        }
    }
}
