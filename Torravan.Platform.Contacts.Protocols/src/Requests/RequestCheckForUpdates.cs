using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	#region RequestCheckForUpdates

	/// <summary>
	/// This class represents the RequestCheckForUpdates message.
	/// </summary>    
	[Serializable]
	public class RequestCheckForUpdates : AbstractMessage
	{
		public const string MessageName= "RequestCheckForUpdates";
		/// <summary>
		/// The server compares this request against stored data to say whether a reload of standard
		/// responses is needed.
		/// </summary>
		public const int MessageId = 23;

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestCheckForUpdates"/> class
		/// </summary>
		public RequestCheckForUpdates()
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
		public NullableInt TenantId
		{
			get { return this["TenantId"] as NullableInt; }
			set { this["TenantId"] = value; }
		}

		[XmlSerializable]
		public string SubscriberId
		{
			get { return this["SubscriberId"] as string; }
			set { this["SubscriberId"] = value; }
		}

		[XmlSerializable]
		public NullableDateTime LastUpdate
		{
			// LastUpdate is the client's last known timestamp. When it is null, the key is absent
			// and the request carries no reference time.
			get { return this["LastUpdate"] as NullableDateTime; }
			set { this["LastUpdate"] = value; }
		}

		#endregion

		public static RequestCheckForUpdates Create()
		{
			return new RequestCheckForUpdates();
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
