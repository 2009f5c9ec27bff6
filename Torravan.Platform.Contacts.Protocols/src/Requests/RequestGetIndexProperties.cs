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
	/// <p> Request Contact Server to return a list of indexes with </p>
	/// 				their properties.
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
	public class RequestGetIndexProperties : AbstractMessage
	{
		/// <summary>
		/// Takes no parameters; the reply lists every index the server exposes.
		/// </summary>
		public const string MessageName = "RequestGetIndexProperties";
		public const int MessageId = 45;
	
		public RequestGetIndexProperties() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static RequestGetIndexProperties Create()
		{
			return new  RequestGetIndexProperties();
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
