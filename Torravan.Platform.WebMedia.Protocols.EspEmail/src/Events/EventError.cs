using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.WebMedia.Protocols.EspEmail.Events
{
	/// <summary>
	/// The EventError message is sent if a problem occurs.
	/// </summary>
	[Serializable]
	public class EventError : AbstractMessage
	{
		/// <summary>
		/// The name of the message: EventError.
		/// </summary>
		public const string MessageName = "EventError";

		/// <summary>
		/// A class holding the message content.
		/// </summary>
		public EventError() 
		{
			// The fault code and text share this message's key storage under the names the factory
			// marshals.
			protocolDescr = EspEmailProtocol.Description;
		}

		/// <summary>
		/// The code of the error.
		/// Might be interpreted with an error message defined by the faultstring variable.
		/// </summary>
		/// <seealso cref="ErrorCodes"/><param name="value">FaultCode of type NullableErrorCodes</param>
		/// <seealso cref="EventError.FaultCode"/>
		[XmlSerializableAttribute]
		public NullableErrorCodes FaultCode
		{
			get
			{
				// An unset or mistyped code reads as null, so callers must check for null before
				// casting it to ErrorCodes.
				return this["FaultCode"] as NullableErrorCodes;
			}
			set
			{
				this["FaultCode"] = value;
			}
		}
		/// <summary>
		/// Human-readable text relating to the error condition identified by faultcode.
		/// </summary><param name="value">FaultString of type string</param>
		/// <seealso cref="EventError.FaultString"/>
		[XmlSerializableAttribute]
		public string FaultString
		{
			get
			{
				return this["FaultString"] as string;
			}
			set
			{
				this["FaultString"] = value;
			}
		}


		/// <summary>
		/// Creates an instance of this message.
		/// </summary>
		/// <returns>An instance</returns>
		public static EventError Create() 
		{
			return new EventError();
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
        /// The unique id of message.</summary>
		public const int MessageId = 100;

	}


}
