using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	#region EventGetInteractionsWithStatus

	/// <summary>
	/// This class represents the EventGetInteractionsWithStatus message.
	/// </summary>    
	[Serializable]
	public class EventGetInteractionsWithStatus : AbstractMessage
	{
		public const string MessageName= "EventGetInteractionsWithStatus";
		/// <summary>
		/// Reply to request 22, which carries only the matching identifiers.
		/// </summary>
		public const int MessageId = 122;

		/// <summary>
		/// Initializes a new instance of the <see cref="EventGetInteractionsWithStatus"/> class
		/// </summary>
		public EventGetInteractionsWithStatus()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		#region Properties

		[XmlSerializable]
		public StringList IdList
		{
			// IdList is null when the key is absent, which differs from an empty list, so callers
			// should treat both as "no matches".
			get { return this["IdList"] as StringList; }
			set { this["IdList"] = value; }
		}

		#endregion

		public static EventGetInteractionsWithStatus Create()
		{
			return new EventGetInteractionsWithStatus();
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
