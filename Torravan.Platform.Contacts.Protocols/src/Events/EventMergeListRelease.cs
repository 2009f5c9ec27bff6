/*
 * Defines the empty acknowledgement for releasing a merge list. It has no properties, so only its
 * Name and Id constants and the protocol description set in the constructor tell it apart from
 * other messages.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.OpenMedia.Protocols;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{

	/// <summary>
	/// Acknowledges RequestMergeListRelease and carries no fields.
	/// </summary>
	[Serializable]
	public class EventMergeListRelease : AbstractMessage 
	{
	
		public const String MessageName = @"EventMergeListRelease";
		/// <summary>
		/// Reply id 115 pairs with request id 15.
		/// </summary>
		public const int MessageId = 115;
		
		public EventMergeListRelease()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
		}
		
		#region Properties
		
		#endregion
	
		/// <summary>
		/// Create is the same as calling the parameterless constructor, and there are no fields to
		/// fill afterwards.
		/// </summary>
		public static EventMergeListRelease Create()
		{
			return new EventMergeListRelease();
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
