/*
 * Turns the chat event elements of an incoming XML message into event objects and collects them in
 * one BasicChatEventList. The base codec calls CreateComplexType for each element, then adds the
 * result to the list returned by GetList, creating that list on first use.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.WebMedia.Protocols.BasicChat;

using System;
using System.Collections;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
	/// <summary>
	/// This codec creates lists of basic chat events
	/// </summary>
	internal class BasicChatEventListCodec : XmlComplexTypeListCodec
	{
		/// <summary>
		/// The list key that GetList uses for every event element, whatever the element's own
		/// attribute id.
		/// </summary>
		const string EventListId = "ChatEventList";
		const string MsgEventId = "message";
		const string NewEventId = "newParty";
		const string ReenterEventId = "reenter";
		const string LeftEventId = "partyLeft";
		const string NoticeId = "notice";

        protected override IComplexClass CreateComplexType(object state, string attributeId)
        {
			// Each branch accepts the wire tag or the class name, compared case-sensitively; for
			// example "partyLeft" and "PartyLeftInfo" both yield a new PartyLeftInfo, and any
			// other id throws.
			if(MsgEventId.Equals(attributeId) || "MessageInfo".Equals(attributeId)) {
                return MessageInfo.Create();
			} else if(NewEventId.Equals(attributeId) || "NewPartyInfo".Equals(attributeId)) {
                return NewPartyInfo.Create();
			} else if(ReenterEventId.Equals(attributeId) || "ReenterInfo".Equals(attributeId)) {
                return ReenterInfo.Create();
			} else if(LeftEventId.Equals(attributeId) || "PartyLeftInfo".Equals(attributeId)) {
                return PartyLeftInfo.Create();
			} else if(NoticeId.Equals(attributeId) || "NoticeInfo".Equals(attributeId)) {
                return NoticeInfo.Create();
            }
            throw new ArgumentException("Unsupported attribute: '" + attributeId);
        }

        protected override IList CreateList(object state, string attributeId)
        {
            return new BasicChatEventList();
        }

        protected override IList GetList(object state, String attributeId)
        {
            return base.GetList(state, EventListId);
        }

        public override String GetLogType() {
            return "BasicChatList";
        }
    }
}
