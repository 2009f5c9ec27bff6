#pragma warning disable 1591
using System;
using System.Collections.Generic;

using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Contacts.Protocols;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	/// <summary>
	/// <p> Request Contact Server to be the next page of InteractionList </p>
	/// 				that is newly accessed and contains all of relevant
	/// 				information about interactions, ordered in a List.
	/// 				At the same time this event closes the cursor that 
	/// 				has been opened during of Request before.
	/// 				Contact Server available resources are to be freed automatically
	/// 				on DB Server when current cursor closing.
	/// 				
	/// 				Reserved :
	/// 				1. The value of parameter of message - PageMaxSize
	/// 			    is deprecated, reserved.
	/// 			    2. Errors: 
	/// 				- ICON_HTTP_RETRIEVE_RES_SET
	/// 				- ICON_HTTP_MAX_RETRIES
	/// 				- ICON_HTTP_LOW_VERSION 
	/// 				- ICON_HTTP_COMMAND_FAILURE
	/// 				- ICON_HTTP_COMM_FAILURE
	/// 				- ICON_HTTP_QUEUED_WHILE_CONNECTING
	/// 				- ICON_HTTP_HANDLER_EMPTY
	/// 				- ICON_HTTP_ACCEPT
	/// 				- ICON_HTTP_BAD_REQUEST
	/// 				- ICON_HTTP_UNAUTHORIZED
	/// 				- ICON_HTTP_FORBIDDEN
	/// 				- ICON_HTTP_NOT_FOUND
	/// 				- ICON_HTTP_METHOD_NOT_ALLOWED
	/// 				- ICON_HTTP_REQUEST_TIMEOUT
	/// 				- ICON_HTTP_CONFLICT
	/// 				- ICON_HTTP_SERVER_ERROR
	/// 				- ICON_HTTP_NOT_IMPLEMENTED
	/// 				- ICON_HTTP_SERVICE_UNAVAILABLE
	/// 				- ICON_HTTP_GATEWAY_TIMEOUT
	/// 				- ICON_HTTP_VERSION_NOT_SUPPORTED
	/// 				- ICON_HTTP_INVALID_SCROLLABLE_SET
	/// 
	/// </summary>
	[Serializable]
	public class RequestInteractionListGetNextPage : AbstractMessage
	{
		/// <summary>
		/// Request id 40 pairs with event id 140; request and event ids in this protocol differ by
		/// 100.
		/// </summary>
		public const string MessageName = "RequestInteractionListGetNextPage";
		public const int MessageId = 40;
	
		public RequestInteractionListGetNextPage() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static RequestInteractionListGetNextPage Create()
		{
			return new  RequestInteractionListGetNextPage();
		}

		/// <summary>
		/// Must carry the ScrollId returned by the earlier list request; the server continues that
		/// cursor.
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
		
		/// <summary>
		/// Kept for wire compatibility; the class summary marks this value deprecated and reserved.
		/// </summary>
		[XmlSerializable]
		public NullableInt PageMaxSize
		{
			get
			{
				return this["PageMaxSize"] as NullableInt;
			}
			set
			{
				this["PageMaxSize"] = value;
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
