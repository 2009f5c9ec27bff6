using System;
using System.Collections.ObjectModel;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Same members as the chat StateActionJoin, but a separate type in the Sms namespace, so the
    /// two are not interchangeable.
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
    /// Internal SMS commands. ReplySended follows SendReply.
    /// </summary>
    internal enum CommandSmsContextCommand
    {
        None,
        SendReply,
        ReplySended
    }

    /// <summary>
    /// SMS interaction built on a session channel and a chat-type session interaction.
    /// </summary>
    public interface IInteractionSms : IInteractionOpenMedia
    {
        /// <summary>
        /// The current talking start time
        /// </summary>
        DateTime SessionStartDate { get; }

        /// <summary>
        /// Transcript timestamps are maintained according to server time. If for some reason server time is different from
        /// browser time, this difference should be calculated separately by subtracting transcript timestamp from the
        /// corresponding value of time, obtained in browser from new Date() call.
        /// </summary>
        ObservableCollection<ISmsEvent> Transcript { get; }

        /// <summary>
        /// Settable channel for the SMS session.
        /// </summary>
        IClientChannel SmsSessionChannel { get; set; }

        /// <summary>
        /// Enterprise Interaction
        /// </summary>
        ISMSInteraction EntrepriseSmsInteractionCurrent { get; }

        /// <summary>
        /// Enterprise Session Interaction
        /// </summary>
        IChatInteraction EntrepriseSmsSessionInteractionCurrent { get; }

        /// <summary>
        /// Value of the client charset header
        /// </summary>
        EncodingType Encoding { get; }    

        /// <summary>
        /// Flag for a disconnected SMS session.
        /// </summary>
        bool IsDisconnectedSmsSession { get; }

        /// <summary>
        /// Read-only user id; MySmsSessionPersonId, unlike it, is settable.
        /// </summary>
        string MySmsSessionUserId { get; }

        /// <summary>
        /// My (Agent or member of group of agents) SMS session DN Person ID
        /// </summary>
        string MySmsSessionPersonId { get; set; }

        /// <summary>
        /// Tells whether deleting this SMS is allowed.
        /// </summary>
        bool IsItPossibleToDeleteSms {get;}

        /// <summary>
        /// Returns True, if SMS session is not "OmmSmsSessionStatus.Established".
        /// That is client side left the SMS session.
        /// For this moment agent is not in the session
        /// Evrything in the window is busy... opens the RTC in read-only
        /// </summary>
        bool IsClientLeft { get; }

        /// <summary>
        /// Current state action Join
        /// </summary>
        StateActionJoin StatusActionJoin { get; set; }
    }
}
