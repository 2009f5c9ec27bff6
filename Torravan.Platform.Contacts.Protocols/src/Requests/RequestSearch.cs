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
	/// <p> Request Contact Server to make free text search and to return </p>
	/// 	a set of documents that satisfied a query.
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
	/// 				- ICON_NO_MORE_AVAILABLE_DB_CONNECTION
	/// 				- ICON_SEARCH_INDEX_NOT_FOUND
	/// 				- ICON_SYNTAX_ERROR
	/// 				2. Requests against media subscribers based on IA with v2.x are not
	/// 				supported by CS protocol v3.x.
	/// 
	/// </summary>
	[Serializable]
	public class RequestSearch : AbstractMessage
	{
		/// <summary>
		/// Free-text search request; id 44 pairs with event 144.
		/// </summary>
		public const string MessageName = "RequestSearch";
		public const int MessageId = 44;
	
		public RequestSearch() : base()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static RequestSearch Create()
		{
			return new  RequestSearch();
		}

		/// <summary>
		/// Names the search index to query; an unknown name is among the listed search-index
		/// errors.
		/// </summary>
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
		
		/// <summary>
		/// Upper limit on returned documents; the found count in the reply may exceed it.
		/// </summary>
		[XmlSerializable]
		public NullableInt MaxResults
		{
			get
			{
				return this["MaxResults"] as NullableInt;
			}
			set
			{
				this["MaxResults"] = value;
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
		/// Query text is passed to the server unchanged; malformed text is reported by the server
		/// as a syntax error.
		/// </summary>
		[XmlSerializable]
		public String Query
		{
			get
			{
				return this["Query"] as String;
			}
			set
			{
				this["Query"] = value;
			}
		}
		
		/// <summary>
		/// Fields searched when the query names no field, sent as one string.
		/// </summary>
		[XmlSerializable]
		public String DefaultFields
		{
			get
			{
				return this["DefaultFields"] as String;
			}
			set
			{
				this["DefaultFields"] = value;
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
