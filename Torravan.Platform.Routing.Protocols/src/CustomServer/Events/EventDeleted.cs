namespace Torravan.Platform.Routing.Protocols.CustomServer.Events
{
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// This event indicates that ORS has to remove this client from working list
	/// </summary>
	[System.Serializable]
	public abstract class EventDeleted
		:
			AbstractMessageBase,
			IMessage,
			IProtocolDescriptionSupport
	{
		
		/// <summary>
		/// Fields
		/// </summary>
		public const string MessageName = "EventDeleted";

		/// <summary>
		/// Fields
		/// </summary>
		public const int MessageId = 3;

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
		/// Indicates that this client will not receive any more events.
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
		internal EventDeleted()
		{
		}

		/// <summary>
		/// Create a new EventDeleted instance.
		/// </summary>
		public static EventDeleted Create()
		{
			// No fields are set, so ErrorCode reads back as its null default.
			return new EventDeletedData();
		}

		/// <summary>
		/// Create a new EventDeleted instance specifying all parameters.
		/// <param name="errorCode">Indicates that this client will not receive any more events.</param>
		/// </summary>
		public static EventDeleted Create(ErrorCode errorCode)
		{
			// Only ErrorCode is stored. ReferenceId stays absent until it is updated.
			return new EventDeletedData(errorCode);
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
			// The value 3 is also used by RequestExecuteProcedure, so Name is needed to tell the
			// two apart.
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
			// This stays 0 until SetProtocolId runs.
			get { return protId;}
		}
	}
}
