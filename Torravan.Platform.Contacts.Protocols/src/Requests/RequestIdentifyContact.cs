/*
 * Defines a serializable message carrying the inputs of a contact identification: flags for unique
 * return, user data update and contact creation, a date, tenant and subscriber values, a media
 * type and a collection of further fields. Each property is a wrapper over one base message
 * indexer entry keyed by its name, and the constructor binds the message to the universal contact
 * server protocol description.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	[Serializable]
	public class RequestIdentifyContact : AbstractMessage
	{
		public const string MessageName = "RequestIdentifyContact";
		public const int MessageId = 34;
		public RequestIdentifyContact()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		[XmlSerializable]
		public NullableBool ReturnUnique
		{
			// The three flags are NullableBool, so a stored value of another type reads back as
			// null rather than as true or false.
			get { return this["ReturnUnique"] as NullableBool; }
			set { this["ReturnUnique"] = value; }
		}

		[XmlSerializable]
		public NullableBool UpdateUserData
		{
			get { return this["UpdateUserData"] as NullableBool; }
			set { this["UpdateUserData"] = value; }
		}

		[XmlSerializable]
		public NullableDateTime DatePattern
		{
			get { return this["DatePattern"] as NullableDateTime; }
			set { this["DatePattern"] = value; }
		}

		[XmlSerializable]
		public NullableBool CreateContact
		{
			get { return this["CreateContact"] as NullableBool; }
			set { this["CreateContact"] = value; }
		}

		[XmlSerializable]
		public NullableInt TenantId
		{
			get { return this["TenantId"] as NullableInt; }
			set { this["TenantId"] = value; }
		}

		[XmlSerializable]
		public string SubscriberId
		{
			get { return this["SubscriberId"] as string; }
			set { this["SubscriberId"] = value; }
		}

		[XmlSerializable]
		public string MediaType
		{
			get { return this["MediaType"] as string; }
			set { this["MediaType"] = value; }
		}

		[XmlSerializable]
		public KeyValueCollection OtherFields
		{
			// OtherFields is a KeyValueCollection kept apart from the named properties.
			get { return this["OtherFields"] as KeyValueCollection; }
			set { this["OtherFields"] = value; }
		}

		public static RequestIdentifyContact Create()
		{
			return new RequestIdentifyContact();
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
