using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	#region EventCheckForUpdates

	/// <summary>
	/// This class represents the EventCheckForUpdates message.
	/// </summary>    
	[Serializable]
	public class EventCheckForUpdates : AbstractMessage
	{
		public const string MessageName= "EventCheckForUpdates";
		/// <summary>
		/// Reply to request 23, which holds one flag.
		/// </summary>
		public const int MessageId = 123;

		/// <summary>
		/// Initializes a new instance of the <see cref="EventCheckForUpdates"/> class
		/// </summary>
		public EventCheckForUpdates()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		#region Properties

		[XmlSerializable]
		public NullableBool NeedsUpdate
		{
			// NeedsUpdate may be null if the server omits it, which is distinct from an explicit
			// false.
			get { return this["NeedsUpdate"] as NullableBool; }
			set { this["NeedsUpdate"] = value; }
		}

		#endregion

		public static EventCheckForUpdates Create()
		{
			return new EventCheckForUpdates();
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
