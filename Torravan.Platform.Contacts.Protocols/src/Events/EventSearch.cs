#pragma warning disable 1591
using System;

using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Contacts.Protocols;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	/// <summary>
	/// <p> Event from Contact Server that contains the results of free text search.</p>
	/// 
	/// 				Reserved :
	/// 				1. None of fields or attributes are set by Contact Server.
	/// 				2. Requests against media subscribers based on IA with v2.x are not
	/// 				supported by CS protocol v3.x.
	/// 
	/// </summary>
	[Serializable]
	public class EventSearch : AbstractMessage
	{
		public const string MessageName = "EventSearch";
		public const int MessageId = 144;
	
		public EventSearch() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static EventSearch Create()
		{
			return new  EventSearch();
		}

		/// <summary>
		/// FoundDocuments counts all matches while ReturnedDocuments counts those in Documents,
		/// e.g. 250 found with MaxResults 50 gives 50 returned.
		/// </summary>
		[XmlSerializable]
		public NullableInt FoundDocuments
		{
			get
			{
				return this["FoundDocuments"] as NullableInt;
			}
			set
			{
				this["FoundDocuments"] = value;
			}
		}
		
		[XmlSerializable]
		public NullableInt ReturnedDocuments
		{
			get
			{
				return this["ReturnedDocuments"] as NullableInt;
			}
			set
			{
				this["ReturnedDocuments"] = value;
			}
		}
		
		[XmlSerializable]
		public DocumentList Documents
		{
			get
			{
				return this["Documents"] as DocumentList;
			}
			set
			{
				this["Documents"] = value;
			}
		}
		
		#region Base Property Overrides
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
		#endregion

	}
}
