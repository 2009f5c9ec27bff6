/*
 * Defines the request that changes attributes of a contact, identified by contact id, tenant id
 * and subscriber id, with separate lists of attributes to delete, insert and update. All six
 * values live in the base message's keyed slots. The constructor sets the protocol description,
 * and Name and Id return the constants.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.OpenMedia.Protocols;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{

	[Serializable]
	public class RequestUpdateAttributes : AbstractMessage 
	{
	
		public const String MessageName = @"RequestUpdateAttributes";
		public const int MessageId = 11;
		
		public RequestUpdateAttributes()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
		}
		
		#region Properties
		
		[XmlSerializable]
		public String ContactId
		{
		 	get { return this["ContactId"] as String; }
		 	set { this["ContactId"] = value; }
		}
		/// <summary>
		/// TenantId is a nullable int wrapper, so it can be left unset while the string ids are
		/// given.
		/// </summary>
		[XmlSerializable]
		public NullableInt TenantId
		{
		 	get { return this["TenantId"] as NullableInt; }
		 	set { this["TenantId"] = value; }
		}
		[XmlSerializable]
		public String SubscriberId
		{
		 	get { return this["SubscriberId"] as String; }
		 	set { this["SubscriberId"] = value; }
		}
		/// <summary>
		/// Deletions use a DeleteAttributesList, while inserts and updates share the AttributesList
		/// type and differ only in key.
		/// </summary>
		[XmlSerializable]
		public DeleteAttributesList DeleteAttributes
		{
		 	get { return this["DeleteAttributes"] as DeleteAttributesList; }
		 	set { this["DeleteAttributes"] = value; }
		}
		[XmlSerializable]
		public AttributesList InsertAttributes
		{
		 	get { return this["InsertAttributes"] as AttributesList; }
		 	set { this["InsertAttributes"] = value; }
		}
		[XmlSerializable]
		public AttributesList UpdateAttributes
		{
		 	get { return this["UpdateAttributes"] as AttributesList; }
		 	set { this["UpdateAttributes"] = value; }
		}
		#endregion
	
		public static RequestUpdateAttributes Create()
		{
			return new RequestUpdateAttributes();
		}
	
		#region Custom Protocol Impl
		
		public override String Name
		{
			get { return MessageName;}
		}
		
		public override int Id
		{
			get { return MessageId;}
		}
		#endregion
	}
}
