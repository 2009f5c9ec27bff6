/*
 * Defines the Contact Server request with message id 46, which names an index, a document within
 * it and a boost factor. All three values are strings stored in the base message under keys equal
 * to the property names, and each getter returns null when its key is absent. The constructor
 * attaches the protocol description, and Name and Id return the constants that identify this
 * message.
 */
#pragma warning disable 1591
using System;

using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Contacts.Protocols;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	/// <summary>
	/// <p> Request Contact Server to boost a document's priority for free-text </p>
	/// 		search results.
	/// 				
	/// 				Reserved :
	/// 				1. Errors: 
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
	public class RequestBoostDocument : AbstractMessage
	{
		public const string MessageName = "RequestBoostDocument";
		public const int MessageId = 46;
	
		public RequestBoostDocument() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
/// <summary>
/// Factory returning a fresh request whose protocol description is already set by the constructor.
/// </summary>
public static RequestBoostDocument Create()
		{
			return new  RequestBoostDocument();
		}

		[XmlSerializable]
		public String IndexName
		{
			get
			{
				return this["IndexName"] as String;
			}
			set
			{
				this["IndexName"] = value;
			}
		}
		
		[XmlSerializable]
		public String DocumentId
		{
			get
			{
				return this["DocumentId"] as String;
			}
			set
			{
				this["DocumentId"] = value;
			}
		}
		
		/// <summary>
		/// BoostFactor is sent as a string here, whereas DocumentData holds its BoostFactor as a
		/// NullableInt, so callers must format the number as text themselves.
		/// </summary>
		[XmlSerializable]
		public String BoostFactor
		{
			get
			{
				return this["BoostFactor"] as String;
			}
			set
			{
				this["BoostFactor"] = value;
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
