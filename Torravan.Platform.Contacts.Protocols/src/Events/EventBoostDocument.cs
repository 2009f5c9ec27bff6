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
	/// <p> Event from Contact Server that indicates either a success or a failure of </p>
	/// 		of the document boost operation.
	/// 				
	/// 				Reserved :
	/// 				1. None of fields or attributes are set by Contact Server.
	/// 
	/// </summary>
	[Serializable]
	public class EventBoostDocument : AbstractMessage
	{
		public const string MessageName = "EventBoostDocument";
		public const int MessageId = 146;
	
		public EventBoostDocument() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
/// <summary>
/// Carries no fields; success or failure is signalled by the event type itself.
/// </summary>
public static EventBoostDocument Create()
		{
			return new  EventBoostDocument();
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
