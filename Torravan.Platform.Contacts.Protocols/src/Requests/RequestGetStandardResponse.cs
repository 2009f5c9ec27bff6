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
	/// <p> Request Contact Server to retrieve the information about an standard </p>
	/// 				response. The most current version of the Standard Response 
	/// 				will be returned unless a specific version is requested.
	/// 				
	/// 				Reserved :
	/// 
	/// 				1. SRDbID is depricated - ignored. 
	/// 				2. Errors: 
	/// 				- ICON_VERSION_NOT_EXIST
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
	/// 				4. Requests against media subscribers based on IA with v2.x are not
	/// 				supported by CS protocol v3.x.
	/// 
	/// </summary>
	[Serializable]
	public class RequestGetStandardResponse : AbstractMessage
	{
		/// <summary>
		/// Returns the newest standard-response version unless Version is set.
		/// </summary>
		public const string MessageName = "RequestGetStandardResponse";
		public const int MessageId = 49;
	
		public RequestGetStandardResponse() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static RequestGetStandardResponse Create()
		{
			return new  RequestGetStandardResponse();
		}

		[XmlSerializable]
		public String StandardResponseId
		{
			get
			{
				return this["StandardResponseId"] as String;
			}
			set
			{
				this["StandardResponseId"] = value;
			}
		}
		
		/// <summary>
		/// A version that does not exist is reported with the version-not-exist error.
		/// </summary>
		[XmlSerializable]
		public NullableInt Version
		{
			get
			{
				return this["Version"] as NullableInt;
			}
			set
			{
				this["Version"] = value;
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
