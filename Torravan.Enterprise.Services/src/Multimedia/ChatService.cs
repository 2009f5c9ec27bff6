/*
 * Keeps one chat interaction per session id and keeps it current from chat server traffic. Session
 * finds or makes the interaction and binds a channel to it. Listen puts one listener on each
 * channel that feeds unsolicited session information to Take and publishes the session. Ask sends
 * a request, applies its answer to the session through Handle and Take, and publishes and returns
 * the envelope. RegisterEvents hands published envelopes on to the handlers whose channel the
 * session uses, while transfer and conference go to the open media service resolved from the
 * container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Chat;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.WebMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.BasicChat;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Events;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Requests;
using ChatInteraction = Torravan.Enterprise.Interaction.ChatInteraction;
using NoticeType = Torravan.Enterprise.Model.Chat.NoticeType;
using Visibility = Torravan.Enterprise.Model.ComponentModel.Visibility;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The chat sessions of the agent on chat server channels: a join makes (or takes, from the
    /// open media service) the session's chat interaction; each session information the server
    /// sends gives it the transcript's new events.
    /// </summary>
    public class ChatService : CustomSubscriber<IEnvelope<IChatInteraction>>, IChatService
    {
        private const string kSource = "chatService";
        /// <summary>
        /// Keyed by session id and shared by every request and listener, so all access goes under
        /// its lock.
        /// </summary>
        private readonly Dictionary<string, ChatInteraction> m_sessions = new Dictionary<string, ChatInteraction>();
        /// <summary>
        /// One server listener per channel, kept so that RemoveChannel can unregister it and Listen
        /// never subscribes a channel twice.
        /// </summary>
        private readonly Dictionary<IClientChannel, Action<IEnvelope<IRequest>>> m_channels = new Dictionary<IClientChannel, Action<IEnvelope<IRequest>>>();
        /// <summary>
        /// Maps each (channel, handler) pair to the wrapper actually registered, since
        /// UnRegisterEvents gets only the caller's handler.
        /// </summary>
        private readonly Dictionary<Tuple<IClientChannel, Action<IEnvelope<IInteraction>>>, Action<IEnvelope<IChatInteraction>>> m_handlers = new Dictionary<Tuple<IClientChannel, Action<IEnvelope<IInteraction>>>, Action<IEnvelope<IChatInteraction>>>();
        private string m_Description;

        [InjectionConstructor]
        public ChatService(IContainerBase provider) : base(provider) { }

        public override string ServiceName { get { return kSource; } }
        public override string Description { get { return m_Description; } set { m_Description = value; } }

        private static Platform.WebMedia.Protocols.BasicChat.Visibility ToChat(Visibility visibility)
        {
            // Model Int and Vip go to the chat values of the same name; any other value goes to
            // All.
            return visibility == Visibility.Int ? Platform.WebMedia.Protocols.BasicChat.Visibility.Int
                : visibility == Visibility.Vip ? Platform.WebMedia.Protocols.BasicChat.Visibility.Vip : Platform.WebMedia.Protocols.BasicChat.Visibility.All;
        }

        /// <summary>The chat interaction of the session: the open media service's, else one of its own.</summary>
        private ChatInteraction Session(string sessionId, IClientChannel channel)
        {
            lock (m_sessions)
            {
                ChatInteraction session;
                // A cached session is returned as it is; only the first lookup for an id consults
                // the open media service.
                if (!m_sessions.TryGetValue(sessionId, out session))
                {
                    var media = Provider != null ? Provider.Resolve<IOpenMediaService>("openmediaService") : null;
                    // Takes the first chat interaction the open media service holds for the id, so
                    // both services then share one object.
                    session = media != null ? media.GetInteractions(sessionId).OfType<ChatInteraction>().FirstOrDefault() : null;
                    if (session == null)
                    {
                        // With no container or no match, a new interaction is made that carries
                        // only the id and the chat media type.
                        session = new ChatInteraction(null);
                        session.SetProperties(new System.Collections.Hashtable { { "InteractionId", sessionId }, { "InteractionMediatype", "chat" } });
                    }
                    m_sessions[sessionId] = session;
                }
                // A channel is added under its name only if the name is not there yet, so the
                // first channel of a name is kept; a null channel adds nothing.
                if (channel != null && !session.Channels.ContainsKey(channel.Name)) session.Channels[channel.Name] = channel;
                return session;
            }
        }

        /// <summary>Takes the session information (state, transcript) the server sent.</summary>
        private ChatInteraction Take(EventSessionInfo info)
        {
            var transcript = info.ChatTranscript;
            if (transcript == null) return null;
            ChatInteraction session;
            // A null session id is looked up as the empty string because Dictionary throws on a
            // null key. An unknown id gives null, so session information for sessions not made by
            // Session is ignored.
            lock (m_sessions) m_sessions.TryGetValue(transcript.SessionId ?? "", out session);
            if (session == null) return null;
            session.SessionAlive = info.SessionStatus == SessionStatus.Alive;
            DateTime start;
            // The start date is set once, from the first StartAt that parses; later ones are not
            // read.
            if (session.SessionStartDate == default(DateTime) && DateTime.TryParse(transcript.StartAt, out start)) session.SessionStartDate = start;
            // The events new to this session information: each envelope hands on its own.
            var events = new Torravan.Enterprise.Commons.SafeICollection<IChatEvent>();
            if (transcript.ChatEventList != null)
                foreach (var entry in transcript.ChatEventList)
                {
                    var chatEvent = ChatEvent.Of(entry);
                    if (chatEvent != null) events.Add(chatEvent);
                }
            // The transcript is replaced, not appended to, so it holds just the events of this
            // information.
            session.Transcript = events;
            return session;
        }

        /// <summary>
        /// Takes the session information the channel's server sends of itself (what the other
        /// parties said and did) and publishes the session.
        /// </summary>
        private void Listen(IClientChannel channel)
        {
            Action<IEnvelope<IRequest>> listener = e =>
            {
                var info = e.Header.CurrentContext.msg as EventSessionInfo;
                // Envelopes carrying a raw request are not taken here; Ask takes and publishes the
                // answers it waits for.
                var session = info != null && e.Header.CurrentContext.RawRequest == null ? Take(info) : null;
                if (session != null) Publish<IEnvelope<IChatInteraction>>(MultimediaRequest.Envelope<IChatInteraction>(session, e, kSource));
            };
            lock (m_channels)
            {
                // The listener is recorded under the lock before it is subscribed, so concurrent
                // calls subscribe a channel only once. Listen runs on every Ask and Join and
                // returns here after the first time.
                if (m_channels.ContainsKey(channel)) return;
                m_channels[channel] = listener;
            }
            MultimediaRequest.Listen(channel, listener);
        }

        public IChatService AddChannel(IClientChannel channel)
        {
            Listen(channel);
            return this;
        }

        public IChatService RemoveChannel(IClientChannel channel)
        {
            Action<IEnvelope<IRequest>> listener;
            lock (m_channels) if (m_channels.TryGetValue(channel, out listener)) m_channels.Remove(channel);
            // Only the server listener is removed; handlers from RegisterEvents stay until
            // UnRegisterEvents. A channel that was never added does nothing.
            if (listener != null) ((IBrokerSubscriber<IEnvelope<IRequest>>)channel).EventSubscription.Unregister(listener);
            return this;
        }

        /// <summary>The handler gets the envelopes of the sessions on the channel.</summary>
        public IChatService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler)
        {
            Listen(channel);
            Action<IEnvelope<IChatInteraction>> forward = e =>
            {
                // The request that caused it travels along (the chat reads its join's answer by the request's name).
                var caused = e as Core.Envelope.Envelope<IChatInteraction>;
                // Sessions not bound to this channel are skipped, so a handler sees only the
                // sessions whose Channels contain its channel.
                if (e.Body != null && e.Body.Channels.Values.Contains(channel)) handler(new Core.Envelope.Envelope<IInteraction>(caused != null ? caused.request : null, e.Body, e.Header));
            };
            lock (m_handlers) m_handlers[Tuple.Create(channel, handler)] = forward;
            // The wrapper goes on this service's own subscription, so the handler sees everything
            // Publish sends from Listen and Ask.
            EventSubscription.Register(forward);
            return this;
        }

        /// <summary>
        /// The strategy and filter lists are ignored in all three overloads; the channel test in
        /// the wrapper is the only filtering.
        /// </summary>
        public IChatService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler, string[] strategyList, IFilter[] filterList) { return RegisterEvents(channel, handler); }
        public IChatService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler, IStrategy[] strategyList, IFilter[] filterList) { return RegisterEvents(channel, handler); }
        public IChatService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler, Attribute[] strategyList, Attribute[] filterList) { return RegisterEvents(channel, handler); }

        public IChatService UnRegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler)
        {
            Action<IEnvelope<IChatInteraction>> forward;
            var key = Tuple.Create(channel, handler);
            lock (m_handlers) if (m_handlers.TryGetValue(key, out forward)) m_handlers.Remove(key);
            if (forward != null) EventSubscription.Unregister(forward);
            return this;
        }

        private IEnvelope<IChatInteraction> Ask(IClientChannel channel, ChatInteraction session, IMessage request, int timeout, string correlatorData)
        {
            Listen(channel);
            var answer = MultimediaRequest.Ask(channel, request, timeout, correlatorData, kSource);
            var info = answer != null ? answer.Header.CurrentContext.msg as EventSessionInfo : null;
            // Handle applies the answer to the session first, then Take copies the state and
            // transcript when the answer is session information; with no answer the session is
            // untouched.
            if (answer != null) session.Handle(answer);
            if (info != null) Take(info);
            var envelope = MultimediaRequest.Envelope<IChatInteraction>(session, answer, kSource);
            // The answer is published to every registered handler as well as returned to the
            // caller.
            if (envelope != null) Publish<IEnvelope<IChatInteraction>>(envelope);
            return envelope;
        }

        private IClientChannel ChannelOf(IChatInteraction interaction)
        {
            // A channel whose protocol is BasicChatProtocol wins over the active channel, which
            // serves only when none of the session's channels is a chat server's.
            return interaction.Channels.Values.FirstOrDefault(c => c.Protocol is BasicChatProtocol) ?? interaction.ActiveChannel;
        }

        public IEnvelope<IChatInteraction> Join(string sessionId, IClientChannel channel, Visibility visibility, string subject, string text, int timeout = Timeout.Infinite, string correlatorData = null)
        {
            var session = Session(sessionId, channel);
            var protocol = channel.Protocol as BasicChatProtocol;
            // The session's UserId comes from the chat protocol, so on a channel of any other
            // protocol it is left as it was.
            if (protocol != null) session.UserId = protocol.UserId;
            // A null text is sent as an empty message.
            return Ask(channel, session, RequestJoin.Create(sessionId, ToChat(visibility), MessageText.Create(text ?? "")), timeout, correlatorData);
        }

        public IEnvelope<IChatInteraction> SendMessage(IChatInteraction interaction, Visibility visibility, string text, MessageContentType contentType = MessageContentType.PlainText)
        {
            // The session is looked up without a channel, so a session unknown here is made or
            // taken with no channel added.
            return Ask(ChannelOf(interaction), Session(interaction.Id, null), RequestMessage.Create(interaction.Id, ToChat(visibility), MessageText.Create(text ?? "")), Timeout.Infinite, null);
        }

        private IEnvelope<IChatInteraction> Notice(IChatInteraction interaction, Visibility visibility, Platform.WebMedia.Protocols.NoticeType type, string text)
        {
            return Ask(ChannelOf(interaction), Session(interaction.Id, null),
                RequestNotify.Create(interaction.Id, ToChat(visibility), NoticeText.Create(type, text), null, null), Timeout.Infinite, null);
        }

        public IEnvelope<IChatInteraction> TypingStarted(IChatInteraction interaction, Visibility visibility)
        {
            return Notice(interaction, visibility, Platform.WebMedia.Protocols.NoticeType.TypingStarted, null);
        }

        public IEnvelope<IChatInteraction> TypingStopped(IChatInteraction interaction, Visibility visibility)
        {
            return Notice(interaction, visibility, Platform.WebMedia.Protocols.NoticeType.TypingStopped, null);
        }

        public IEnvelope<IChatInteraction> PushUrl(IChatInteraction interaction, string url, Visibility visibility)
        {
            return Notice(interaction, visibility, Platform.WebMedia.Protocols.NoticeType.PushUrl, url);
        }

        public IEnvelope<IChatInteraction> Notify(string sessionId, IClientChannel channel, Visibility visibility, NoticeType noticeType, string noticeText, string messageType,
            string messageText, KeyValueCollection userData)
        {
            Platform.WebMedia.Protocols.NoticeType type;
            // Matched by name; a model notice type the chat protocol lacks is sent as Custom. A
            // null messageText sends no message part.
            if (!Enum.TryParse(noticeType.ToString(), out type)) type = Platform.WebMedia.Protocols.NoticeType.Custom;
            return Ask(channel, Session(sessionId, channel), RequestNotify.Create(sessionId, ToChat(visibility), NoticeText.Create(type, noticeText),
                messageText != null ? MessageText.Create(messageType, TreatAs.NORMAL, messageText) : null, userData), Timeout.Infinite, null);
        }

        public IEnvelope<IChatInteraction> ReleaseParty(string sessionId, IClientChannel channel, string userId, AfterActionMode afterAction = AfterActionMode.ImplicitRelease,
            string messageType = null, string messageText = null, int timeout = Timeout.Infinite, string correlatorData = null)
        {
            // KeepAlive and ForceClose map by name; ImplicitRelease and any other mode become
            // CloseIfNoAgents.
            var action = afterAction == AfterActionMode.KeepAlive ? Platform.WebMedia.Protocols.BasicChat.Action.KeepAlive
                : afterAction == AfterActionMode.ForceClose ? Platform.WebMedia.Protocols.BasicChat.Action.ForceClose : Platform.WebMedia.Protocols.BasicChat.Action.CloseIfNoAgents;
            return Ask(channel, Session(sessionId, channel), RequestReleaseParty.Create(sessionId, userId, action,
                MessageText.Create(messageType, TreatAs.NORMAL, messageText ?? "")), timeout, correlatorData);
        }

        public IEnvelope<IChatInteraction> ReleaseParty(string sessionId, IClientChannel channel, string userId, Model.Protocol.Action afterAction, string messageType, string messageText)
        {
            AfterActionMode mode;
            // The action is matched to AfterActionMode by name; an unmatched one becomes
            // ImplicitRelease, which the other overload sends as CloseIfNoAgents. The wait is
            // infinite, with no correlator data.
            return ReleaseParty(sessionId, channel, userId, Enum.TryParse(afterAction.ToString(), out mode) ? mode : AfterActionMode.ImplicitRelease, messageType, messageText);
        }

        /// <summary>
        /// Resolved from the container on each use.
        /// </summary>
        private IOpenMediaService OpenMedia { get { return Provider.Resolve<IOpenMediaService>("openmediaService"); } }

        /// <summary>Invites the destination agent into the session (a conference on the interaction server).</summary>
        public IEnvelope<IOpenMediaInteraction> InitConsultation(IChatInteraction interaction, string destination, KeyValueCollection reasons, KeyValueCollection extensions, int timeout)
        {
            // The agent is invited with Int visibility, where CompleteConference uses All.
            return OpenMedia.ConferenceAgent(interaction, destination, Visibility.Int, extensions, timeout);
        }

        public IEnvelope<IOpenMediaInteraction> CompleteTransfer(IChatInteraction interaction, string destination, KeyValueCollection reasons, KeyValueCollection extensions,
            int timeout = Timeout.Infinite, string correlatorData = null)
        {
            return OpenMedia.TransferAgent(interaction, destination, reasons, extensions, timeout, correlatorData);
        }

        public IEnvelope<IOpenMediaInteraction> CompleteConference(IChatInteraction interaction, string destination, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // Same call as InitConsultation, but with All visibility and no time limit.
            return OpenMedia.ConferenceAgent(interaction, destination, Visibility.All, extensions, Timeout.Infinite);
        }
    }
}
