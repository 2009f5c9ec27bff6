using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Queries
{
	/// <version>8.1.0</version>
	[Serializable]
	abstract public class RequestQueryCall : AbstractMessageBase,
		IMessage,
		// do not remove used to ensure protocol is available
		IProtocolDescriptionSupport
	// do not remove used to ensure protocol is available
	{
		#region Public constants
		/// <summary>
		/// RequestQueryCall name ('RequestQueryCall').
		/// </summary>
		public const String MessageName = "RequestQueryCall";

		/// <summary>
		/// RequestQueryCall ID (108).
		/// </summary>
		public const int MessageId = 0x006c;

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
		/// Get or Set property for CallInfoType.
		/// </summary>
		abstract public CallInfoType CallInfoType { get; set; }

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
		internal RequestQueryCall()
		{
		}


		/// <summary>
		/// Factory method to create a new instance of <c>RequestQueryCall</c> message.
		/// </summary>
		/// <return>The constructed message with all parameters left empty. </return>
		static public RequestQueryCall Create()
		{
			// Returns the concrete RequestQueryCallData. ThisDN, ConnID and CallInfoType are all
			// left unset and must be assigned before use.
			return new RequestQueryCallData();
		}

		/// <summary>
		/// Factory method to create a new message instance and fills it with data.
		/// </summary>
		/// <param name="thisDN">ThisDN</param>
		/// <param name="connID">ConnID</param>
		/// <param name="callInfoType">CallInfoType</param>
		/// <param name="extensions">Extensions</param>
		/// <return>The constructed message.</return>
		static public RequestQueryCall Create(String thisDN, ConnectionId connID, CallInfoType callInfoType, KeyValueCollection extensions)
		{
			// Forwards the four values in order. There is no Reasons property on this message,
			// only Extensions, which may be null.
			return new RequestQueryCallData(thisDN, connID, callInfoType, extensions);
		}

		/// <summary>
		/// Factory method to create a new message instance and fills it with mandatory parameters.
		/// </summary>
		/// <param name="thisDN">ThisDN</param>
		/// <param name="connID">ConnID</param>
		/// <param name="callInfoType">CallInfoType</param>
		/// <return>The constructed message.</return>
		static public RequestQueryCall Create(String thisDN, ConnectionId connID, CallInfoType callInfoType)
		{
			// Fills ThisDN, ConnID and CallInfoType. Extensions stays unset.
			return new RequestQueryCallData(thisDN, connID, callInfoType);
		}
	
		/// <summary>
		/// Name of this message.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public String Name
		{
			// Returns the constant, so the name does not vary with the instance's contents.
			get{ return MessageName; }
		}

		/// <summary>
		/// Id of this message.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public int	Id
		{
			// Returns MessageId, which is 0x006c, or 108 in decimal.
			get{ return MessageId; }
		}

		/// <summary>
		/// Gets message content as formatted string.
		/// </summary>
		/// <returns>The complete content of this message.</returns>
		public override String ToString()
		{
			// Defaults to hide=true and truncate=true, so logs mask sensitive values and shorten
			// long ones.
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
			// Returns end_point, which is null at construction and is never assigned here.
			get{ return end_point; }
		}

		///<summary>
		/// Retrieves the protocol description.
		///</summary>
		///<value>Protocol Description</value>
		public ProtocolDescription ProtocolDescription
		{
			// Returns the shared TServerProtocolFactory description, the same object for all
			// instances.
			get { return protocolDescr; }
		}

		///<summary>
		/// Retrieves the protocol ID.
		///</summary>
		///<value>Protocol Id</value>
		public int ProtocolId
		{
			// protId is not assigned in this class, so this returns 0 unless a subclass sets it.
			get { return protId; }
		}
		#endregion

	} // RequestQueryCall

} // Torravan.Platform.Voice.Protocols.TServer.Requests.Queries
