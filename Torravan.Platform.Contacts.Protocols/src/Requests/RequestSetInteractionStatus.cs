/*
 * Defines the RequestSetInteractionStatus message with five properties: InteractionId, TenantId,
 * SubscriberId, StoppedReason and Status. Each one reads and writes the message's indexed store
 * under a key equal to its name and reads back with an as-cast, so a value of another type reads
 * as null. The constructor attaches UniversalContactServerProtocol.Description, and Name and Id
 * return the constants.
 */
using System;


using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols;
using SI = Torravan.Platform.Contacts.Protocols.ContactServer.InteractionAttributes;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	/// <summary>
	/// Set the status for an interaction.
	/// </summary>
	[Serializable]
	public class RequestSetInteractionStatus : AbstractMessage
		
	{
		public const string MessageName = "RequestSetInteractionStatus";
		
		public const int MessageId = 20;

		public RequestSetInteractionStatus()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
			
		/// <summary>
		/// Unique Interaction identifier.
		/// </summary>
		[XmlSerializable ]
		public string InteractionId
		{
			get { return this["InteractionId"] as string; }
			set { this["InteractionId"]=value; }
		}
		
			
		/// <summary>
		/// Tenant Identifier.
		/// </summary>
		[XmlSerializable ]
		public NullableInt TenantId
		{
			// Typed as NullableInt, so null means no tenant value is held under this key in the
			// form this property reads.
			get { return this["TenantId"] as NullableInt; }
			set { this["TenantId"]=value; }
		}
		
			
		/// <summary>
		/// Subscriber identifier.
		/// </summary>
		[XmlSerializable ]
		public string SubscriberId
		{
			get { return this["SubscriberId"] as string; }
			set { this["SubscriberId"]=value; }
		}
		
			
		/// <summary>
		/// StoppedReason is a free string; nothing here links it to Status or checks it.
		/// </summary>
		[XmlSerializable ]
		public string StoppedReason
		{
			get { return this["StoppedReason"] as string; }
			set { this["StoppedReason"]=value; }
		}
		
			
		/// <summary>
		/// Status of an interaction.
		/// </summary>
		[XmlSerializable ]
		public NullableStatuses Status
		{
			// Only a NullableStatuses value reads back; any other object stored under "Status"
			// comes back as null.
			get { return this["Status"] as NullableStatuses; }
			set { this["Status"]=value; }
		}
		

		public static RequestSetInteractionStatus Create()
		{
			return new RequestSetInteractionStatus();
		}


		public override string Name
		{
			get
			{
				return MessageName;
			}
		}

		public override int Id
		{
			get
			{
				return MessageId;
			}
		}
	}	
}
