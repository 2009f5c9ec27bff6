using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dtmf
{
	/// <version>8.1.0</version>
	[Serializable]
	abstract public class RequestSendDtmf : AbstractMessageBase,
		IMessage,
		// do not remove used to ensure protocol is available
		IProtocolDescriptionSupport
	// do not remove used to ensure protocol is available
	{
		#region Public constants
		/// <summary>
		/// RequestSendDtmf name ('RequestSendDtmf').
		/// </summary>
		public const String MessageName = "RequestSendDtmf";

		/// <summary>
		/// RequestSendDtmf ID (97).
		/// </summary>
		public const int MessageId = 0x0061;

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
		/// Get or Set property for ConnID.
		/// </summary>
		abstract public ConnectionId ConnID { get; set; }

		/// <summary>
		/// Get or Set property for DtmfDigits.
		/// </summary>
		abstract public String DtmfDigits { get; set; }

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
		internal RequestSendDtmf()
		{
		}


		/// <summary>
		/// Factory method to create a new instance of <c>RequestSendDtmf</c> message.
		/// </summary>
		/// <return>The constructed message with all parameters left empty. </return>
		static public RequestSendDtmf Create()
		{
			// Returns the concrete RequestSendDtmfData subtype, because this class is abstract and
			// its constructor is internal. Every property is left unset, so the caller must fill
			// ThisDN and ConnID before sending.
			return new RequestSendDtmfData();
		}

		/// <summary>
		/// Factory method to create a new message instance and fills it with data.
		/// </summary>
		/// <param name="thisDN">ThisDN</param>
		/// <param name="connID">ConnID</param>
		/// <param name="dtmfDigits">DtmfDigits</param>
		/// <param name="reasons">Reasons</param>
		/// <param name="extensions">Extensions</param>
		/// <return>The constructed message.</return>
		static public RequestSendDtmf Create(String thisDN, ConnectionId connID, String dtmfDigits, KeyValueCollection reasons, KeyValueCollection extensions)
		{
			// Passes all five values straight to the data class in the same order, so reasons and
			// extensions may be null here, just as in the shorter overload.
			return new RequestSendDtmfData(thisDN, connID, dtmfDigits, reasons, extensions);
		}

		/// <summary>
		/// Factory method to create a new message instance and fills it with mandatory parameters.
		/// </summary>
		/// <param name="thisDN">ThisDN</param>
		/// <param name="connID">ConnID</param>
		/// <return>The constructed message.</return>
		static public RequestSendDtmf Create(String thisDN, ConnectionId connID)
		{
			// Fills only ThisDN and ConnID. DtmfDigits, Reasons and Extensions stay unset and must
			// be assigned afterwards if they are needed.
			return new RequestSendDtmfData(thisDN, connID);
		}
	
		/// <summary>
		/// Name of this message.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public String Name
		{
			// Returns the constant, not a per-instance value, so every instance reports the same
			// name whatever its contents.
			get{ return MessageName; }
		}

		/// <summary>
		/// Id of this message.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public int	Id
		{
			// Returns MessageId, which is 0x0061, or 97 in decimal. Changing the constant changes
			// the id that identifies this message type.
			get{ return MessageId; }
		}

		/// <summary>
		/// Gets message content as formatted string.
		/// </summary>
		/// <returns>The complete content of this message.</returns>
		public override String ToString()
		{
			// The parameterless form always passes hide=true and truncate=true, so default logging
			// masks sensitive values and shortens long ones.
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
			// Exposes end_point, which starts as null. Nothing in this class assigns it, so it
			// stays null unless a subclass sets it.
			get{ return end_point; }
		}

		///<summary>
		/// Retrieves the protocol description.
		///</summary>
		///<value>Protocol Description</value>
		public ProtocolDescription ProtocolDescription
		{
			// Every instance shares the single TServerProtocolFactory.protocolDescription,
			// captured when the field is initialised during construction.
			get { return protocolDescr; }
		}

		///<summary>
		/// Retrieves the protocol ID.
		///</summary>
		///<value>Protocol Id</value>
		public int ProtocolId
		{
			// protId is never assigned in this class, so this returns the int default of 0 unless
			// a subclass sets it.
			get { return protId; }
		}
		#endregion

	} // RequestSendDtmf

} // Torravan.Platform.Voice.Protocols.TServer.Requests.Dtmf
