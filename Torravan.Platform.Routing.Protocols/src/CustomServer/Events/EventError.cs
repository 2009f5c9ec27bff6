namespace Torravan.Platform.Routing.Protocols.CustomServer.Events
{
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Informs client about the error associated with the request or condition that can not be attributed to any particular request
	/// </summary>
	[System.Serializable]
	public abstract class EventError
		:
			AbstractMessageBase,
			IMessage,
			IProtocolDescriptionSupport
	{
		
		/// <summary>
		/// Fields
		/// </summary>
		public const string MessageName = "EventError";

		/// <summary>
		/// Fields
		/// </summary>
		public const int MessageId = 1;

		/// <summary>
		/// For internal purpose, endpoint added to all messages
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// For internals purpose, see in ProtocolDescription
		/// </summary>
		protected int protId;

		/// <summary>
		/// Properties
		/// </summary>
		public abstract int ReferenceId 
		{ 
			// When this is absent, the null default for int is returned instead of an exception.
			get; set; 
		}
		
		/// <summary>
		/// ClientNumber of this error event
		/// </summary>
		public abstract int ClientNumber
		{
			// When no value was stored, the null default for int is returned, so a missing value
			// and a set default look the same.
			get;
			set;
		}

		/// <summary>
		/// Indicates that an error took place
		/// </summary>
		public abstract ErrorCode ErrorCode
		{
			// When this is absent, the getter returns the NullValues default for ErrorCode.
			get;
			set;
		}

		/// <summary>
		/// Indexer
		/// </summary>
		public abstract object this[string name]
		{ 
			// Reading a field that is not yet in the dictionary can trigger a lazy parse of it.
			get; set; 
		}

		/// <summary>
		/// Function Contains.
		/// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		/// For internal purpose.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// Every instance starts with the shared description from the factory.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = CustomServerProtocolFactory.protocolDescription;

		/// <summary>
		/// The internal constructor keeps derivation inside this assembly.
		/// </summary>
		internal EventError()
		{
		}

		/// <summary>
		/// Create a new EventError instance.
		/// </summary>
		public static EventError Create()
		{
			// No fields are set, so every getter returns its null default.
			return new EventErrorData();
		}

		/// <summary>
		/// Create a new EventError instance specifying all parameters.
		/// <param name="clientNumber">ClientNumber of this error event</param>
		/// <param name="errorCode">Indicates that an error took place</param>
		/// </summary>
		public static EventError Create(int clientNumber, ErrorCode errorCode)
		{
			// This stores ClientNumber and ErrorCode. ReferenceId is left absent, so
			// RetrieveReference returns null.
			return new EventErrorData(clientNumber, errorCode);
		}

		/// <summary>
		/// The message name.
		/// </summary>
		public string Name
		{
			get { return MessageName; }
		}

		/// <summary>
		/// The message Id.
		/// </summary>
		public int Id
		{
			// This event's id is 1. Event ids are separate from the request ids shown.
			get { return MessageId; }
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			// The default text form passes true for both flags.
			return ToString(true, true);
		}

		/// <summary>
		/// Return the Endpoint that has received this message. Can return null if it's not implemented by the Platform SDK 
		/// or if the Endpoint have not been set before sending the request with the 'Send' function
		/// </summary>
		public virtual Endpoint Endpoint 
		{
			// This is null until the transport assigns the endpoint.
			get {return end_point;}
		}
		
		/// <summary>
		/// Return the instance of  ProtocolDesctiption using default custom XML definition.
		/// </summary>
		public ProtocolDescription ProtocolDescription 
		{
			get { return protocolDescr; }
		}

		/// <summary>
		/// For internal purpose.
		/// </summary>
		public int ProtocolId
		{
			// This stays 0 until SetProtocolId is called.
			get { return protId;}
		}
	}
}
