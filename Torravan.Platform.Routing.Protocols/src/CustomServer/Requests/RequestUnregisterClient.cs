namespace Torravan.Platform.Routing.Protocols.CustomServer.Requests
{
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Request for unregistering existing server client
	/// </summary>
	[System.Serializable]
	public abstract class RequestUnregisterClient
		:
			AbstractMessageBase,
			IMessage,
			IProtocolDescriptionSupport
	{
		
		/// <summary>
		/// Fields
		/// </summary>
		public const string MessageName = "RequestUnregisterClient";

		/// <summary>
		/// Fields
		/// </summary>
		public const int MessageId = 2;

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
			// The ReferenceId value is kept in the same property dictionary as the other fields.
			// Reading it when it was never set gives the null default for int rather than
			// throwing.
			get; set; 
		}
		
		/// <summary>
		/// Indexer
		/// </summary>
		public abstract object this[string name]
		{ 
			// Reading a field that is not yet in the dictionary can trigger the lazy parse of that
			// field from the received data. Writes accept only the names the concrete class knows.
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
		/// Every instance starts with the factory's shared description. The data class can replace
		/// it per instance through SetProtocolDescription.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = CustomServerProtocolFactory.protocolDescription;

		/// <summary>
		/// The internal constructor keeps subclasses inside this assembly, so Create is the only
		/// public way to get an instance.
		/// </summary>
		internal RequestUnregisterClient()
		{
		}

		/// <summary>
		/// Create a new RequestUnregisterClient instance.
		/// </summary>
		public static RequestUnregisterClient Create()
		{
			// The concrete type is hidden behind the abstract one. Callers never see the data
			// class.
			return new RequestUnregisterClientData();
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
			// The value 2 is also used by EventInfo, so Id alone does not tell a request from an
			// event. Name does.
			get { return MessageId; }
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			// The default text form passes true for both flags. Call the two-argument overload
			// directly to get other output.
			return ToString(true, true);
		}

		/// <summary>
		/// Return the Endpoint that has received this message. Can return null if it's not implemented by the Platform SDK 
		/// or if the Endpoint have not been set before sending the request with the 'Send' function
		/// </summary>
		public virtual Endpoint Endpoint 
		{
			// This is null until the transport assigns the endpoint through IEndpointSupport.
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
			// This stays 0 until SetProtocolId is called on the data class.
			get { return protId;}
		}
	}
}
