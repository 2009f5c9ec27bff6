/*
 * Defines a serializable message that describes one phone call in detail: identifiers, phone
 * number, owner, tenant and subscriber, timing, status, classification, text fields and a
 * catch-all attribute collection. Every property is a thin wrapper over the base message indexer,
 * reading with an as cast and writing the value unchanged under a key equal to the property name.
 * The constructor attaches the universal contact server protocol description, and Create is a
 * plain factory returning a new instance.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	[Serializable]
	public class RequestFindOrCreatePhoneCall : AbstractMessage
	{
		public const string MessageName = "RequestFindOrCreatePhoneCall";
		public const int MessageId = 32;
		public RequestFindOrCreatePhoneCall()
		{
			// The description is assigned in the constructor, before any property can be set, so
			// every instance, including those from Create, carries it.
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		[XmlSerializable]
		public string PhoneCallId
		{
			get { return this["PhoneCallId"] as string; }
			set { this["PhoneCallId"] = value; }
		}

		[XmlSerializable]
		public NullableInt Duration
		{
			// Duration, like the other NullableInt, NullableBool and NullableDateTime properties,
			// uses a wrapper type so the as cast can return null when the entry holds some other
			// type.
			get { return this["Duration"] as NullableInt; }
			set { this["Duration"] = value; }
		}

		[XmlSerializable]
		public string OutCome
		{
			// The key OutCome keeps the capital C of the property name; a getter or setter using a
			// different spelling would address a separate entry.
			get { return this["OutCome"] as string; }
			set { this["OutCome"] = value; }
		}

		[XmlSerializable]
		public string PhoneNumber
		{
			get { return this["PhoneNumber"] as string; }
			set { this["PhoneNumber"] = value; }
		}

		[XmlSerializable]
		public string TConnectionId
		{
			get { return this["TConnectionId"] as string; }
			set { this["TConnectionId"] = value; }
		}

		[XmlSerializable]
		public NullableInt OwnerId
		{
			get { return this["OwnerId"] as NullableInt; }
			// OwnerId, TenantId and CreatorAppId are separate NullableInt entries, each read and
			// written under its own key.
			set { this["OwnerId"] = value; }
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
		public NullableBool CanBeParent
		{
			get { return this["CanBeParent"] as NullableBool; }
			set { this["CanBeParent"] = value; }
		}

		[XmlSerializable]
		public NullableInt CreatorAppId
		{
			get { return this["CreatorAppId"] as NullableInt; }
			set { this["CreatorAppId"] = value; }
		}

		[XmlSerializable]
		public string TypeId
		{
			get { return this["TypeId"] as string; }
			set { this["TypeId"] = value; }
		}

		[XmlSerializable]
		public NullableDateTime StartDate
		{
			// StartDate and EndDate are stored as separate entries; nothing here checks that one
			// precedes the other.
			get { return this["StartDate"] as NullableDateTime; }
			set { this["StartDate"] = value; }
		}

		[XmlSerializable]
		public NullableStatuses Status
		{
			// Status uses the NullableStatuses wrapper, read with the same as cast as the other
			// properties.
			get { return this["Status"] as NullableStatuses; }
			set { this["Status"] = value; }
		}

		[XmlSerializable]
		public NullableInt Timeshift
		{
			get { return this["Timeshift"] as NullableInt; }
			set { this["Timeshift"] = value; }
		}

		[XmlSerializable]
		public string CategoryId
		{
			get { return this["CategoryId"] as string; }
			set { this["CategoryId"] = value; }
		}

		[XmlSerializable]
		public string SubtypeId
		{
			get { return this["SubtypeId"] as string; }
			set { this["SubtypeId"] = value; }
		}

		[XmlSerializable]
		public string ExternalId
		{
			get { return this["ExternalId"] as string; }
			set { this["ExternalId"] = value; }
		}

		[XmlSerializable]
		public string ThreadId
		{
			get { return this["ThreadId"] as string; }
			set { this["ThreadId"] = value; }
		}

		[XmlSerializable]
		public string Subject
		{
			get { return this["Subject"] as string; }
			set { this["Subject"] = value; }
		}

		[XmlSerializable]
		public NullableBool IsCategoryApproved
		{
			get { return this["IsCategoryApproved"] as NullableBool; }
			set { this["IsCategoryApproved"] = value; }
		}

		[XmlSerializable]
		public string StoppedReason
		{
			get { return this["StoppedReason"] as string; }
			set { this["StoppedReason"] = value; }
		}
		
		[XmlSerializable]
		public string ContactId
		{
			get { return this["ContactId"] as string; }
			set { this["ContactId"] = value; }
		}

		[XmlSerializable]
		public string ParentId
		{
			get { return this["ParentId"] as string; }
			set { this["ParentId"] = value; }
		}

		[XmlSerializable]
		public string Lang
		{
			get { return this["Lang"] as string; }
			set { this["Lang"] = value; }
		}

		[XmlSerializable]
		public string QueueName
		{
			get { return this["QueueName"] as string; }
			set { this["QueueName"] = value; }
		}

		[XmlSerializable]
		public NullableBool IsSpam
		{
			get { return this["IsSpam"] as NullableBool; }
			set { this["IsSpam"] = value; }
		}

		[XmlSerializable]
		public string WebSafeEmailStatus
		{
			get { return this["WebSafeEmailStatus"] as string; }
			set { this["WebSafeEmailStatus"] = value; }
		}

		[XmlSerializable]
		public string TheComment
		{
			get { return this["TheComment"] as string; }
			set { this["TheComment"] = value; }
		}

		[XmlSerializable]
		public NullableDateTime EndDate
		{
			get { return this["EndDate"] as NullableDateTime; }
			set { this["EndDate"] = value; }
		}
		/// <summary>
		/// AllAttributes holds a KeyValueCollection under its own key; the named properties above
		/// are separate entries and are not copied into it.
		/// </summary>
		[XmlSerializable]
		public KeyValueCollection AllAttributes
		{
			get { return this["AllAttributes"] as KeyValueCollection; }
			set { this["AllAttributes"] = value; }
		}

		public static RequestFindOrCreatePhoneCall Create()
		{
			return new RequestFindOrCreatePhoneCall();
		}

		/// <summary>
		/// Name and Id return the class constants, so every instance reports
		/// RequestFindOrCreatePhoneCall and id 32.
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
