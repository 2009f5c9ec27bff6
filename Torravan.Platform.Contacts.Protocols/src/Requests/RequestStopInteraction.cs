/*
 * Defines a serializable message that identifies an interaction by id, type and media type, and
 * carries a reason text, a delete flag, tenant and subscriber values and a collection of other
 * fields. Each property reads and writes one base message indexer entry under a key equal to its
 * name, and the constructor binds the message to the universal contact server protocol
 * description.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	[Serializable]
	public class RequestStopInteraction : AbstractMessage
	{
		public const string MessageName = "RequestStopInteraction";
		public const int MessageId = 35;
		public RequestStopInteraction()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		[XmlSerializable]
		public string Reason
		{
			get { return this["Reason"] as string; }
			set { this["Reason"] = value; }
		}

		[XmlSerializable]
		public NullableBool Delete
		{
			// Delete is a NullableBool; a stored value of another type reads back as null through
			// the as cast.
			get { return this["Delete"] as NullableBool; }
			set { this["Delete"] = value; }
		}

		[XmlSerializable]
		public string InteractionId
		{
			get { return this["InteractionId"] as string; }
			set { this["InteractionId"] = value; }
		}

		[XmlSerializable]
		public string InteractionType
		{
			get { return this["InteractionType"] as string; }
			set { this["InteractionType"] = value; }
		}

		[XmlSerializable]
		public string MediaType
		{
			get { return this["MediaType"] as string; }
			set { this["MediaType"] = value; }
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
		public KeyValueCollection OtherFields
		{
			get { return this["OtherFields"] as KeyValueCollection; }
			set { this["OtherFields"] = value; }
		}

		public static RequestStopInteraction Create()
		{
			return new RequestStopInteraction();
		}

		/// <summary>
		/// Name and Id return the constants, giving id 35 for every instance.
		/// </summary>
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
