using System;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// SMS transcript event kinds. Unknown is first and is therefore the default.
    /// </summary>
    public enum SmsEventType
    {
        /// <summary>
        /// Unknown event type
        /// </summary>
        Unknown,
        /// <summary>
        /// New generic text for System
        /// </summary>
        Text,
        /// <summary>
        /// New party joined to SMS session
        /// </summary>
        NewParty,
        /// <summary>
        /// Participant left session (stopped posting notification in channel)
        /// </summary>
        PartyLeft,
        /// <summary>
        /// Request to reenter becasue some event happens (specified in Text property)
        /// </summary>
        ReenterInfo,
        /// <summary>
        /// Push URL has arrived
        /// </summary>
        NoticeInfoPushUrl,
        /// <summary>
        /// Participant begins typing
        /// </summary>
        NoticeInfoTypingStarted,
        /// <summary>
        /// Participant stops typing
        /// </summary>
        NoticeInfoTypingStopped,
        /// <summary>
        /// Media server detects time out for sms session
        /// </summary>
        SessionDisconnected,
        /// <summary>
        /// Sent by the participant idle timer to show warning message
        /// </summary>
        NoticeInfoIdleControlAlert,
        /// <summary>
        /// Sent by the participant idle timer to close session
        /// </summary>
        NoticeInfoIdleControlClose,
        /// <summary>
        /// Sent by the participant idle timer to update visual timers values
        /// </summary>
        NoticeInfoIdleControlSet
    }

    /// <summary>
    /// Message visibility for SMS events. It is separate from the Visibility type used by the chat
    /// interfaces, which comes from another namespace.
    /// </summary>
    public enum Visibility
    {
        Unknown,
        All,
        Int,
        Vip
    }

    /// <summary>
    /// Notice event carrying only text.
    /// </summary>
    public interface ISmsNoticeInfoEvent
    {
        /// <summary>
        /// Text to show in message area
        /// </summary>
        string MessageText { get; set; }
    }

    /// <summary>
    /// Message event. MmsContent holds the raw bytes when an MMS is sent.
    /// </summary>
    public interface ISmsMessageEvent
    {
        /// <summary>
        /// Event text
        /// </summary>
        string MessageText { get; set; }

        /// <summary>
        /// Event MMS (Multi Media Service) Content when an MMS is send
        /// </summary>
        byte[] MmsContent { get; set; }

    }

    /// <summary>
    /// Read-only transcript entry. Date is nullable, so an event may have no time.
    /// </summary>
    public interface ISmsEvent
    {
        /// <summary>
        /// Readonly: Date of this event
        /// </summary>
        DateTime? Date { get; }

        /// <summary>
        /// Readonly: Agent or customer's UserId: unic for each notification
        /// </summary>
        string UserId { get; }

        /// <summary>
        /// Current SMS session participnat
        /// </summary>
        ISmsParty Party { get; }

        /// <summary>
        /// Readonly: Visibility of this message
        /// </summary>
        Visibility Visibility { get; }

        /// <summary>
        /// Readonly: Type of this event
        /// </summary>
        SmsEventType Type { get; }
    }
}
