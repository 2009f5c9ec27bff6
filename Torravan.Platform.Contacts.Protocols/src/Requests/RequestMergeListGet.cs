/*
 * Defines the request for a first page of merge records, holding an agent id and a maximum page
 * size as nullable ints in the base message's keyed slots. The constructor sets the protocol
 * description, and Name and Id return the constants.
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
	public class RequestMergeListGet : AbstractMessage 
	{
	
		public const String MessageName = @"RequestMergeListGet";
		public const int MessageId = 13;
		
		public RequestMergeListGet()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
		}
		
		#region Properties
		
		[XmlSerializable]
		public NullableInt AgentId
		{
		 	get { return this["AgentId"] as NullableInt; }
		 	set { this["AgentId"] = value; }
		}
		/// <summary>
		/// PageMaxSize uses the same key and type as in the next-page request.
		/// </summary>
		[XmlSerializable]
		public NullableInt PageMaxSize
		{
		 	get { return this["PageMaxSize"] as NullableInt; }
		 	set { this["PageMaxSize"] = value; }
		}
		#endregion
	
		public static RequestMergeListGet Create()
		{
			return new RequestMergeListGet();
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
