using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Channel;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    /// <summary>
    /// Join progress for a chat. An identically named enum exists in the Sms namespace, so the two
    /// are different types and cannot be assigned to each other. Succes is spelled as it stands.
    /// </summary>
    public enum StateActionJoin
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,
        /// <summary>
        /// Is required is sent
        /// </summary>
        IsRequired,
        /// <summary>
        /// Action is in progress
        /// </summary>
        InProgress,
        /// <summary>
        /// Success started
        /// </summary>
        Succes,
        /// <summary>
        /// Error
        /// </summary>
        Error,
        /// <summary>
        /// No cont connection established
        /// </summary>
        NoConnectionEstablished
    }

    /// <summary>
    /// Chat interaction, combining open-media behaviour with IInteractionChatCommon. A consultation
    /// uses IInteractionChatConsult instead, which is why ChatChannel is null for consultations.
    /// </summary>
    public interface IInteractionChat : IInteractionOpenMedia, IInteractionChatCommon
    {

        /// <summary>
        /// True if it possible to Release Chat
        /// </summary>
        bool IsItPossibleToReleaseChat { get; }

        /// <summary>
        /// True if it possible
        /// </summary>
        bool IsItPossibleToAddChatAttachments { get; }

        /// <summary>
        /// Channel that used for Open Media Chat functionality
        /// This property returns null for Chat Consultations
        /// </summary>
        IClientChannel ChatChannel { get; set; }

        /// <summary>
        /// Flag defines, if Chat session was stopped by media server because of inactivity
        /// or becuae chat disconnection by client
        /// </summary>
        bool IsDisconnected { get; }

        /// <summary>
        /// Returns consultation interaction
        /// </summary>
        IInteractionChatConsult InteractionChatConsult { get; set; }

        /// <summary>
        /// List of all parties that are invited to Chat Room that right now
        /// in inviting state
        /// </summary>
        IDictionary<string, string> IsInvitingParties { get; }

        /// <summary>
        /// Adds an entry to IsInvitingParties; pair each call with RemoveInvitingParty once the
        /// invitation ends.
        /// </summary>
        void AddInvitingParty(string id, string displayName);

        /// <summary>
        /// Removes an entry from IsInvitingParties by the id used in AddInvitingParty.
        /// </summary>
        void RemoveInvitingParty(string id);

        /// <summary>
        /// Flag shows if this chat is being monitored by same user on other DN
        /// </summary>
        bool IsMonitored { get; }

        /// <summary>
        /// Flag defines if it is possible to Coach
        /// </summary>
        bool IsItPossibleToCoach { get; set; }
         
        /// <summary>
        /// True if it possible to init transfer
        /// </summary>
        bool IsItPossibleToInitTransfer { get; }

        /// <summary>
        /// True if it possible to init conference
        /// </summary>
        bool IsItPossibleToInitConference { get; }

        /// <summary>
        /// Contains value of current bundle sms template selected
        /// for sending or uid sms template if inbound message contains
        /// this uid
        /// </summary>
        string EmbeddedBundleUid { get; set; }
        
        /// <summary>
        /// Raised on reconnection. FailedReconnectEvent is a separate event, so listeners need both
        /// to learn the outcome.
        /// </summary>
        event EventHandler<EventArgs> ReconnectedEvent;

        /// <summary>
        /// Raised when a reconnect attempt fails.
        /// </summary>
        event EventHandler<EventArgs> FailedReconnectEvent;

        /// <summary>
        /// Method rather than property; the name is spelled IsAutoAnwser.
        /// </summary>
        bool IsAutoAnwser();

        /// <summary>
        /// Current state action Join
        /// </summary>
        StateActionJoin StatusActionJoin { get; set; }

        /// <summary>
        /// List of personID, the current chat interaction has invited in all stages of the chat process
        /// </summary>
        IList<string> PersonIdsOnEventInvite { get; }

        /// <summary>
        /// Settable flag for completing a transfer while a consultation is active.
        /// </summary>
        bool IsItPossibleToCompleteTransferActiveConsultation { get; set; }

        /// <summary>
        /// Settable flag for completing a conference while a consultation is active.
        /// </summary>
        bool IsItPossibleToCompleteConferenceActiveConsultation { get; set; }

    }
 } 
