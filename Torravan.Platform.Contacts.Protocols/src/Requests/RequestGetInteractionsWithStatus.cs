using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	#region RequestGetInteractionsWithStatus

	/// <summary>
	/// This class represents the RequestGetInteractionsWithStatus message.
	/// </summary>    
	[Serializable]
	public class RequestGetInteractionsWithStatus : AbstractMessage
	{
		public const string MessageName= "RequestGetInteractionsWithStatus";
		/// <summary>
		/// Request IDs in this file set run consecutively, 21 through 25, and each must stay unique
		/// across the protocol.
		/// </summary>
		public const int MessageId = 22;

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestGetInteractionsWithStatus"/> class
		/// </summary>
		public RequestGetInteractionsWithStatus()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		#region Properties

		/// <summary>
		/// Every filter here is optional. An unset filter is simply absent from the keyed store and
		/// reads back as null.
		/// </summary>
		[XmlSerializable]
		public string InteractionSubtype
		{
			get { return this["InteractionSubtype"] as string; }
			set { this["InteractionSubtype"] = value; }
		}

		[XmlSerializable]
		public string InteractionType
		{
			get { return this["InteractionType"] as string; }
			set { this["InteractionType"] = value; }
		}

		[XmlSerializable]
		public string MediaType
		{
			get { return this["MediaType"] as string; }
			set { this["MediaType"] = value; }
		}

		[XmlSerializable]
		public NullableStatuses Status
		{
			// Status uses a nullable wrapper so that "no status filter" can be told apart from any
			// real status value.
			get { return this["Status"] as NullableStatuses; }
			set { this["Status"] = value; }
		}

		[XmlSerializable]
		public string SubmittedBy
		{
			get { return this["SubmittedBy"] as string; }
			set { this["SubmittedBy"] = value; }
		}

		#endregion

		public static RequestGetInteractionsWithStatus Create()
		{
			return new RequestGetInteractionsWithStatus();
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
