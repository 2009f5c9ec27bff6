using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.WebMedia.Protocols.EspEmail.Events
{
	/// <summary>
	/// The EventCreateWebEmailIn structure supplies the interaction identifier for
	/// a new email interaction.
	/// </summary>
	[Serializable]
	public class EventCreateWebEmailIn : AbstractMessage
	{
		/// <summary>
		/// The name of the message: EventCreateWebEmailIn.
		/// </summary>
		public const string MessageName = "EventCreateWebEmailIn";

		/// <summary>
		/// A class holding the message content.
		/// </summary>
		public EventCreateWebEmailIn() 
		{
			// Every instance is tied to the EspEmail protocol description when it is built.
			protocolDescr = EspEmailProtocol.Description;
		}

		/// <summary>
		/// Unique identifier of the created interaction.
		/// </summary><param name="value">NewInteractionId of type string</param>
		/// <seealso cref="EventCreateWebEmailIn.NewInteractionId"/>
		[XmlSerializableAttribute]
		public string NewInteractionId
		{
			get
			{
				// Values live in the message's own key-value storage. A value of another type
				// reads as null here, not as an exception.
				return this["NewInteractionId"] as string;
			}
			set
			{
				this["NewInteractionId"] = value;
			}
		}
		/// <summary>
		/// Email user data to be added to the new interaction.
		/// </summary><param name="value">UserData of type KeyValueCollection</param>
		/// <seealso cref="EventCreateWebEmailIn.UserData"/>
		[XmlSerializableAttribute]
		public KeyValueCollection UserData
		{
			get
			{
				// The key is the same "UserData" the factory writes, so the property and the
				// marshaled form stay in step.
				return this["UserData"] as KeyValueCollection;
			}
			set
			{
				this["UserData"] = value;
			}
		}


		/// <summary>
		/// Creates an instance of this message.
		/// </summary>
		/// <returns>An instance</returns>
		public static EventCreateWebEmailIn Create() 
		{
			return new EventCreateWebEmailIn();
		}

		/// <value> The name of the message </value>
		public override string Name
		{
			get
			{
				return MessageName;
			}
		}

		/// <value> The unique ID of the message </value>
		public override int Id
		{
			get
			{
				return MessageId;
			}
		}

        /// <summary>
        /// The unique ID of the event.</summary>
		public const int MessageId = 150;

	}


}
