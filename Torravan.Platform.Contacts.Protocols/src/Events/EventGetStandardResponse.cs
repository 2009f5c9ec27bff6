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
	/// <p> Event from Contact Server which contains the relevant </p>
	/// 			information about an standard response.
	/// 				
	/// 				Reserved :
	/// 
	/// 				1. None of fields or attributes are set by Contact Server.
	/// 				2. Requests against media subscribers based on IA with v2.x are not
	/// 				supported by CS protocol v3.x.
	/// 				
	/// </summary>
	[Serializable]
	public class EventGetStandardResponse : AbstractMessage
	{
		public const string MessageName = "EventGetStandardResponse";
		public const int MessageId = 149;
	
		public EventGetStandardResponse() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static EventGetStandardResponse Create()
		{
			return new  EventGetStandardResponse();
		}

		/// <summary>
		/// Holds the requested standard response, in the version the request chose.
		/// </summary>
		[XmlSerializable]
		public StandardResponse StandardResponse
		{
			get
			{
				return this["StandardResponse"] as StandardResponse;
			}
			set
			{
				this["StandardResponse"] = value;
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
