/*
 * Defines a serializable message that names an interaction and a contact, together with tenant and
 * subscriber values, all held as entries of the base message indexer keyed by the property names.
 * The constructor binds the message to the universal contact server protocol description before
 * any property is set.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	[Serializable]
	public class RequestAssignInteractionToContact : AbstractMessage
	{
		public const string MessageName = "RequestAssignInteractionToContact";
		public const int MessageId = 33;
		public RequestAssignInteractionToContact()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		[XmlSerializable]
		public string InteractionId
		{
			// Getter and setter share one literal key, so any change to the key must be made in
			// both or the getter will read a different entry than the setter writes.
			get { return this["InteractionId"] as string; }
			set { this["InteractionId"] = value; }
		}

		[XmlSerializable]
		public string ContactId
		{
			get { return this["ContactId"] as string; }
			set { this["ContactId"] = value; }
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

		public static RequestAssignInteractionToContact Create()
		{
			return new RequestAssignInteractionToContact();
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
