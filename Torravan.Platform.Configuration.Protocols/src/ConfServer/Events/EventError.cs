using System;


using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Connection.Configuration;


namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
	/// The event notifying a client about the result or failure of the processing of a previously received request or notification.
	/// </summary>
	[Serializable]
	public abstract class EventError : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
	
		/// <summary>
		/// The name of the message.
		/// </summary>
		public const string MessageName = "EventError";

		/// <summary>
		/// The ID of the message.
		/// </summary>
		public const int MessageId = 2;

		/// <summary>
		/// Returned by the Endpoint property. This class never assigns it, so it stays null unless
		/// a subclass sets it.
		/// </summary>
		protected Endpoint end_point;

		/// <summary>
		/// Returned by ProtocolId. This class never assigns it, so it stays zero unless a subclass
		/// sets it.
		/// </summary>
		protected int protId;
		#region Properties
		
		/// <summary>
		/// Presumably matches the ReferenceId of the request being answered, which lets the client
		/// pair this event with its request.
		/// </summary>
		public abstract int ReferenceId { get; set; }
		
		/// <summary>
		/// A numeric code. Its meanings are not defined in this class.
		/// </summary>
		public abstract int ErrorCode { get; set; }
		
		public abstract string Description { get; set; }
		
		/// <summary>
		/// An integer, not a bool; only the three-argument Create overload sets it, and otherwise
		/// it keeps the data type's default.
		/// </summary>
		public abstract int ExternalAuthentication { get; set; }

		public abstract object this[string name] { get; set; }
		#endregion
	
		#region AbstractReadonlyProperties
		
		public abstract bool Contains(string name);
		#endregion
	
		/// <summary>
		/// Returns the string that represents the message with/without attribute values.
		/// </summary>
		/// <param name="hide">The flag that indicates whether encrypted or sensitive values should be hidden.</param>
		/// <param name="truncate">The flag that indicates whether long values should be truncated.</param>
		/// <returns>String representation of the message.</returns>
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// Read from the factory's static field when each instance is constructed, so every message
		/// shares that description.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = ConfServerProtocolFactory.protocolDescription;


		#region Constructors
		/// <summary>
		/// Internal, so only this assembly can supply concrete subclasses.
		/// </summary>
		internal EventError()
		{
		}

		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <returns>An instance of BaseMessage object.</returns>
		public static EventError Create()
		{
			return new EventErrorData();
		}
		
		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <param name="errorCode"></param>
		/// <param name="description"></param>
		/// <param name="externalAuthentication"></param>
		/// <returns>An instance of BaseMessage object.</returns>
		public static EventError Create(int errorCode, string description, int externalAuthentication)
		{
			// The description string passes through unchecked and may be null.
			return new EventErrorData(errorCode, description, externalAuthentication);
		}
		
		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <param name="errorCode"></param>
		/// <param name="description"></param>
		/// <returns>An instance of BaseMessage object.</returns>
		public static EventError Create(int errorCode, string description)
		{
			// Leaves ExternalAuthentication unset; use the three-argument overload when it
			// matters.
			return new EventErrorData(errorCode, description);
		}

		#endregion
	
		/// <summary>
		/// Readonly property for message name
		/// </summary>
		public string Name
		{
			get{return MessageName;}
		}

		/// <summary>
		/// Readonly property for message ID
		/// </summary>
		public int Id
		{
            // The value 2 is the error ID that EventError2's summary refers to; changing it breaks
            // that correspondence.
            get { return MessageId; }
		}

		/// <summary>
		/// Property that casts message to string
		/// </summary>
		public override string ToString() 
		{
			// Defaults to the hidden and truncated form, so long descriptions are shortened in
			// this output.
			return this.ToString(true, true);
		}

		#region IMessage Members
		
		public virtual Endpoint Endpoint
		{
			get
			{
				return this.end_point;
			}
		}
		#endregion
		
		#region IProtocolDescriptionSupport Members
		
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get
			{
                return this.protocolDescr;
			}
		}

		#endregion
	
		#region INotifiableAttribute Members
		
		public int ProtocolId
		{
			get
			{
				return this.protId;
			}
		}
		#endregion
	}
}
