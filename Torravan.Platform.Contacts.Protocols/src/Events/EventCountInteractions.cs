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
	/// <p> Event from Contact Server thar contains the number </p>
	/// 				of interactions that matches the given search criteria.
	/// 				
	/// 				Reserved :
	/// 				1. None of fields or attributes are set by Contact Server.
	/// 				2. Requests against media subscribers based on IA with v2.x are not
	/// 				supported by CS protocol v3.x.
	/// 
	/// </summary>
	[Serializable]
	public class EventCountInteractions : AbstractMessage
	{
		public const string MessageName = "EventCountInteractions";
		public const int MessageId = 143;
	
		public EventCountInteractions() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static EventCountInteractions Create()
		{
			return new  EventCountInteractions();
		}

		/// <summary>
		/// Number of interactions matching the request's criteria; null when the server did not set
		/// it.
		/// </summary>
		[XmlSerializable]
		public NullableInt TotalCount
		{
			get
			{
				return this["TotalCount"] as NullableInt;
			}
			set
			{
				this["TotalCount"] = value;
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
