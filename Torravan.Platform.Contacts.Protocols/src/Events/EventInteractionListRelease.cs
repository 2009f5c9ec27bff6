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
	/// <p> Event from Contact Server to close InteractionList request corresponded </p>
	/// 				to a current cursor of InteractionListget.
	/// 				Cursor closing is a request to Contact Server to stop 
	/// 				possible reading additional data from a database and 
	/// 				isn't a request to delete the created object. Contact Server 
	/// 				available resources are to be freed automatically on DB Server 
	/// 				when current cursor closing.
	/// 				
	/// 				Reserved :
	/// 				1. None of fields or attributes are set by Contact Server.
	/// 				
	/// </summary>
	[Serializable]
	public class EventInteractionListRelease : AbstractMessage
	{
		public const string MessageName = "EventInteractionListRelease";
		public const int MessageId = 142;
	
		public EventInteractionListRelease() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
/// <summary>
/// Carries no fields; receiving it confirms the cursor was closed.
/// </summary>
public static EventInteractionListRelease Create()
		{
			return new  EventInteractionListRelease();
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
