/*
 * Defines a serializable message holding a phone call id and a nullable created flag, both stored
 * under string keys in the base message's indexer. The constructor attaches the universal contact
 * server protocol description.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventFindOrCreatePhoneCall : AbstractMessage
	{
		public const string MessageName = "EventFindOrCreatePhoneCall";
		public const int MessageId = 132;
		public EventFindOrCreatePhoneCall()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		[XmlSerializable]
		public string PhoneCallId
		{
			get { return this["PhoneCallId"] as string; }
			set { this["PhoneCallId"] = value; }
		}

		[XmlSerializable]
		public NullableBool IsCreated
		{
			// Reads null if the value stored under this key is not a NullableBool.
			get { return this["IsCreated"] as NullableBool; }
			set { this["IsCreated"] = value; }
		}

		public static EventFindOrCreatePhoneCall Create()
		{
			return new EventFindOrCreatePhoneCall();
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
