/*
 * Defines the Contact Server event with message id 139, which returns a page of interaction data
 * together with paging state. Each payload property stores its value in the base message under a
 * string key equal to the property name. Getters use as-casts, so they return null when the key is
 * absent or holds another type. Name and Id report the constants that identify the message.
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
	public class EventInteractionListGet : AbstractMessage
	{
		public const string MessageName = "EventInteractionListGet";
		public const int MessageId = 139;
	
		public EventInteractionListGet() : base()
		{
			// Binds the message to the Contact Server protocol description before any property is
			// set.
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static EventInteractionListGet Create()
		{
			return new  EventInteractionListGet();
		}

		[XmlSerializable]
		public NullableBool HasNext
		{
			get
			{
				// HasNext is a NullableBool, so an unset flag reads as null, which is distinct
				// from false.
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
		
		/// <summary>
		/// The scroll id is a string; RequestInteractionListGetNextPage and
		/// RequestInteractionListRelease each take a ScrollId string property of the same name.
		/// </summary>
		[XmlSerializable]
		public String ScrollId
		{
			get
			{
				return this["ScrollId"] as String;
			}
			set
			{
				this["ScrollId"] = value;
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
