/*
 * Defines the request that names one contact to unmerge. Its single ContactId value lives under
 * the "ContactId" key of the message's indexed storage and reads back as null when the stored
 * value is null or not a string. The constructor sets the contact server protocol description, and
 * Name and Id return the fixed constants.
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
	/// Request that reverses a previous merge for the given contact.
	/// </summary>
	[Serializable]
	public class RequestUnMergeContacts : AbstractMessage 
	{
	
		public const String MessageName = @"RequestUnMergeContacts";
		/// <summary>
		/// Paired with EventUnMergeContacts, id 112.
		/// </summary>
		public const int MessageId = 12;
		
		public RequestUnMergeContacts()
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
		#endregion
	
		/// <summary>
		/// Returns a new instance with only the protocol description set; ContactId stays null
		/// until it is assigned.
		/// </summary>
		public static RequestUnMergeContacts Create()
		{
			return new RequestUnMergeContacts();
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
