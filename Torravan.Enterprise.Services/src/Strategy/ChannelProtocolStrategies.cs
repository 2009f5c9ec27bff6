/*
 * Strategies a channel runs to send requests and handle messages for one server protocol. Each
 * strategy first checks that the channel's protocol description names its protocol, then acts.
 * Evaluate returning true lets the channel pass the item to its next strategy, and false stops
 * that loop. Channel.Send hands requests only to strategies of type Attach, and Channel.OnReceived
 * hands messages to all the others. The event strategies pair a received message with the pending
 * request it answers, take that request off the channel's request list and publish both as an
 * envelope on the channel.
 */
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Services.Strategy
{
    /// <summary>
    /// Base of the strategies a channel runs for one server protocol.
    /// </summary>
    public abstract class ChannelProtocolStrategy : IStrategy
    {
        /// <summary>
        /// Compared with the upper-cased protocol name, so it must itself be upper case:
        /// "INTERACTIONSERVER" matches a protocol named "InteractionServer", but
        /// "InteractionServer" would match nothing.
        /// </summary>
        private readonly string m_protocolName;

        protected ChannelProtocolStrategy(string name, string protocolName, StrategyType type)
        {
            Name = name;
            m_protocolName = protocolName;
            TargetStrategy = type;
            // Every strategy starts enabled and allowing events; derived classes may change
            // EventAllowed and ExitOnError.
            Enabled = true;
            EventAllowed = true;
        }

        public string Name { get; private set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        public bool EventAllowed { get; protected set; }
        public bool ExitOnError { get; protected set; }
        public StrategyType TargetStrategy { get; private set; }
        public bool Spawn { get; set; }
        /// <summary>
        /// State and Reasons are fixed at Unknown for every strategy here.
        /// </summary>
        public StrategyStateType State { get { return StrategyStateType.Unknown; } }
        public ReasonTypes Reasons { get { return ReasonTypes.Unknown; } }

        /// <summary>
        /// Whether the channel runs the protocol this strategy serves.
        /// </summary>
        protected bool Serves(IClientChannel channel)
        {
            // A null channel, or a protocol without a description, counts as not served, so the
            // strategy lets the item pass.
            var protocol = channel != null ? channel.Protocol as IProtocolDescriptionSupport : null;
            return protocol != null && protocol.ProtocolDescription != null
                && protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == m_protocolName;
        }

        /// <summary>
        /// Return true to let the channel's next strategy see the item, or false to stop the
        /// channel's loop there.
        /// </summary>
        public abstract bool Evaluate<D, T>(D data, T item);

        /// <summary>
        /// MemberwiseClone copies only strings, enums and flags, so DeepCopy can return the same
        /// kind of copy.
        /// </summary>
        public IStrategy ShallowCopy() { return MemberwiseClone() as IStrategy; }
        public IStrategy DeepCopy() { return ShallowCopy(); }
    }

    /// <summary>
    /// Publishes the messages of a server protocol's channel as request envelopes, with the
    /// pending request they answer (which is then no longer pending).
    /// </summary>
    public abstract class ProtocolEventStrategy : ChannelProtocolStrategy
    {
        protected ProtocolEventStrategy(string name, string protocolName) : base(name, protocolName, StrategyType.Unknown) { }

        public override bool Evaluate<D, T>(D data, T item)
        {
            var channel = item as IClientChannel;
            var msg = data as IMessage;
            // Items that are not messages, or that come from another protocol's channel, go on to
            // the next strategy unchanged.
            if (msg == null || !Serves(channel)) return true;
            // A message that matches no pending request, or comes from a channel with no request
            // list, is treated as unsolicited.
            var query = channel.Requests != null ? channel.Requests.GetRequestByMsg(msg) : null;
            IRequest request = query;
            // The answered request is removed by its id, so it is no longer pending. An
            // unsolicited message is wrapped in a new request that carries the sender's endpoint
            // URI.
            if (query != null) channel.Requests.DeleteRequestById(query.RequestId);
            else request = new Request(msg, msg.Endpoint != null ? msg.Endpoint.Uri : null, (string)null, (string)null);
            // The payload context holds both the received message and the message originally sent
            // (null when unsolicited), and the header adds the channel's names and the request's
            // correlator data.
            var header = new Header(new PayLoadContext(msg, query != null ? query.Msg : null, ContextStateType.Unknown, ReasonTypes.Unknown),
                channel.Name, channel.FQName, query != null ? query.CorrelatorData : null);
            // On a channel that cannot publish, the envelope is dropped, yet false is still
            // returned below.
            var publisher = channel as IPublishable<IEnvelope<IRequest>>;
            if (publisher != null) publisher.Publish(new Envelope<IRequest>(request, header));
            // False stops the channel's loop, so later strategies never see a message this
            // strategy has published.
            return false;
        }
    }

    /// <summary>Interaction server messages.</summary>
    public class OpenMediaProtocolEventStrategy : ProtocolEventStrategy
    {
        public OpenMediaProtocolEventStrategy(string name) : base(name, "INTERACTIONSERVER") { }
    }

    /// <summary>Chat server messages.</summary>
    public class WebMediaProtocolEventStrategy : ProtocolEventStrategy
    {
        public WebMediaProtocolEventStrategy(string name) : base(name, "BASICCHAT") { }
    }

    /// <summary>
    /// Sends the requests of an interaction server channel.
    /// </summary>
    public class ChannelMultimediaServiceRequestStrategy : ChannelProtocolStrategy
    {
        /// <summary>
        /// Attach type: Channel.Send offers requests to this strategy, and Channel.OnReceived skips
        /// it.
        /// </summary>
        public ChannelMultimediaServiceRequestStrategy(string name) : base(name, "INTERACTIONSERVER", StrategyType.Attach) { }

        public override bool Evaluate<D, T>(D data, T item)
        {
            var channel = item as IClientChannel;
            var request = data as IRequest;
            if (request == null || !Serves(channel)) return true;
            // When the channel is not open, the request is not sent. False is still returned, so
            // Channel.Send does not send it on the protocol itself. The cast throws if the
            // protocol is not an IOutputChannel.
            if (channel.State == ChannelState.Opened) ((IOutputChannel)channel.Protocol).Send(request.Msg);
            return false;
        }
    }

    /// <summary>
    /// Lets the interaction server messages of a channel go on to the strategies after it.
    /// </summary>
    public class ChannelMultimediaServiceEventStrategy : ChannelProtocolStrategy
    {
        /// <summary>
        /// Defaults: empty description, does not exit on error, events allowed.
        /// </summary>
        public ChannelMultimediaServiceEventStrategy(string name) : this(name, string.Empty, false, true) { }

        public ChannelMultimediaServiceEventStrategy(string name, string description, bool exitOnError, bool eventAllowed)
            : base(name, "INTERACTIONSERVER", StrategyType.Unknown)
        {
            Description = description;
            ExitOnError = exitOnError;
            EventAllowed = eventAllowed;
        }

        /// <summary>
        /// Always lets the message pass, without checking the protocol, so the strategies after it
        /// decide.
        /// </summary>
        public override bool Evaluate<D, T>(D data, T item) { return true; }
    }
}
