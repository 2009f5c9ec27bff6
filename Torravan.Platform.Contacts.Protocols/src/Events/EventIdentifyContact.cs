/*
 * Defines a serializable message carrying contact lookup results: a count, a list of contact ids,
 * a single contact id, a created flag and a collection of other fields. Each property reads and
 * writes one entry of the base message indexer under a key equal to its name, and the constructor
 * attaches the universal contact server protocol description.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventIdentifyContact : AbstractMessage
	{
		public const string MessageName = "EventIdentifyContact";
		public const int MessageId = 134;
		public EventIdentifyContact()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		[XmlSerializable]
		public NullableInt NumberOfContactsFound
		{
			// Nothing ties this count to the length of ContactIdList; each is set on its own.
			get { return this["NumberOfContactsFound"] as NullableInt; }
			set { this["NumberOfContactsFound"] = value; }
		}

		[XmlSerializable]
		public StringList ContactIdList
		{
			get { return this["ContactIdList"] as StringList; }
			set { this["ContactIdList"] = value; }
		}

		[XmlSerializable]
		public NullableBool ContactCreated
		{
			get { return this["ContactCreated"] as NullableBool; }
			set { this["ContactCreated"] = value; }
		}

		[XmlSerializable]
		public string ContactId
		{
			get { return this["ContactId"] as string; }
			set { this["ContactId"] = value; }
		}

		[XmlSerializable]
		public KeyValueCollection OtherFields
		{
			get { return this["OtherFields"] as KeyValueCollection; }
			set { this["OtherFields"] = value; }
		}

		public static EventIdentifyContact Create()
		{
			return new EventIdentifyContact();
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
