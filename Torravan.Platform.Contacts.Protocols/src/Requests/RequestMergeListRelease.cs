/*
 * Defines the request to release a merge list, carrying only its string id in the base message's
 * keyed slot under MergeListId. The constructor sets the protocol description, and Name and Id
 * return the constants.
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
	public class RequestMergeListRelease : AbstractMessage 
	{
	
		/// <summary>
		/// Name returns this string and Id returns 15, both fixed for every instance.
		/// </summary>
		public const String MessageName = @"RequestMergeListRelease";
		public const int MessageId = 15;
		
		public RequestMergeListRelease()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
		}
		
		#region Properties
		
		[XmlSerializable]
		public String MergeListId
		{
		 	get { return this["MergeListId"] as String; }
		 	set { this["MergeListId"] = value; }
		}
		#endregion
	
		public static RequestMergeListRelease Create()
		{
			return new RequestMergeListRelease();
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
