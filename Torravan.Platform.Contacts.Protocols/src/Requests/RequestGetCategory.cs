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
	/// <p> Request Contact Server to retrieve the category parameter's </p>
	/// 				of a specified category (by CategoryId).
	/// 				If it is requested, additional children categories also will 
	/// 				be returned.
	/// 				
	/// 				Reserved :
	/// 				1. CategoryDbId is depricated - ignored. 
	/// 				2. Errors: 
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
	/// 				3. Requests against media subscribers based on IA with v2.x are not
	/// 				supported by CS protocol v3.x.
	/// 				4. ReturnChildrenSRInfo - subscripts grouped under standard responses
	/// 				for every category are optionally returned as well (if requested).
	/// </summary>
	[Serializable]
	public class RequestGetCategory : AbstractMessage
	{
		/// <summary>
		/// Fetches one category by id; children and standard-response info only when requested.
		/// </summary>
		public const string MessageName = "RequestGetCategory";
		public const int MessageId = 48;
	
		public RequestGetCategory() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static RequestGetCategory Create()
		{
			return new  RequestGetCategory();
		}

		[XmlSerializable]
		public String CategoryId
		{
			get
			{
				return this["CategoryId"] as String;
			}
			set
			{
				this["CategoryId"] = value;
			}
		}
		
		/// <summary>
		/// Unset is sent as absent, leaving the server default in effect.
		/// </summary>
		[XmlSerializable]
		public NullableBool ReturnChildrenCategories
		{
			get
			{
				return this["ReturnChildrenCategories"] as NullableBool;
			}
			set
			{
				this["ReturnChildrenCategories"] = value;
			}
		}
		
		/// <summary>
		/// Requests standard-response info grouped under each category as well.
		/// </summary>
		[XmlSerializable]
		public NullableBool ReturnChildrenSRInfo
		{
			get
			{
				return this["ReturnChildrenSRInfo"] as NullableBool;
			}
			set
			{
				this["ReturnChildrenSRInfo"] = value;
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
