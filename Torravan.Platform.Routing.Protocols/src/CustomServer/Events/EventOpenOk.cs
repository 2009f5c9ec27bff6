namespace Torravan.Platform.Routing.Protocols.CustomServer.Events
{
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Confirmation of the client registering
	/// </summary>
	[System.Serializable]
	public abstract class EventOpenOk
		:
			AbstractMessageBase,
			IMessage,
			IProtocolDescriptionSupport
	{
		
		/// <summary>
		/// Fields
		/// </summary>
		public const string MessageName = "EventOpenOk";

		/// <summary>
		/// Fields
		/// </summary>
		public const int MessageId = 5;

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
			// When this is absent, the null default for int is returned.
			get; set; 
		}
		
		/// <summary>
		/// Assigned client number, will be used in all subsequent communication with this client
		/// </summary>
		public abstract int ClientNumber
		{
			// When this is absent, the null default for int is returned, so a missing number
			// cannot be told from one set to that default.
			get;
			set;
		}

		/// <summary>
		/// Indicates that an error took place
		/// </summary>
		public abstract ErrorCode ErrorCode
		{
			// When this is absent, the NullValues default for ErrorCode is returned.
			get;
			set;
		}

		/// <summary>
		/// Indexer
		/// </summary>
		public abstract object this[string name]
		{ 
			// Reading a missing field can run the lazy parser for that field.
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
		/// Every instance starts with the shared factory description.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = CustomServerProtocolFactory.protocolDescription;

		/// <summary>
		/// The internal constructor keeps derivation inside this assembly.
		/// </summary>
		internal EventOpenOk()
		{
		}

		/// <summary>
		/// Create a new EventOpenOk instance.
		/// </summary>
		public static EventOpenOk Create()
		{
			// No fields are set, so every getter returns its null default.
			return new EventOpenOkData();
		}

		/// <summary>
		/// Create a new EventOpenOk instance specifying all parameters.
		/// <param name="clientNumber">Assigned client number, will be used in all subsequent communication with this client</param>
		/// <param name="errorCode">Indicates that an error took place</param>
		/// </summary>
		public static EventOpenOk Create(int clientNumber, ErrorCode errorCode)
		{
			// ClientNumber and ErrorCode are stored directly. ReferenceId stays absent.
			return new EventOpenOkData(clientNumber, errorCode);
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
			// This event's id is 5.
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
			// This stays 0 until SetProtocolId runs.
			get { return protId;}
		}
	}
}
