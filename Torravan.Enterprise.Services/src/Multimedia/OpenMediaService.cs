/*
 * Tracks interaction server interactions for the places of each client channel and forwards them
 * to subscribers as envelopes. AddChannel records a channel's places and subscribes this service
 * to the channel's request envelopes. Handle then turns each incoming server message into an
 * interaction: it makes one on an invite or a pull, updates a known one otherwise, and publishes
 * the result. The request methods build protocol requests and route them through Ask, which
 * records the request in m_pending so that Handle can match the answer to the interaction that
 * asked. m_places, m_interactions, m_pending and the handler maps are each guarded by a lock on
 * the collection itself.
 */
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
using EmailInteraction = Torravan.Enterprise.Interaction.EmailInteraction;
using ChatInteraction = Torravan.Enterprise.Interaction.ChatInteraction;
using SmsInteraction = Torravan.Enterprise.Interaction.SmsInteraction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionDelivery;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// What the strategy that makes an interaction from an invite is given, and gives back.
    /// </summary>
    public class CreateInteractionContainer
    {
        /// <summary>
        /// The envelope of the message that leads to the new interaction, as Handle received it.
        /// </summary>
        public IEnvelope<IRequest> Envelope { get; set; }
        /// <summary>
        /// The places of the channel the message came on; this is an empty array when no channel is
        /// known.
        /// </summary>
        public IEnumerable<IDevice> DeviceList { get; set; }
        /// <summary>
        /// This is filled from the message's InteractionType, not from the InteractionMediatype
        /// that CreateInteraction uses to choose the kind of interaction.
        /// </summary>
        public string MediaType { get; set; }
        /// <summary>
        /// Left null for the strategy to fill; if it stays null, CreateInteraction makes the
        /// interaction itself from the media type.
        /// </summary>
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
        /// <summary>
        /// The key under interaction.Data where an invite's TicketId is kept; AcceptInteraction and
        /// DeclineInteraction read it back, using 0 when it is missing.
        /// </summary>
        private const string kInvite = "Invite";
        /// <summary>
        /// Maps each channel to the places it serves; AddChannel never stores a null array, so the
        /// Contains calls in ChannelOf and CreateInteraction can always run.
        /// </summary>
        private readonly Dictionary<IClientChannel, IDevice[]> m_places = new Dictionary<IClientChannel, IDevice[]>();
        /// <summary>
        /// Holds every interaction this service knows of; invites, pulls and MakeInteraction add to
        /// it, and only DeleteInteraction removes from it.
        /// </summary>
        private readonly List<IOpenMediaInteraction> m_interactions = new List<IOpenMediaInteraction>();
        // The requests sent and not yet answered (a request's hash changes when it is sent).
        private readonly List<KeyValuePair<IMessage, IOpenMediaInteraction>> m_pending = new List<KeyValuePair<IMessage, IOpenMediaInteraction>>();
        /// <summary>
        /// Optional; when null, CreateInteraction picks the kind of interaction by its media type
        /// alone.
        /// </summary>
        private IStrategy m_createStrategy;
        /// <summary>
        /// Holds the value behind Description; nothing else in this class reads it.
        /// </summary>
        private string m_Description;

        /// <summary>
        /// Unity builds the service through this constructor, with the container passed to the base
        /// subscriber.
        /// </summary>
        [InjectionConstructor]
        public OpenMediaService(IContainerBase provider) : base(provider) { }

        /// <summary>
        /// Each header this service publishes is stamped with this name, and it is also passed to
        /// ProtocolRequest.Ask.
        /// </summary>
        public override string ServiceName { get { return "openmediaService"; } }
        public override string Description { get { return m_Description; } set { m_Description = value; } }

        /// <summary>
        /// Applies to the invites and pulls that arrive after the call; interactions that already
        /// exist keep their kind.
        /// </summary>
        public void SetStrategyCreateInteraction(IStrategy strategy) { m_createStrategy = strategy; }

        /// <summary>
        /// Takes the interaction server messages of the channel for its places.
        /// </summary>
        public IOpenMediaService AddChannel(IClientChannel channel, params IDevice[] places)
        {
            // Fails before any state changes, so a null channel leaves no entry in m_places.
            if (channel == null) throw new ArgumentNullException("channel");
            // A second call for the same channel replaces its places, and null is stored as an
            // empty array.
            lock (m_places) m_places[channel] = places ?? new IDevice[0];
            // Each strategy type is added only when the channel lacks one, so calling AddChannel
            // again does not stack duplicate strategies.
            if (!channel.Strategy.Any(s => s is OpenMediaProtocolEventStrategy)) channel.Strategy.Add(new OpenMediaProtocolEventStrategy("InteractionServer"));
            if (!channel.Strategy.Any(s => s is ChannelMultimediaServiceRequestStrategy)) channel.Strategy.Add(new ChannelMultimediaServiceRequestStrategy("SendOpenMediaRequests"));
            ((IBrokerSubscriber<IEnvelope<IRequest>>)channel).EventSubscription.Register(this);
            // Returns the service, so that calls can be chained.
            return this;
        }

        /// <summary>The channel the place was added on (the first channel when none names it).</summary>
        public IClientChannel ChannelOf(IDevice place)
        {
            // Example: if the place is listed on no channel, the first key is returned; when there
            // are no channels at all, the result is null. When several channels list the place,
            // the first in dictionary order wins.
            lock (m_places) return m_places.Where(p => p.Value.Contains(place)).Select(p => p.Key).FirstOrDefault() ?? m_places.Keys.FirstOrDefault();
        }

        public IOpenMediaInteraction[] GetInteractions(IDevice place)
        {
            // A null place returns every interaction; an interaction with null Devices matches any
            // place.
            lock (m_interactions)
                return m_interactions.Where(i => place == null || ((OpenMediaInteraction)i).Devices == null || ((OpenMediaInteraction)i).Devices.Contains(place)).ToArray();
        }

        public IOpenMediaInteraction[] GetInteractions(string interactionId)
        {
            // Compares ids with string equality, so a null id matches interactions whose Id is
            // null. Duplicate ids all come back.
            lock (m_interactions) return m_interactions.Where(i => i.Id == interactionId).ToArray();
        }

        /// <summary>
        /// A null filter means this subscriber receives every request envelope of the channels it
        /// is registered on.
        /// </summary>
        public IPredicatable<IEnvelope<IRequest>> Filter { get { return null; } }

        /// <summary>
        /// Runs for every message from a registered channel. A pull creates or reuses interactions
        /// and publishes each one as Created. An invite for an unknown id makes a new interaction.
        /// Any other message updates the matched interaction, or is dropped when it matches none
        /// and answers no pending request. Messages that do go on are published with state Updated,
        /// Created or Failed.
        /// </summary>
        public void Handle(IEnvelope<IRequest> obj)
        {
            // An envelope without a header, context or message is ignored, so the later code can
            // dereference context safely.
            var context = obj != null && obj.Header != null ? obj.Header.CurrentContext : null;
            var msg = context != null ? context.msg : null;
            if (msg == null) return;
            // When the message names no interaction, the id is taken from the request that caused
            // it; id stays null if neither has one.
            var id = OpenMediaInteraction.InteractionIdOf(msg) ?? OpenMediaInteraction.InteractionIdOf(context.RawRequest);
            IOpenMediaInteraction interaction;
            // With a null id nothing is matched, so the only interaction available is the one the
            // pending request named.
            lock (m_interactions) interaction = m_interactions.FirstOrDefault(i => id != null && i.Id == id);
            // The answer to a request of this service is for the interaction the request named.
            IOpenMediaInteraction requested = null;
            bool answers;
            lock (m_pending)
            {
                // The match is by reference to the same request object that Ask stored, because
                // the request's hash can no longer be trusted.
                var pending = m_pending.FindIndex(p => ReferenceEquals(p.Key, context.RawRequest));
                answers = pending >= 0;
                if (answers) requested = m_pending[pending].Value;
            }
            // The interaction the message itself names takes precedence over the one the request
            // named.
            if (interaction == null) interaction = requested;
            var state = ContextStateType.Updated;
            // The interactions a pull gives the place are offered as an invite offers one.
            var pulled = msg.Name == "EventPulledInteractions" && msg.Contains("Interactions") ? msg["Interactions"] as KeyValueCollection : null;
            if (pulled != null && pulled.Count > 0)
            {
                foreach (string key in pulled.AllKeys)
                {
                    var properties = pulled[key] as KeyValueCollection ?? new KeyValueCollection();
                    // The id comes from the entry's InteractionId property when present; otherwise
                    // the entry's key is used.
                    var pulledId = properties["InteractionId"] as string ?? key;
                    IOpenMediaInteraction made;
                    // An interaction already known is reused rather than made twice, but it is
                    // still published as Created below.
                    lock (m_interactions) made = m_interactions.FirstOrDefault(i => i.Id == pulledId);
                    if (made == null)
                    {
                        // Passing the entry's properties lets their InteractionMediatype decide
                        // the kind of interaction when the message has no Interaction part.
                        made = CreateInteraction(obj, msg, properties);
                        ((OpenMediaInteraction)made).SetProperties(properties);
                        // Example: if the properties lack InteractionId and the key is "X", the
                        // interaction gets "X" as its id, so GetInteractions("X") finds it.
                        if (made.Id == null) ((OpenMediaInteraction)made).SetProperties(new System.Collections.Hashtable { { "InteractionId", key } });
                        lock (m_interactions) m_interactions.Add(made);
                    }
                    ((ISubscribeable<IEnvelope<IRequest>>)made).Handle(obj);
                    // Every pulled interaction gets its own envelope, carrying the pull message
                    // and a Created state.
                    Publish<IEnvelope<IOpenMediaInteraction>>(new Envelope<IOpenMediaInteraction>(obj.Body, made, new Header(new PayLoadContext(msg, context.RawRequest, ContextStateType.Created, ReasonTypes.Created), ServiceName, FQName, obj.Header.CorrelatorData)));
                }
                // The pending entry is cleared once, after all pulled interactions are handled.
                // The return means the pull event itself is not published a second time.
                lock (m_pending) m_pending.RemoveAll(p => ReferenceEquals(p.Key, context.RawRequest));
                return;
            }
            // An invite makes the interaction.
            if (interaction == null && msg.Name == "EventInvite")
            {
                // Routed through the create strategy when one is set; otherwise the media type
                // decides.
                interaction = CreateInteraction(obj, msg);
                // Keeps the invite's ticket, which the accept and reject requests must name.
                if (msg.Name == "EventInvite") interaction.Data[kInvite].SetElement("TicketId", msg["TicketId"]);
                lock (m_interactions) m_interactions.Add(interaction);
                // Created makes the header below carry ReasonTypes.Created as well.
                state = ContextStateType.Created;
            }
            // When a message answers a pending request, it goes on even with no interaction, as
            // for MakeInteraction's submit; the published envelope then has a null body.
            if (interaction == null && !answers) return;
            // Once the interaction took an answer here, its request's Ask no longer gives it.
            lock (m_pending)
            {
                // The interaction is handed the message and the pending entry is removed as one
                // step under m_pending, which is the same lock Ask holds when it checks whether
                // the request is still pending.
                if (interaction != null) ((ISubscribeable<IEnvelope<IRequest>>)interaction).Handle(obj);
                if (answers) m_pending.RemoveAll(p => ReferenceEquals(p.Key, context.RawRequest));
            }
            // EventError always yields Failed, whatever state was chosen above. The reason is
            // Created only for an interaction made by this message.
            var header = new Header(new PayLoadContext(msg, context.RawRequest, msg.Name == "EventError" ? ContextStateType.Failed : state, state == ContextStateType.Created ? ReasonTypes.Created : ReasonTypes.None), ServiceName, FQName, obj.Header.CorrelatorData);
            // The server's error code and text tell the callers why.
            if (msg.Name == "EventError")
                Torravan.Enterprise.Protocols.ProtocolRequest.Refusal(header, msg, "ErrorDescription");
            // Listeners added through RegisterEvents skip envelopes with a null body, so answers
            // with no interaction reach only direct subscribers.
            Publish<IEnvelope<IOpenMediaInteraction>>(new Envelope<IOpenMediaInteraction>(obj.Body, interaction, header));
        }

        private IOpenMediaInteraction CreateInteraction(IEnvelope<IRequest> envelope, Platform.Commons.Protocols.IMessage invite, KeyValueCollection pulled = null)
        {
            IDevice[] places;
            // Picks the channel whose endpoint equals the message's endpoint URI, falling back to
            // the first channel.
            var channel = m_places.Keys.FirstOrDefault(c => c.Endpoint != null && invite.Endpoint != null && c.Endpoint.Equals(invite.Endpoint.Uri)) ?? m_places.Keys.FirstOrDefault();
            // When there is no channel at all, the interaction is made with no places.
            lock (m_places) places = channel != null ? m_places[channel] : new IDevice[0];
            // The message's Interaction part, when present, supplies the media type; otherwise the
            // pulled properties do.
            var properties = invite.Contains("Interaction") ? invite["Interaction"] as Platform.Commons.Protocols.Internal.IDataSupport : null;
            var mediaType = properties != null ? properties.Properties["InteractionMediatype"] as string : pulled != null ? pulled["InteractionMediatype"] as string : null;
            var container = new CreateInteractionContainer
            {
                Envelope = envelope,
                DeviceList = places,
                MediaType = invite.Contains("InteractionType") ? invite["InteractionType"] as string : null
            };
            // The strategy gets this service as its second argument and may put an interaction
            // into container.Interaction.
            if (m_createStrategy != null) m_createStrategy.Evaluate(container, this);
            var interaction = container.Interaction;
            if (interaction == null)
            {
                // The interaction's media names the kind of interaction made.
                switch (mediaType)
                {
                    // Example: "chat" and "smssession" both make a ChatInteraction, while null or
                    // any unlisted media makes a plain OpenMediaInteraction.
                    case "email": interaction = new EmailInteraction(places); break;
                    case "chat": case "smssession": interaction = new ChatInteraction(places); break;
                    case "sms": interaction = new SmsInteraction(places); break;
                    case "webcallback": interaction = new Torravan.Enterprise.Interaction.CallbackInteraction(places); break;
                    default: interaction = new OpenMediaInteraction(places); break;
                }
                // Only an interaction made by the switch passes through Evaluate; one supplied by
                // the strategy does not.
                Evaluate<IInteraction>(interaction);
            }
            // Set either way, because the request methods that take only an interaction send on
            // its ActiveChannel.
            interaction.ActiveChannel = channel;
            return interaction;
        }

        /// <summary>
        /// Sends the request on the channel and waits, up to the timeout in milliseconds (-1: no
        /// limit), for the server's answer, as the interaction's envelope; null when none came. The
        /// answer is published as the interaction's envelope too, in the channel's order.
        /// </summary>
        public IEnvelope<IOpenMediaInteraction> Ask(IClientChannel channel, IOpenMediaInteraction interaction, IMessage request, int timeout, string correlatorData)
        {
            // Throws before anything is pending; the message names the interaction's id, which may
            // be empty.
            if (channel == null) throw new InvalidOperationException("Interaction " + (interaction != null ? interaction.Id : null) + " has no channel");
            IEnvelope<IRequest> answer = null;
            // Added before sending, so that an answer which Handle receives while
            // ProtocolRequest.Ask is still waiting can be matched to this interaction.
            lock (m_pending) m_pending.Add(new KeyValuePair<IMessage, IOpenMediaInteraction>(request, interaction));
            try
            {
                // Returns null when no answer arrives within the timeout.
                answer = Torravan.Enterprise.Protocols.ProtocolRequest.Ask(channel, request, timeout, correlatorData, FQName, ServiceName);
                // The interaction takes the answer at once, unless the channel handed it on already (it hands it on in order)
                // or has still to hand on an earlier request's answer for it, whose envelope would then show this later state.
                lock (m_pending)
                {
                    // The index is -1 when Handle already handed the answer on and removed the
                    // entry.
                    int at = m_pending.FindIndex(p => ReferenceEquals(p.Key, request));
                    // Example: requests A and then B go out for one interaction, and B returns
                    // while A's answer is still pending. B's index is 1, and Take(1) holds A for
                    // the same interaction, so Ask leaves B's answer for Handle to deliver in
                    // order.
                    if (answer != null && interaction != null && at >= 0 && !m_pending.Take(at).Any(p => p.Value == interaction)) ((ISubscribeable<IEnvelope<IRequest>>)interaction).Handle(answer);
                }
                // Even with a null answer, the interaction and service name are passed on to be
                // wrapped.
                return MultimediaRequest.Envelope(interaction, answer, ServiceName);
            }
            finally
            {
                // An answer leaves the list when the channel hands it on.
                if (answer == null) lock (m_pending) m_pending.RemoveAll(p => ReferenceEquals(p.Key, request));
            }
        }

        /// <summary>
        /// The interaction's ActiveChannel is used; when it is null, the public Ask throws
        /// InvalidOperationException.
        /// </summary>
        private IEnvelope<IOpenMediaInteraction> Ask(IOpenMediaInteraction interaction, IMessage request, int timeout, string correlatorData)
        {
            if (interaction == null) throw new ArgumentNullException("interaction");
            return Ask(interaction.ActiveChannel, interaction, request, timeout, correlatorData);
        }

        /// <summary>The reason the callers give as the server's reason.</summary>
        internal static ReasonInfo Reason(KeyValueCollection reasons)
        {
            // A null or empty collection sends no reason. A missing numeric "Reason" becomes 0.
            if (reasons == null || reasons.Count == 0) return null;
            // The system name and description are read as strings; values of another type become
            // null.
            return ReasonInfo.Create(reasons["ReasonSystemName"] as string, reasons["ReasonDescription"] as string, reasons.ContainsKey("Reason") ? reasons.GetAsInt("Reason") : 0);
        }

        public IEnvelope<IOpenMediaInteraction> AcceptInteraction(IOpenMediaInteraction interaction, KeyValueCollection extension, int timeout, string correlatorData = null)
        {
            if (interaction == null) throw new ArgumentNullException("interaction");
            // Interactions made without an invite, such as pulled or submitted ones, send ticket
            // 0.
            var request = RequestAccept.Create(interaction.Data[kInvite].GetElementAsInt("TicketId") ?? 0, interaction.Id);
            // Replaces any extension the request was created with.
            if (extension != null) request.Extension = extension;
            return Ask(interaction, request, timeout, correlatorData);
        }

        public IEnvelope<IOpenMediaInteraction> DeclineInteraction(IOpenMediaInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions, int timeout)
        {
            if (interaction == null) throw new ArgumentNullException("interaction");
            // Unlike the other requests, this one is always sent with a null correlator.
            return Ask(interaction, RequestReject.Create(0, extensions, interaction.Data[kInvite].GetElementAsInt("TicketId") ?? 0, interaction.Id, Reason(reasons)), timeout, null);
        }

        public IEnvelope<IOpenMediaInteraction> LeaveInteraction(IOpenMediaInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions, int timeout = Timeout.Infinite, string correlatorData = null)
        {
            // The request is built from interaction.Id before Ask runs, so interaction must not be
            // null here. The timeout defaults to waiting without limit.
            return Ask(interaction, RequestLeaveInteraction.Create(0, extensions, interaction.Id, Reason(reasons)), timeout, correlatorData);
        }

        public IEnvelope<IOpenMediaInteraction> StopProcessing(IOpenMediaInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions, int timeout = Timeout.Infinite, string correlatorData = null)
        {
            // DeleteInteraction relies on this call, using its default timeout.
            return Ask(interaction, RequestStopProcessing.Create(0, extensions, interaction.Id, Reason(reasons)), timeout, correlatorData);
        }

        public IEnvelope<IOpenMediaInteraction> PlaceInQueue(IOpenMediaInteraction interaction, string queue, KeyValueCollection reasons, KeyValueCollection extensions, int timeout = Timeout.Infinite, string correlatorData = null)
        {
            // The queue name is sent as given, with no check.
            return Ask(interaction, RequestPlaceInQueue.Create(0, extensions, interaction.Id, queue, Reason(reasons)), timeout, correlatorData);
        }

        public IEnvelope<IOpenMediaInteraction> PlaceInWorkbin(IClientChannel channel, IOpenMediaInteraction interaction, WorkbinInfo workbin, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData, int timeout)
        {
            // An explicit channel takes precedence over the interaction's ActiveChannel; with a
            // null channel, the interaction must not be null.
            return Ask(channel ?? interaction.ActiveChannel, interaction, RequestPlaceInWorkbin.Create(0, extensions, interaction.Id, workbin, Reason(reasons)), timeout, correlatorData);
        }

        /// <summary>Transfers the interaction to the agent (or place) named by the destination.</summary>
        public IEnvelope<IOpenMediaInteraction> TransferAgent(IOpenMediaInteraction interaction, string destination, KeyValueCollection reasons, KeyValueCollection extensions, int timeout, string correlatorData)
        {
            // The destination is sent as the transfer target, and the request carries no reason.
            return Ask(interaction, RequestTransfer.Create(0, extensions, interaction.Id, destination, null), timeout, correlatorData);
        }

        public IEnvelope<IOpenMediaInteraction> ConferenceAgent(IOpenMediaInteraction interaction, string destination, Visibility visibility, KeyValueCollection extensions, int timeout)
        {
            // The request always asks for conference mode.
            return Ask(interaction, RequestConference.Create(0, extensions, interaction.Id, destination, null, VisibilityMode.Conference), timeout, null);
        }

        /// <summary>Takes the interaction of that id for the place (from a workbin or a queue).</summary>
        public IEnvelope<IOpenMediaInteraction> Pull(IClientChannel channel, IDevice place, string interactionId, KeyValueCollection reasons, KeyValueCollection extensions, int timeout, string correlatorData)
        {
            var parameters = new KeyValueCollection();
            parameters.Add("InteractionId", interactionId);
            // The result is null when the interaction is not yet known; Handle's pull branch then
            // creates it from the server's answer.
            IOpenMediaInteraction interaction = GetInteractions(interactionId).FirstOrDefault();
            // The interaction to take is named only in the parameters collection.
            return Ask(channel, interaction, RequestPull.Create(0, extensions, "", parameters, 1, 0, false, Reason(reasons)), timeout, correlatorData);
        }

        public IAsyncResult BeginPull(IClientChannel channel, IDevice place, string interactionId, KeyValueCollection reasons, KeyValueCollection extensions, int timeout, AsyncCallback callback, object state, string correlatorData)
        {
            // Runs the same Pull on a thread-pool thread through the delegate's BeginInvoke.
            Func<IEnvelope<IOpenMediaInteraction>> pull = () => Pull(channel, place, interactionId, reasons, extensions, timeout, correlatorData);
            // The IAsyncResult returned here must be the one passed to EndPull, which recovers the
            // delegate from it.
            return pull.BeginInvoke(callback, state);
        }

        public IEnvelope<IOpenMediaInteraction> EndPull(IAsyncResult result)
        {
            // Rethrows any exception that Pull raised, and blocks until Pull finishes.
            return ((Func<IEnvelope<IOpenMediaInteraction>>)((System.Runtime.Remoting.Messaging.AsyncResult)result).AsyncDelegate).EndInvoke(result);
        }

        public IEnvelope<IOpenMediaInteraction> GetInteractionProperties(IClientChannel channel, IDevice place, string interactionId, KeyValueCollection extensions, int timeout = Timeout.Infinite)
        {
            // If the interaction is unknown, the answer is still published, but with a null body.
            return Ask(channel, GetInteractions(interactionId).FirstOrDefault(), RequestGetInteractionProperties.Create(interactionId, 0, false, extensions), timeout, null);
        }

        /// <summary>The interaction's user data, as this desktop holds it.</summary>
        public KeyValueCollection GetAttachedData(IOpenMediaInteraction interaction)
        {
            // Returns the live collection, not a copy, so changes made to it are not sent until
            // SaveAttachedData or SetAttachedData runs.
            return interaction != null ? interaction.AttachedDataInformation : null;
        }

        /// <summary>Adds or changes the user data and saves them on the server.</summary>
        public IEnvelope<IOpenMediaInteraction> SetAttachedData(IOpenMediaInteraction interaction, KeyValueCollection data, int timeout = Timeout.Infinite, string correlatorData = null)
        {
            // Example: the interaction holds {A: 1} and data is {A: 2, B: 3}. Then changed becomes
            // {A: 2} and added becomes {B: 3}, and the local data becomes {A: 2, B: 3} before the
            // request is sent.
            var added = new KeyValueCollection();
            var changed = new KeyValueCollection();
            foreach (string key in data.AllKeys)
            {
                (interaction.AttachedDataInformation.ContainsKey(key) ? changed : added).Add(key, data[key]);
                interaction.AttachedDataInformation[key] = data[key];
            }
            // The local data keeps the new values even if the server refuses the change.
            return Ask(interaction, RequestChangeProperties.Create(0, null, interaction.Id, added, changed, null, null), timeout, correlatorData);
        }

        public IEnvelope<IOpenMediaInteraction> SetAttachedData(IOpenMediaInteraction interaction, string key, object value, int timeout = Timeout.Infinite)
        {
            var data = new KeyValueCollection();
            data.Add(key, value);
            // Builds a one-entry collection and sends it through the other overload.
            return SetAttachedData(interaction, data, timeout);
        }

        public IEnvelope<IOpenMediaInteraction> RemoveAttachedData(IOpenMediaInteraction interaction, string key)
        {
            var deleted = new KeyValueCollection();
            // Only the key of the deleted entry is used for the removal; its value is left empty.
            deleted.Add(key, "");
            // The key is removed locally first, whatever the server answers.
            interaction.AttachedDataInformation.Remove(key);
            return Ask(interaction, RequestChangeProperties.Create(0, null, interaction.Id, null, null, deleted, null), Timeout.Infinite, null);
        }

        /// <summary>Sends the whole user data the desktop holds to the server.</summary>
        public IEnvelope<IOpenMediaInteraction> SaveAttachedData(IOpenMediaInteraction interaction)
        {
            // The whole local collection is sent as changed entries, so server values for keys
            // missing from it are left as they are.
            return Ask(interaction, RequestChangeProperties.Create(0, null, interaction.Id, null, interaction.AttachedDataInformation, null, null), Timeout.Infinite, null);
        }

        /// <summary>Stops the interaction on the server and forgets it.</summary>
        public IEnvelope<IOpenMediaInteraction> DeleteInteraction(IOpenMediaInteraction interaction)
        {
            // Waits without limit, because StopProcessing's default timeout is infinite.
            var answer = StopProcessing(interaction, null, null);
            // The interaction is forgotten whatever the answer, even a failure.
            lock (m_interactions) m_interactions.Remove(interaction);
            return answer;
        }

        /// <summary>
        /// Submits a new interaction of the media (into the queue) and answers with it, once the
        /// server made it.
        /// </summary>
        public IEnvelope<IOpenMediaInteraction> MakeInteraction(IClientChannel channel, IDevice place, string interactionId, string mediaType, MediaDirectionType direction, string subtype,
            string parentInteractionId, string queue, KeyValueCollection messageParameters, KeyValueCollection actionsParameters, KeyValueCollection userData, KeyValueCollection extensions,
            int timeout, string correlatorData)
        {
            // Example: MediaDirectionType.Out sends "Outbound", In sends "Inbound", and every
            // other value sends "Internal".
            var request = RequestSubmit.Create(mediaType, direction == MediaDirectionType.Out ? "Outbound" : direction == MediaDirectionType.In ? "Inbound" : "Internal");
            if (subtype != null) request.InteractionSubtype = subtype;
            if (queue != null) request.Queue = queue;
            if (parentInteractionId != null) request.ParentInteractionId = parentInteractionId;
            if (userData != null) request.UserData = userData;
            if (extensions != null) request.Extension = extensions;
            if (interactionId != null) request.InteractionId = interactionId;
            // Sent with no interaction, so the pending entry holds null and Handle publishes the
            // acknowledgement with a null body.
            var answer = Ask(channel, null, request, timeout, correlatorData);
            // A missing answer, or one whose header state is above zero, is returned as it is and
            // no interaction is made.
            if (answer == null || answer.Header.State > 0) return answer;
            // The acknowledgement names the new interaction (in its extension).
            var ack = answer.Header.CurrentContext.msg;
            var extension = ack.Contains("Extension") ? ack["Extension"] as KeyValueCollection : null;
            // The id is read from the acknowledgement's InteractionId, falling back to the one in
            // its extension; without either, no interaction is made.
            var id = ack.Contains("InteractionId") ? ack["InteractionId"] as string : extension != null ? extension["InteractionId"] as string : null;
            if (id == null) return answer;
            var properties = new System.Collections.Hashtable
            {
                { "InteractionId", id }, { "InteractionMediatype", mediaType }, { "InteractionSubtype", subtype },
                { "InteractionParentInteractionId", parentInteractionId }, { "InteractionUserData", userData ?? new KeyValueCollection() },
                { "InteractionType", request.InteractionType }
            };
            // Only "email" and "sms" get their own kinds here, and the create strategy is not
            // used. The place becomes a one-element array.
            var made = mediaType == "email" ? new EmailInteraction(new[] { place }) : mediaType == "sms" ? new SmsInteraction(new[] { place }) : new OpenMediaInteraction(new[] { place });
            made.SetProperties(properties);
            // Setting the channel lets later requests for this interaction reach the same server.
            made.ActiveChannel = channel;
            // The acknowledgement gives the new interaction its state.
            ((ISubscribeable<IEnvelope<IRequest>>)made).Handle(new Envelope<IRequest>(null, answer.Header));
            // Added only after it has taken the acknowledgement, so GetInteractions never returns
            // it half-built.
            lock (m_interactions) m_interactions.Add(made);
            // The new interaction reaches the subscribers (the desktop) with the request's correlator.
            var created = new Envelope<IOpenMediaInteraction>(made, new Header(new PayLoadContext(ack, answer.Header.CurrentContext.RawRequest, ContextStateType.Created, ReasonTypes.Created), ServiceName, FQName, correlatorData));
            Publish<IEnvelope<IOpenMediaInteraction>>(created);
            // The caller gets the same envelope the subscribers received.
            return created;
        }

        /// <summary>
        /// Registers the place's client as supervisor. The interaction server has no request of its
        /// own for it: the client registers again, under the place's name.
        /// </summary>
        public IEnvelope<IInteraction> RegisterClientAsSupervisor(IClientChannel channel, IDevice place, KeyValueCollection extensions)
        {
            // Registers the agent application client under the place's name; the place must not be
            // null.
            var request = Platform.OpenMedia.Protocols.InteractionServer.Requests.RequestRegisterClient.Create(InteractionClient.AgentApplication, place.Name);
            // Replaces any extension the request was created with.
            if (extensions != null) request.Extension = extensions;
            // Waits without limit, and the answer is rewrapped as a plain interaction envelope.
            return AsInteraction(Ask(channel, null, request, Timeout.Infinite, null));
        }

        public IEnvelope<IInteraction> UnregisterClientAsSupervisor(IClientChannel channel, IDevice place, KeyValueCollection extensions)
        {
            // Waits without limit, and carries no correlator.
            return AsInteraction(Ask(channel, null, Platform.OpenMedia.Protocols.InteractionServer.Requests.RequestUnregisterClient.Create(0, extensions), Timeout.Infinite, null));
        }

        /// <summary>Has the server report the agent states and interactions of the reported place.</summary>
        public IEnvelope<IInteraction> StartPlaceReporting(IClientChannel channel, IDevice place, IDevice reportedPlace, KeyValueCollection extensions, string correlatorData)
        {
            // The reported place must be a Core.Device.Device, because its TenantID is read
            // through that cast.
            var request = Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement.RequestStartPlaceAgentStateReporting.Create(0, reportedPlace.Name, ((Core.Device.Device)reportedPlace).TenantID, extensions);
            return AsInteraction(Ask(channel, null, request, Timeout.Infinite, correlatorData));
        }

        public IEnvelope<IInteraction> StopPlaceReporting(IClientChannel channel, IDevice place, IDevice reportedPlace, KeyValueCollection extensions, string correlatorData)
        {
            // Uses the same name and tenant as StartPlaceReporting, so both must be given the same
            // reported place.
            var request = Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement.RequestStopPlaceAgentStateReporting.Create(0, reportedPlace.Name, ((Core.Device.Device)reportedPlace).TenantID, extensions);
            return AsInteraction(Ask(channel, null, request, Timeout.Infinite, correlatorData));
        }

        /// <summary>The place joins the interaction: coaching, muted (monitoring) or in conference.</summary>
        public IEnvelope<IOpenMediaInteraction> IntrudeInteraction(IClientChannel channel, IDevice place, string interactionId, Visibility visibility, KeyValueCollection extensions, int timeout)
        {
            // Example: Coach maps to Coach, Mute to Monitor, and any other visibility to
            // Conference.
            var mode = visibility == Visibility.Coach ? VisibilityMode.Coach : visibility == Visibility.Mute ? VisibilityMode.Monitor : VisibilityMode.Conference;
            // The interaction may be unknown here; the answer then has a null body.
            return Ask(channel, GetInteractions(interactionId).FirstOrDefault(), RequestIntrude.Create(0, extensions, mode, interactionId), timeout, null);
        }

        private static IEnvelope<IInteraction> AsInteraction(IEnvelope<IOpenMediaInteraction> answer)
        {
            // The body and header are passed on, not copied; a null answer stays null.
            return answer != null ? new Envelope<IInteraction>(answer.Body, answer.Header) : null;
        }

        /// <summary>
        /// Keyed by channel and handler together, so one handler can listen on several channels.
        /// </summary>
        private readonly Dictionary<Tuple<IClientChannel, Delegate>, Action<IEnvelope<IRequest>>> m_reportHandlers = new Dictionary<Tuple<IClientChannel, Delegate>, Action<IEnvelope<IRequest>>>();

        /// <summary>The handler gets the interactions the channel's server events name (once, however often registered).</summary>
        public IOpenMediaService RegisterEvents(IClientChannel channel, Action<IEnvelope<IMonitoredInteraction>> handler)
        {
            // Only server events that carry an Interaction attribute reach the handler.
            return Report(channel, handler, "Interaction", m => new MonitoredInteraction(m));
        }

        /// <summary>The handler gets the agents the channel's server events name (once, however often registered).</summary>
        public IOpenMediaService RegisterEvents(IClientChannel channel, Action<IEnvelope<IMonitoredInfo>> handler)
        {
            // Only server events that carry an AgentDescription attribute reach the handler.
            return Report(channel, handler, "AgentDescription", m => new MonitoredInfo(m));
        }

        private IOpenMediaService Report<T>(IClientChannel channel, Action<IEnvelope<T>> handler, string attribute, Func<IMessage, T> body)
        {
            // Tuple equality compares the components, so registering the same channel and handler
            // again finds this key.
            var key = Tuple.Create(channel, (Delegate)handler);
            // The handler gets the events in order, off the channel's receiving thread: it may wait
            // for the server's answer to a request of its own.
            var queue = System.Threading.Tasks.Task.FromResult(0) as System.Threading.Tasks.Task;
            // Each registration has its own forward, queue and key, and they live as long as the
            // listener does.
            Action<IEnvelope<IRequest>> forward = e =>
            {
                var context = e.Header.CurrentContext;
                // Events without the attribute are skipped before any envelope is built.
                if (context == null || context.msg == null || !context.msg.Contains(attribute)) return;
                var header = new Header(new PayLoadContext(context.msg, context.RawRequest, ContextStateType.Updated, ReasonTypes.None), ServiceName, FQName, e.Header.CorrelatorData);
                var envelope = new Envelope<T>(e.Body, body(context.msg), header);
                // Each call is chained after the previous one, so the handler sees events in
                // arrival order. A continuation runs even if the previous call failed, so one
                // exception does not stop later events.
                lock (key) queue = queue.ContinueWith(t => handler(envelope));
            };
            lock (m_reportHandlers)
            {
                // A repeat registration returns here, before listening again, so the handler is
                // not called twice per event.
                if (m_reportHandlers.ContainsKey(key)) return this;
                m_reportHandlers[key] = forward;
            }
            // The listener is added outside the lock; the map entry already marks this pair as
            // registered.
            MultimediaRequest.Listen(channel, forward);
            return this;
        }

        /// <summary>
        /// Keyed by handler alone; registering the same handler again replaces the stored forward.
        /// </summary>
        private readonly Dictionary<Action<IEnvelope<IInteraction>>, Action<IEnvelope<IOpenMediaInteraction>>> m_handlers = new Dictionary<Action<IEnvelope<IInteraction>>, Action<IEnvelope<IOpenMediaInteraction>>>();

        /// <summary>The handler gets the envelopes of the interactions of the channel.</summary>
        public IOpenMediaService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler)
        {
            // A null channel passes the interactions of every channel. Otherwise only interactions
            // whose ActiveChannel is that channel pass.
            Action<IEnvelope<IOpenMediaInteraction>> forward = e =>
            {
                // The request that caused it travels along (the chat reads its accept's answer by the request's name).
                var caused = e as Envelope<IOpenMediaInteraction>;
                if (e.Body != null && (channel == null || e.Body.ActiveChannel == channel)) handler(new Envelope<IInteraction>(caused != null ? caused.request : null, e.Body, e.Header));
            };
            // The stored forward is what UnRegisterEvents later uses to unregister.
            lock (m_handlers) m_handlers[handler] = forward;
            EventSubscription.Register(forward);
            return this;
        }

        /// <summary>
        /// These overloads pass only the channel and handler to the plain overload.
        /// </summary>
        public IOpenMediaService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler, string[] strategyList, IFilter[] filterList) { return RegisterEvents(channel, handler); }
        public IOpenMediaService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler, IStrategy[] strategyList, IFilter[] filterList) { return RegisterEvents(channel, handler); }
        public IOpenMediaService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler, Attribute[] strategyList, Attribute[] filterList) { return RegisterEvents(channel, handler); }

        /// <summary>Takes the channel's messages for the places it already serves (none when new).</summary>
        public IOpenMediaService AddChannel(IClientChannel channel)
        {
            // An unknown channel gives null here, which AddChannel stores as an empty array.
            IDevice[] places;
            lock (m_places) m_places.TryGetValue(channel, out places);
            return AddChannel(channel, places);
        }

        public IOpenMediaService RemoveChannel(IClientChannel channel)
        {
            // Only the places are forgotten; interactions on this channel stay in m_interactions,
            // and the strategies stay on the channel.
            lock (m_places) m_places.Remove(channel);
            ((IBrokerSubscriber<IEnvelope<IRequest>>)channel).EventSubscription.Unregister(this);
            return this;
        }

        /// <summary>Whether the handler gets the interactions from this service.</summary>
        internal bool Delivers(Action<IEnvelope<IInteraction>> handler)
        {
            // True only for a handler that was registered and not yet unregistered.
            lock (m_handlers) return m_handlers.ContainsKey(handler);
        }

        public IOpenMediaService UnRegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler)
        {
            Action<IEnvelope<IOpenMediaInteraction>> forward;
            // An unknown handler leaves forward null, so nothing is unregistered.
            lock (m_handlers) if (m_handlers.TryGetValue(handler, out forward)) m_handlers.Remove(handler);
            if (forward != null) EventSubscription.Unregister(forward);
            return this;
        }
    }
}
