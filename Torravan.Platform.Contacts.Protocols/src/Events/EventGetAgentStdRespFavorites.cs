/*
 * Defines a serializable message whose only payload is a list of standard response strings kept in
 * the base message indexer. It is bound to the universal contact server protocol description when
 * constructed.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventGetAgentStdRespFavorites : AbstractMessage
	{
		public const string MessageName = "EventGetAgentStdRespFavorites";
		public const int MessageId = 136;
		public EventGetAgentStdRespFavorites()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		[XmlSerializable]
		public StringList StandardResponses
		{
			// The as cast returns null whenever the entry is not a StringList.
			get { return this["StandardResponses"] as StringList; }
			set { this["StandardResponses"] = value; }
		}

		public static EventGetAgentStdRespFavorites Create()
		{
			return new EventGetAgentStdRespFavorites();
		}

		public override string Name
		{
			get { return MessageName; }
		}
		
		public override int Id
		{
			get { return MessageId; }
		}
	}
}
