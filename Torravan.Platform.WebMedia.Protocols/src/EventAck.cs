using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.WebMedia.Protocols
{
namespace Email.Events
{
	/// <summary>
	/// EventAck
	/// (generated from email.xml)
	/// </summary>
	[Serializable]
	public abstract class EventAck : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// This property specifies canonical name of the message.
		/// </summary>
		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		/// <summary>
		/// This property specifies a constant message identifier.
		/// </summary>
		public int Id
		{
			get
			{
				return MessageId;
			}
		}

		/// <summary>
		/// This method returns a message represented in string format.
		/// </summary>
		/// <returns>A message expressed in human readable string.</returns>
		public override string ToString()
		{
			return ToString(true, true);
		}

		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}
		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}
		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}

		public const string MessageName = "EventAck";
		/// <summary>
		/// Event ids share one number space with request ids, since CreateMessage tries events
		/// first and then requests by id alone.
		/// </summary>
		public const int MessageId = 4;
		protected Endpoint end_point = null;
		protected int protId;
		protected ProtocolDescription protocolDescr = EmailProtocolFactory.protocolDescription;

		internal EventAck()
		{ }

		/// <summary>
		/// Create a "EventAck"
		/// </summary>
		public static EventAck Create()
		{
            return new EventAckData();
		}

		/// <summary>
		/// Create a "EventAck"
		/// </summary>
		/// <param name="requestId">
		/// Type: string
		/// Request_id identifies this sendmail request.
		/// </param>
		public static EventAck Create(string requestId)
		{
            // Only RequestId is stored; ReferenceId stays unset.
            return new EventAckData(requestId);
		}

		/// <summary>
		/// This property defines a value of the field ReferenceId.
		/// Type: int
		/// </summary>
		public abstract int ReferenceId
		{
			get;
			set;
		}

		/// <summary>
		/// This property defines a value of the field RequestId.
		/// Type: string
		/// </summary>
		public abstract string RequestId
		{
			get;
			set;
		}

		/// <summary>
		/// Accesses by name to an attribute specified in the messages
		/// (header fields are not included).
		/// </summary>
		public abstract object this[string name]
		{
			get;set;
		}

		/// <summary>
		/// This method checks presence an attribute in a message.
		/// It takes into account dynamic extensions.
		/// </summary>
		/// <param name="name">Attribute name.</param>
		/// <returns>TRUE, if the attribute exists in message.</returns>
		public abstract bool Contains(string name);

		/// <summary>
		/// This method returns a message represented in string format.
		/// </summary>
		/// <param name="hide">
		/// False for a message after deserialization.
		/// It's valid if a message has security information.
		/// </param>
		/// <param name="truncate">
		/// False for a message after deserialization.
		/// It's valid if a message has huge body (more than 256 symbols).
		/// </param>
		/// <returns>A message expressed in human readable string.</returns>
		public abstract string ToString(bool hide, bool truncate);
	}
	
	/// <summary>
	/// EventError
	/// (generated from email.xml)
	/// </summary>
	[Serializable]
	public abstract class EventError : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// This property specifies canonical name of the message.
		/// </summary>
		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		/// <summary>
		/// This property specifies a constant message identifier.
		/// </summary>
		public int Id
		{
			get
			{
				return MessageId;
			}
		}

		/// <summary>
		/// This method returns a message represented in string format.
		/// </summary>
		/// <returns>A message expressed in human readable string.</returns>
		public override string ToString()
		{
			return ToString(true, true);
		}

		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}
		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}
		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}

		public const string MessageName = "EventError";
		/// <summary>
		/// Must stay different from EventAck.MessageId and RequestSubmit.MessageId, otherwise
		/// CreateMessage returns the wrong type.
		/// </summary>
		public const int MessageId = 5;
		protected Endpoint end_point = null;
		protected int protId;
		protected ProtocolDescription protocolDescr = EmailProtocolFactory.protocolDescription;

		internal EventError()
		{ }

		/// <summary>
		/// Create a "EventError"
		/// </summary>
		public static EventError Create()
		{
            return new EventErrorData();
		}

		/// <summary>
		/// Create a "EventError"
		/// </summary>
		/// <param name="errorCode">
		/// Type: Errors
		/// Description of server failure
		/// </param>
		/// <param name="description">
		/// Type: string
		/// Through errcode and text, the E-mail Server Java may report internal failure.
		/// </param>
		public static EventError Create(Errors errorCode, string description)
		{
            // Stores both values even if the code is Errors.Success or the description is null.
            return new EventErrorData(errorCode, description);
		}

		/// <summary>
		/// This property defines a value of the field ReferenceId.
		/// Type: int
		/// </summary>
		public abstract int ReferenceId
		{
			get;
			set;
		}

		/// <summary>
		/// This property defines a value of the field ErrorCode.
		/// Type: Errors
		/// </summary>
		public abstract Errors ErrorCode
		{
			get;
			set;
		}

		/// <summary>
		/// This property defines a value of the field Description.
		/// Type: string
		/// </summary>
		public abstract string Description
		{
			get;
			set;
		}

		/// <summary>
		/// Accesses by name to an attribute specified in the messages
		/// (header fields are not included).
		/// </summary>
		public abstract object this[string name]
		{
			get;set;
		}

		/// <summary>
		/// This method checks presence an attribute in a message.
		/// It takes into account dynamic extensions.
		/// </summary>
		/// <param name="name">Attribute name.</param>
		/// <returns>TRUE, if the attribute exists in message.</returns>
		public abstract bool Contains(string name);

		/// <summary>
		/// This method returns a message represented in string format.
		/// </summary>
		/// <param name="hide">
		/// False for a message after deserialization.
		/// It's valid if a message has security information.
		/// </param>
		/// <param name="truncate">
		/// False for a message after deserialization.
		/// It's valid if a message has huge body (more than 256 symbols).
		/// </param>
		/// <returns>A message expressed in human readable string.</returns>
		public abstract string ToString(bool hide, bool truncate);
	}
}
}
