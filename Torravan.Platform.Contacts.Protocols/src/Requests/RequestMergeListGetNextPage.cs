/*
 * Defines the request for a further page of merge records, naming the merge list by a string id
 * and giving a maximum page size. Both values live in the base message's keyed slots. The
 * constructor sets the protocol description, and Name and Id return the constants.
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
	public class RequestMergeListGetNextPage : AbstractMessage 
	{
	
		public const String MessageName = @"RequestMergeListGetNextPage";
		public const int MessageId = 14;
		
		public RequestMergeListGetNextPage()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
		}
		
		#region Properties
		
		/// <summary>
		/// MergeListId is the same key under which the first-page event stores its merge list id.
		/// </summary>
		[XmlSerializable]
		public String MergeListId
		{
		 	get { return this["MergeListId"] as String; }
		 	set { this["MergeListId"] = value; }
		}
		[XmlSerializable]
		public NullableInt PageMaxSize
		{
		 	get { return this["PageMaxSize"] as NullableInt; }
		 	set { this["PageMaxSize"] = value; }
		}
		#endregion
	
		public static RequestMergeListGetNextPage Create()
		{
			return new RequestMergeListGetNextPage();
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
