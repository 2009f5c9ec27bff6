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
	/// 				of all root categories for the specified tenant and subscriber.
	/// 				
	/// 				Reserved :
	/// 			    1. TenantId:	
	/// 		        Unique identifier of Tenant from Config Server domain;
	///    			if TenantId is not specified then the Default Tenant will be substituted.
	/// 			    2. SubscriberId:
	/// 		        Unique identifier of Subscriber from the Config Server domain. 
	/// 			    3. Errors: 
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
	///     			4. Requests against media subscribers based on IA with v2.x are not
	/// 			supported by CS protocol v3.x.
	///    			5. TenantDbID, DefaultTenant and DefaultSubscriberDbID are depricated - ignored.
	/// </summary>
	[Serializable]
	public class RequestGetRootCategories : AbstractMessage
	{
		/// <summary>
		/// Without TenantId the server substitutes the default tenant, per the summary.
		/// </summary>
		public const string MessageName = "RequestGetRootCategories";
		public const int MessageId = 47;
	
		public RequestGetRootCategories() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static RequestGetRootCategories Create()
		{
			return new  RequestGetRootCategories();
		}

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
		
		/// <summary>
		/// Subscriber identifier from the configuration domain scoping the returned categories.
		/// </summary>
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
