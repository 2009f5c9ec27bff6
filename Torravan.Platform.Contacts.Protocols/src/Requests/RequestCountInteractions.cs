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
	/// <p> Request Contact Server to count interactions that match the given </p>
	/// 				search criteria.
	/// 				
	/// 				Reserved :
	/// 				1. None of fields or attributes are set by Contact Server.
	/// 				2.Errors: 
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
	/// 
	/// </summary>
	[Serializable]
	public class RequestCountInteractions : AbstractMessage
	{
		/// <summary>
		/// Counts matches without opening a cursor, so no release request follows.
		/// </summary>
		public const string MessageName = "RequestCountInteractions";
		public const int MessageId = 43;
	
		public RequestCountInteractions() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static RequestCountInteractions Create()
		{
			return new  RequestCountInteractions();
		}

		/// <summary>
		/// Tenant and subscriber scope the count; unset values are sent as absent.
		/// </summary>
		[XmlSerializable]
		public NullableInt TenantId
		{
			get
			{
				return this["TenantId"] as NullableInt;
			}
			set
			{
				this["TenantId"] = value;
			}
		}
		
		[XmlSerializable]
		public String SubscriberId
		{
			get
			{
				return this["SubscriberId"] as String;
			}
			set
			{
				this["SubscriberId"] = value;
			}
		}
		
		[XmlSerializable]
		public NullableDataSourceType DataSource
		{
			get
			{
				return this["DataSource"] as NullableDataSourceType;
			}
			set
			{
				this["DataSource"] = value;
			}
		}
		
		/// <summary>
		/// Criteria collection decides which interactions are counted; null sends no criteria.
		/// </summary>
		[XmlSerializable]
		public SearchCriteriaCollection SearchCriteria
		{
			get
			{
				return this["SearchCriteria"] as SearchCriteriaCollection;
			}
			set
			{
				this["SearchCriteria"] = value;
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
