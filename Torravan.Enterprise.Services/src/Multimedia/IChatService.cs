/*
 * Declares the agent's chat operations. Some calls address a session by id and channel before any
 * interaction object exists, such as Join, Notify and ReleaseParty. The others act on an existing
 * chat interaction, such as messages, typing, pushed URLs, consultation, transfer and conference.
 * Transfer and consultation hand back open media interactions, not chat interactions. The
 * interface's IEventManager base carries the event subscription for interactions.
 */
using System.Threading;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Chat;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The chat sessions of the agent on a chat server channel. The requests wait up to the
    /// timeout (milliseconds, -1: no limit) for the server's answer; null when none came.
    /// </summary>
    [EnterpriseService("chatService")]
    public interface IChatService : IEventManager<IChatService, IEnvelope<IInteraction>>
    {
        /// <summary>
        /// Joining needs only the session id and channel. With the default Timeout.Infinite (-1),
        /// the call waits for the answer without limit.
        /// </summary>
        IEnvelope<IChatInteraction> Join(string sessionId, IClientChannel channel, Visibility visibility, string subject, string text, int timeout = Timeout.Infinite, string correlatorData = null);
        /// <summary>
        /// The content type defaults to plain text when the caller gives none.
        /// </summary>
        IEnvelope<IChatInteraction> SendMessage(IChatInteraction interaction, Visibility visibility, string text, MessageContentType contentType = MessageContentType.PlainText);
        /// <summary>
        /// TypingStarted and TypingStopped are a pair, each with the same visibility choice as the
        /// message calls.
        /// </summary>
        IEnvelope<IChatInteraction> TypingStarted(IChatInteraction interaction, Visibility visibility);
        IEnvelope<IChatInteraction> TypingStopped(IChatInteraction interaction, Visibility visibility);
        IEnvelope<IChatInteraction> PushUrl(IChatInteraction interaction, string url, Visibility visibility);
        /// <summary>
        /// A notice is sent by session id, with its own notice type and text plus a message type
        /// and text and user data.
        /// </summary>
        IEnvelope<IChatInteraction> Notify(string sessionId, IClientChannel channel, Visibility visibility, NoticeType noticeType, string noticeText, string messageType, string messageText, KeyValueCollection userData);
        /// <summary>
        /// By default the released party is handled with ImplicitRelease, and the call waits
        /// without limit.
        /// </summary>
        IEnvelope<IChatInteraction> ReleaseParty(string sessionId, IClientChannel channel, string userId, AfterActionMode afterAction = AfterActionMode.ImplicitRelease,
            string messageType = null, string messageText = null, int timeout = Timeout.Infinite, string correlatorData = null);
        /// <summary>
        /// This overload takes the protocol Action instead of AfterActionMode, and has no timeout
        /// or correlator data.
        /// </summary>
        IEnvelope<IChatInteraction> ReleaseParty(string sessionId, IClientChannel channel, string userId, Model.Protocol.Action afterAction, string messageType, string messageText);
        /// <summary>
        /// The timeout here has no default and must be passed.
        /// </summary>
        IEnvelope<IOpenMediaInteraction> InitConsultation(IChatInteraction interaction, string destination, KeyValueCollection reasons, KeyValueCollection extensions, int timeout);
        IEnvelope<IOpenMediaInteraction> CompleteTransfer(IChatInteraction interaction, string destination, KeyValueCollection reasons, KeyValueCollection extensions, int timeout = Timeout.Infinite, string correlatorData = null);
        /// <summary>
        /// Unlike CompleteTransfer, this takes no timeout or correlator data.
        /// </summary>
        IEnvelope<IOpenMediaInteraction> CompleteConference(IChatInteraction interaction, string destination, KeyValueCollection reasons, KeyValueCollection extensions);
    }
}
