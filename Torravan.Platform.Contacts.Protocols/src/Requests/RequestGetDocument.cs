using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	#region RequestGetDocument

	/// <summary>
	/// This class represents the RequestGetDocument message.
	/// </summary>    
	[Serializable]
	public class RequestGetDocument : AbstractMessage
	{
		public const string MessageName= "RequestGetDocument";
		/// <summary>
		/// Fetches the document referenced by Attachment.DocumentId.
		/// </summary>
		public const int MessageId = 25;

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestGetDocument"/> class
		/// </summary>
		public RequestGetDocument()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		#region Properties

		[XmlSerializable]
		public string DocumentId
		{
			get { return this["DocumentId"] as string; }
			set { this["DocumentId"] = value; }
		}

		[XmlSerializable]
		public NullableBool IncludeBinaryContent
		{
			// An unset IncludeBinaryContent is absent from the keyed store and reads back as null
			// rather than false.
			get { return this["IncludeBinaryContent"] as NullableBool; }
			set { this["IncludeBinaryContent"] = value; }
		}

		[XmlSerializable]
		public NullableDataSourceType DataSource
		{
			// DataSource is also optional. When it is null, the key is simply absent from the
			// request.
			get { return this["DataSource"] as NullableDataSourceType; }
			set { this["DataSource"] = value; }
		}

		#endregion

		public static RequestGetDocument Create()
		{
			return new RequestGetDocument();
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
