using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Special
{
	/// <version>8.1.0</version>
	[Serializable]
	abstract public class RequestReserveAgent : AbstractMessageBase,
		IMessage,
		// do not remove used to ensure protocol is available
		IProtocolDescriptionSupport
	// do not remove used to ensure protocol is available
	{
		#region Public constants
		/// <summary>
		/// RequestReserveAgent name ('RequestReserveAgent').
		/// </summary>
		public const String MessageName = "RequestReserveAgent";

		/// <summary>
		/// RequestReserveAgent ID (127).
		/// </summary>
		public const int MessageId = 0x007f;

		#endregion

		#region Protected data
		/// <summary>
		/// Endpoint
		/// </summary>
		protected Endpoint end_point = null;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int protId;

		#endregion

		#region Public properties

		/// <summary>
		/// Get or Set property for ReferenceID.
		/// </summary>
		abstract public int ReferenceID { get; set; }

		/// <summary>
		/// Get or Set property for ThisDN.
		/// </summary>
		abstract public String ThisDN { get; set; }

		/// <summary>
		/// Get or Set property for Priority.
		/// </summary>
		abstract public int Priority { get; set; }

		/// <summary>
		/// Get or Set property for AgentID.
		/// </summary>
		abstract public String AgentID { get; set; }

		/// <summary>
		/// Get or Set property for Place.
		/// </summary>
		abstract public String Place { get; set; }

		/// <summary>
		/// Get or Set property for Timeout.
		/// </summary>
		abstract public int Timeout { get; set; }

		/// <summary>
		/// Get or Set property for Reasons.
		/// </summary>
		abstract public KeyValueCollection Reasons { get; set; }

		/// <summary>
		/// Get or Set property for Extensions.
		/// </summary>
		abstract public KeyValueCollection Extensions { get; set; }

		/// <summary>
		/// Indexed accessor access to all message properties.
		/// </summary>
		abstract public object this[string name] { get; set; }

		#endregion
		
		#region Public methods

		/// <summary>
		/// Determine if a message property is present in this message.
		/// </summary>
		/// <param name="name">Name of the message property.</param>
		/// <returns>true if found, false otherwise.</returns>
		abstract public bool Contains(string name);

		/// <summary>
		/// Gets message content as formatted string.
		/// </summary>
		/// <param name="hide">Hide sensitive values.</param>
		/// <param name="truncate">Truncate long values.</param>
		/// <returns>The content of this message.</returns>
		abstract public String ToString(bool hide, bool truncate);

		#endregion
		
		#region Public methodsToString methodsCreate methods

		///<summary>
		/// Protocol Description
		///</summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		///<summary>
		/// Constructor 
		///</summary>
		internal RequestReserveAgent()
		{
		}


		/// <summary>
		/// Factory method to create a new instance of <c>RequestReserveAgent</c> message.
		/// </summary>
		/// <return>The constructed message with all parameters left empty. </return>
		static public RequestReserveAgent Create()
		{
			// Returns the concrete RequestReserveAgentData. ThisDN and Priority are unset, and
			// unset ints read as 0.
			return new RequestReserveAgentData();
		}

		/// <summary>
		/// Factory method to create a new message instance and fills it with data.
		/// </summary>
		/// <param name="thisDN">ThisDN</param>
		/// <param name="priority">Priority</param>
		/// <param name="agentID">AgentID</param>
		/// <param name="place">Place</param>
		/// <param name="timeout">Timeout</param>
		/// <param name="reasons">Reasons</param>
		/// <param name="extensions">Extensions</param>
		/// <return>The constructed message.</return>
		static public RequestReserveAgent Create(String thisDN, int priority, String agentID, String place, int timeout, KeyValueCollection reasons, KeyValueCollection extensions)
		{
			// Forwards all values in order. Priority and timeout are both ints, and agentID and
			// place are both strings, so swapping either pair compiles without error.
			return new RequestReserveAgentData(thisDN, priority, agentID, place, timeout, reasons, extensions);
		}

		/// <summary>
		/// Factory method to create a new message instance and fills it with mandatory parameters.
		/// </summary>
		/// <param name="thisDN">ThisDN</param>
		/// <param name="priority">Priority</param>
		/// <return>The constructed message.</return>
		static public RequestReserveAgent Create(String thisDN, int priority)
		{
			// Fills ThisDN and Priority only. AgentID, Place, Timeout, Reasons and Extensions stay
			// unset, and Timeout reads as 0.
			return new RequestReserveAgentData(thisDN, priority);
		}
	
		/// <summary>
		/// Name of this message.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public String Name
		{
			// Returns the constant, so the name is the same for every instance.
			get{ return MessageName; }
		}

		/// <summary>
		/// Id of this message.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public int	Id
		{
			// Returns MessageId, which is 0x007f, or 127 in decimal.
			get{ return MessageId; }
		}

		/// <summary>
		/// Gets message content as formatted string.
		/// </summary>
		/// <returns>The complete content of this message.</returns>
		public override String ToString()
		{
			// Defaults to hide=true and truncate=true, so logged output masks sensitive values and
			// shortens long ones.
			return ToString(true, true);
		}

		#endregion

		#region Public methods to implement interface IMessage

		/// <summary>
		/// Endpoint is a custom notion that helps to identify where do they come from and where they go.<br/>
		/// Upon receipt of any message, this field should be populated with the endpoint that identifies the source.<br/>
		/// Before sending any event, this field should be populated with the endpoint(s) that represent the destinations.
		/// If the destination is not assigned, the message is an <c>event</c>.
		/// If the destination is assigned, the message is a <c>request</c>.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public virtual Endpoint Endpoint
		{
			// Returns end_point, which is null at construction and never assigned here.
			get{ return end_point; }
		}

		///<summary>
		/// Retrieves the protocol description.
		///</summary>
		///<value>Protocol Description</value>
		public ProtocolDescription ProtocolDescription
		{
			// Returns the protocol description shared from TServerProtocolFactory.
			get { return protocolDescr; }
		}

		///<summary>
		/// Retrieves the protocol ID.
		///</summary>
		///<value>Protocol Id</value>
		public int ProtocolId
		{
			// Returns protId, which defaults to 0 because this class never sets it.
			get { return protId; }
		}
		#endregion

	} // RequestReserveAgent

} // Torravan.Platform.Voice.Protocols.TServer.Requests.Special
