/*
 * Defines the request message for reading one contact's interactions. Each setter writes a named
 * entry into the message's indexed storage, and each getter reads it back with an as cast, so an
 * entry that is null or of another type reads as null. Create and the constructor both tag the
 * message with the contact server protocol description, and Name and Id return the fixed
 * constants.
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

	/// <summary>
	/// Reads the interaction history of one contact, optionally filtered, sorted and limited to
	/// listed attributes.
	/// </summary>
	[Serializable]
	public class RequestGetInteractionsForContact : AbstractMessage 
	{
	
		public const String MessageName = @"RequestGetInteractionsForContact";
		/// <summary>
		/// Paired with EventGetInteractionsForContact, id 116.
		/// </summary>
		public const int MessageId = 16;
		
		public RequestGetInteractionsForContact()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
		}
		
		#region Properties
		
		[XmlSerializable]
		public StringList AttributeList
		{
		 	// Names of the interaction attributes to return for each interaction.
		 	get { return this["AttributeList"] as StringList; }
		 	set { this["AttributeList"] = value; }
		}
		[XmlSerializable]
		public String ContactId
		{
		 	// ContactId selects the contact whose history is read; it is a plain string, so its
		 	// format is not checked here.
		 	get { return this["ContactId"] as String; }
		 	set { this["ContactId"] = value; }
		}
		[XmlSerializable]
		public SearchCriteriaCollection SearchCriteria
		{
		 	// SearchCriteria and SortCriteria are separate entries, so filtering and ordering can
		 	// be set or left null independently of each other.
		 	get { return this["SearchCriteria"] as SearchCriteriaCollection; }
		 	set { this["SearchCriteria"] = value; }
		}
		[XmlSerializable]
		public SortCriteriaCollection SortCriteria
		{
		 	get { return this["SortCriteria"] as SortCriteriaCollection; }
		 	set { this["SortCriteria"] = value; }
		}
		[XmlSerializable]
		public NullableInt TenantId
		{
		 	// Nullable, so an unset tenant stays distinguishable from any numeric tenant value.
		 	get { return this["TenantId"] as NullableInt; }
		 	set { this["TenantId"] = value; }
		}
		[XmlSerializable]
		public NullableDataSourceType DataSource
		{
		 	// Null when not set, leaving the choice of source to the server.
		 	get { return this["DataSource"] as NullableDataSourceType; }
		 	set { this["DataSource"] = value; }
		}
		[XmlSerializable]
		public String SubscriberId
		{
		 	// SubscriberId is stored as a plain string under its own key, the same way ContactId
		 	// is.
		 	get { return this["SubscriberId"] as String; }
		 	set { this["SubscriberId"] = value; }
		}
		#endregion
	
		public static RequestGetInteractionsForContact Create()
		{
			return new RequestGetInteractionsForContact();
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
