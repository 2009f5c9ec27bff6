/*
 * Defines the Contact Server request with message id 50, which asks for merge details and carries
 * a merge id and a source contact id as strings. Both values are stored in the base message under
 * keys equal to the property names. The getters return null when a key is absent or holds a
 * non-string value. Name and Id expose the constants that identify the message.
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
	/// <p> Request Contact Server to retrieve merge details </p>
	/// 				between contacts. 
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
	/// </summary>
	[Serializable]
	public class RequestGetMergeDetail : AbstractMessage
	{
		public const string MessageName = "RequestGetMergeDetail";
		public const int MessageId = 50;
	
		public RequestGetMergeDetail() : base()
		{
			// Every constructed instance is tied to the Contact Server protocol description,
			// including instances made through Create.
			protocolDescr = UniversalContactServerProtocol.Description;
		}
public static RequestGetMergeDetail Create()
		{
			return new  RequestGetMergeDetail();
		}

		[XmlSerializable]
		public String MergeId
		{
			get
			{
				// Because of the as-cast, a value of another type stored under MergeId reads as
				// null instead of throwing.
				return this["MergeId"] as String;
			}
			set
			{
				this["MergeId"] = value;
			}
		}
		
		[XmlSerializable]
		public String SourceContactId
		{
			get
			{
				return this["SourceContactId"] as String;
			}
			set
			{
				this["SourceContactId"] = value;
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
