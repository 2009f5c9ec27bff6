/*
 * Defines the event that returns a further page of merge records, holding a has-next flag, a
 * record count and a list of merge details in the base message's keyed slots. It carries the same
 * keys as the first-page event except MergeListId, which it does not define. The constructor sets
 * the protocol description, and Name and Id return the constants.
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
	using Torravan.Platform.Contacts.Protocols;

	[Serializable]
	public class EventMergeListGetNextPage : AbstractMessage 
	{
	
		public const String MessageName = @"EventMergeListGetNextPage";
		public const int MessageId = 114;
		
		public EventMergeListGetNextPage()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
		}
		
		#region Properties
		
		/// <summary>
		/// HasNext, RecordCount and MergeData use the same keys and types as in the first-page
		/// event.
		/// </summary>
		[XmlSerializable]
		public NullableBool HasNext
		{
		 	get { return this["HasNext"] as NullableBool; }
		 	set { this["HasNext"] = value; }
		}
		[XmlSerializable]
		public NullableInt RecordCount
		{
		 	get { return this["RecordCount"] as NullableInt; }
		 	set { this["RecordCount"] = value; }
		}
		[XmlSerializable]
		public MergeDataDetailsList MergeData
		{
		 	get { return this["MergeData"] as MergeDataDetailsList; }
		 	set { this["MergeData"] = value; }
		}
		#endregion
	
		public static EventMergeListGetNextPage Create()
		{
			return new EventMergeListGetNextPage();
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
