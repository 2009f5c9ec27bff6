/*
 * Turns the entries of a chat server transcript into the model's chat events. Of picks the event
 * class by the entry's type. Each class copies the shared fields through ChatEvent's constructor
 * and its own fields from the entry, leaving them null where the entry lacks the part they come
 * from.
 */
using Torravan.Enterprise.Model.Chat;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;
using BasicChat = Torravan.Platform.WebMedia.Protocols.BasicChat;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The events of a chat server's transcript, as the chat service gives them.
    /// </summary>
    public class ChatEvent : IChatEvent
    {
        public ChatEvent(int eventId, string userId, BasicChat.Visibility visibility, int timeShift)
        {
            EventId = eventId;
            UserId = userId;
            // The desktop reads All as the agents' own (the chat server's Int) and keeps the conversation (the server's All) as Int.
            Visibility = visibility == BasicChat.Visibility.Int ? Visibility.All : visibility == BasicChat.Visibility.Vip ? Visibility.Vip : Visibility.Int;
            TimeShift = timeShift;
        }

        /// <summary>
        /// EventId, UserId and TimeShift are copied unchanged from the server entry; only
        /// Visibility is mapped.
        /// </summary>
        public int EventId { get; private set; }
        public string UserId { get; private set; }
        public Visibility Visibility { get; private set; }
        public int TimeShift { get; private set; }

        /// <summary>The transcript event of the chat server's entry.</summary>
        public static IChatEvent Of(object entry)
        {
            // The types are tested in this order. A null entry, or one of any other type, gives
            // null, which callers such as ChatService.Take drop.
            var message = entry as BasicChat.MessageInfo;
            if (message != null) return new ChatMessage(message);
            var notice = entry as BasicChat.NoticeInfo;
            if (notice != null) return new NoticeInfo(notice);
            var party = entry as BasicChat.NewPartyInfo;
            if (party != null) return new NewParty(party);
            var left = entry as BasicChat.PartyLeftInfo;
            if (left != null) return new PartyLeft(left);
            var reenter = entry as BasicChat.ReenterInfo;
            return reenter != null ? new Reenter(reenter) : null;
        }
    }

    internal class ChatMessage : ChatEvent, IChatMessage
    {
        public ChatMessage(BasicChat.MessageInfo e) : base(e.EventId, e.UserId, e.Visibility, e.TimeShift)
        {
            // Both the text and TreatAs come from MessageText, so an entry without one leaves both
            // null.
            MessageText = e.MessageText != null ? e.MessageText.Text : null;
            TreatAs = e.MessageText != null ? e.MessageText.TreatAs.ToString() : null;
        }

        public string MessageText { get; private set; }
        public string TreatAs { get; private set; }
    }

    /// <summary>A notice, with the user data the chat server sent with it.</summary>
    public class NoticeInfo : ChatEvent, INoticeInfo
    {
        internal NoticeInfo(BasicChat.NoticeInfo e) : base(e.EventId, e.UserId, e.Visibility, e.TimeShift)
        {
            UserData = e.UserData;
            NoticeType type;
            // The server's notice type is matched to the model enum by name. A name the model
            // lacks, or no NoticeText at all, gives NoticeType.None.
            Type = e.NoticeText != null && System.Enum.TryParse(e.NoticeText.NoticeType.ToString(), out type) ? type : NoticeType.None;
            NoticeText = e.NoticeText != null ? e.NoticeText.Text : null;
            // Read from the entry's own message text, apart from the notice text.
            MessageText = e.MessageText != null ? e.MessageText.Text : null;
        }

        public NoticeType Type { get; private set; }
        public string NoticeText { get; private set; }
        public string MessageText { get; private set; }
        public KeyValueCollection UserData { get; private set; }
    }

    internal class NewParty : ChatEvent, INewParty
    {
        public NewParty(BasicChat.NewPartyInfo e) : base(e.EventId, e.UserId, e.Visibility, e.TimeShift)
        {
            // Without user info, Nickname and PersonId stay null and Type keeps its default value
            // rather than PartyType.Unknown, which is only set when the type name fails to parse.
            if (e.UserInfo == null) return;
            Nickname = e.UserInfo.UserNickname;
            PersonId = e.UserInfo.PersonId;
            PartyType type;
            Type = System.Enum.TryParse(e.UserInfo.UserType.ToString(), out type) ? type : PartyType.Unknown;
        }

        public string Nickname { get; private set; }
        public string PersonId { get; private set; }
        public PartyType Type { get; private set; }
    }

    internal class PartyLeft : ChatEvent, IPartyLeft
    {
        public PartyLeft(BasicChat.PartyLeftInfo e) : base(e.EventId, e.UserId, e.Visibility, e.TimeShift)
        {
            AskerId = e.AskerId;
            // Reason stays null when the entry has none; otherwise it holds the code and the text
            // under ReasonCode and ReasonText.
            if (e.Reason != null) Reason = new KeyValueCollection { { "ReasonCode", e.Reason.Code }, { "ReasonText", e.Reason.Text } };
        }

        public string AskerId { get; private set; }
        public KeyValueCollection Reason { get; private set; }
    }

    internal class Reenter : ChatEvent, IReenterInfo
    {
        /// <summary>
        /// Carries only the fields every chat event shares.
        /// </summary>
        public Reenter(BasicChat.ReenterInfo e) : base(e.EventId, e.UserId, e.Visibility, e.TimeShift) { }
    }
}
