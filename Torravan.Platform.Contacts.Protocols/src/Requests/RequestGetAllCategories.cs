using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	#region RequestGetAllCategories

	/// <summary>
	/// This class represents the RequestGetAllCategories message.
	/// </summary>    
	[Serializable]
	public class RequestGetAllCategories : AbstractMessage
	{
		public const string MessageName= "RequestGetAllCategories";
		/// <summary>
		/// This request asks for the full category tree, filtered by language, subscriber and
		/// tenant.
		/// </summary>
		public const int MessageId = 24;

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestGetAllCategories"/> class
		/// </summary>
		public RequestGetAllCategories()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		#region Properties

		[XmlSerializable]
		public string Language
		{
			get { return this["Language"] as string; }
			set { this["Language"] = value; }
		}

		[XmlSerializable]
		public string SubscriberId
		{
			get { return this["SubscriberId"] as string; }
			set { this["SubscriberId"] = value; }
		}

		[XmlSerializable]
		public NullableInt TenantId
		{
			// TenantId is a nullable wrapper, so an unset tenant reads back as null rather than
			// zero.
			get { return this["TenantId"] as NullableInt; }
			set { this["TenantId"] = value; }
		}

		#endregion

		public static RequestGetAllCategories Create()
		{
			return new RequestGetAllCategories();
		}

		/// <summary>
		///  Gets the name of the message.
		/// </summary>
		/// <value> The name of the message. </value>
		public override string Name
		{
			get
			{
				return MessageName;
			}
		}

		/// <summary>
		///  Gets unique numeric ID of the message type. 
		/// </summary>
		/// <value> The ID of the message type. </value>
		public override int Id
		{
			get
			{
				return MessageId;
			}
		}
	}
	#endregion
}
