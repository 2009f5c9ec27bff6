namespace Torravan.Platform.Routing.Protocols.CustomServer.Requests
{
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Request to generate custom event to every client. Custom event CB_CustomMessage is defined in Common.xml as:
	///     Name="CB_CustomMessage" Hexcode="0x1C" Segmentation="Event"        Server="True" Stat="True" Agent="False" Screenrecording="False" Screencapture="False" QM="False" DET="False">
	///            <Category Name="Voice" />
	///            <String  TObject="CallId"       Name="CallUUID"   Length="32" Type="UUID"   Nullable="True" Description="Call UUID: stores a null-terminated string with maximum 32-bytes length" />
	///            <Byte    TObject="NumberOfLegs" Name="LegsCount"  Nullable="True" Description="Number of the rows in TallyLeg table" />
	///            <String  TObject="Other"        Name="Message"    Length="256"  Nullable="True" Description="Custom message to be sent to the client. Content of the message is application specific" />
	///            <Int32   TObject="Other"        Name="ErrorCode"  Nullable="True" Description="Custom Error code is application specific" />
	///         </Define>
	///         CB_CustomMessage event is not send to the client, registered for it in ClientMetadata ORS command line.
	/// </summary>
	[System.Serializable]
	public abstract class RequestExecuteProcedure
		:
			AbstractMessageBase,
			IMessage,
			IProtocolDescriptionSupport
	{
		
		/// <summary>
		/// Fields
		/// </summary>
		public const string MessageName = "RequestExecuteProcedure";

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
			// This is held in the property dictionary. When it is absent, the null default for int
			// is returned.
			get; set; 
		}
		
		/// <summary>
		/// Message content
		/// </summary>
		public abstract string Message
		{
			// When no message was given, the getter returns the null default for string.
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
		/// Every instance starts with the factory's shared description until SetProtocolDescription
		/// replaces it.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = CustomServerProtocolFactory.protocolDescription;

		/// <summary>
		/// The internal constructor means only this assembly can derive from the type. Public code
		/// uses Create.
		/// </summary>
		internal RequestExecuteProcedure()
		{
		}

		/// <summary>
		/// Create a new RequestExecuteProcedure instance.
		/// </summary>
		public static RequestExecuteProcedure Create()
		{
			// This instance has no fields set. Message and ReferenceId read back as their null
			// defaults until they are assigned.
			return new RequestExecuteProcedureData();
		}

		/// <summary>
		/// Create a new RequestExecuteProcedure instance specifying all parameters.
		/// <param name="message">Message content</param>
		/// </summary>
		public static RequestExecuteProcedure Create(string message)
		{
			// Only Message is stored here. ReferenceId stays absent until it is set or updated
			// through IReferenceable.
			return new RequestExecuteProcedureData(message);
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
			// The value 3 is also used by EventDeleted, so the message kind has to be told apart
			// by Name.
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
			// This is null until the transport sets the endpoint.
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
