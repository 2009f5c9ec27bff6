/*
 * Defines the Contact Server event with message id 140, carrying the HasNext flag, the page size
 * and the interaction data list of a following page. Unlike the event with id 139, it has no
 * ScrollId property. Values live in the base message under keys matching the property names, and
 * getters use as-casts, so a missing or mistyped entry reads as null.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;

using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Contacts.Protocols;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	/// <summary>
	/// <p> Event from Contact Server that contains the information </p>
	/// 				about interactions contained in ScrollableResultSet ordered
	/// 				in a List.
	/// 				
	/// 				Reserved :
	/// 				1. None of fields or attributes are set by Contact Server.
	/// 				
	/// </summary>
	[Serializable]
	public class EventInteractionListGetNextPage : AbstractMessage
	{
		public const string MessageName = "EventInteractionListGetNextPage";
		public const int MessageId = 140;
	
		public EventInteractionListGetNextPage() : base()
		{
			// Sets the same protocol description as every other Contact Server message class shown
			// here.
			protocolDescr = UniversalContactServerProtocol.Description;
		}
/// <summary>
/// Factory equivalent to calling the parameterless constructor.
/// </summary>
public static EventInteractionListGetNextPage Create()
		{
			return new  EventInteractionListGetNextPage();
		}

		[XmlSerializable]
		public NullableBool HasNext
		{
			get
			{
				// Returns null rather than false when HasNext was never set.
				return this["HasNext"] as NullableBool;
			}
			set
			{
				this["HasNext"] = value;
			}
		}
		
		[XmlSerializable]
		public NullableInt PageSize
		{
			get
			{
				return this["PageSize"] as NullableInt;
			}
			set
			{
				this["PageSize"] = value;
			}
		}
		
		[XmlSerializable]
		public InteractionDataList InteractionData
		{
			get
			{
				return this["InteractionData"] as InteractionDataList;
			}
			set
			{
				this["InteractionData"] = value;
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
