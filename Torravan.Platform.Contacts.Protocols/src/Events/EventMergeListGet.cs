/*
 * Defines an event carrying a page of merge records: a has-next flag, a merge list id, a record
 * count and a list of merge details. Its properties store values in the base message's keyed slots
 * rather than in fields. The constructor sets the protocol description, and Name and Id report the
 * constants below.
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
	public class EventMergeListGet : AbstractMessage 
	{
	
		public const String MessageName = @"EventMergeListGet";
		public const int MessageId = 113;
		
		public EventMergeListGet()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
		}
		
		#region Properties
		
		/// <summary>
		/// The flag is a nullable wrapper type, so the property can hold null as well as a value.
		/// </summary>
		[XmlSerializable]
		public NullableBool HasNext
		{
		 	get { return this["HasNext"] as NullableBool; }
		 	set { this["HasNext"] = value; }
		}
		/// <summary>
		/// The same MergeListId key and string type appear in the next-page and release requests.
		/// </summary>
		[XmlSerializable]
		public String MergeListId
		{
		 	get { return this["MergeListId"] as String; }
		 	set { this["MergeListId"] = value; }
		}
		[XmlSerializable]
		public NullableInt RecordCount
		{
		 	get { return this["RecordCount"] as NullableInt; }
		 	set { this["RecordCount"] = value; }
		}
		/// <summary>
		/// The getter casts with as, so only a MergeDataDetailsList stored under this key reads
		/// back non-null.
		/// </summary>
		[XmlSerializable]
		public MergeDataDetailsList MergeData
		{
		 	get { return this["MergeData"] as MergeDataDetailsList; }
		 	set { this["MergeData"] = value; }
		}
		#endregion
	
		public static EventMergeListGet Create()
		{
			return new EventMergeListGet();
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
