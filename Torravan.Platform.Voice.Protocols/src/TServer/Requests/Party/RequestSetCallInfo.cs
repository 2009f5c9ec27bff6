using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	/// <version>8.1.0</version>
	[Serializable]
	abstract public class RequestSetCallInfo : AbstractMessageBase,
		IMessage,
		// do not remove used to ensure protocol is available
		IProtocolDescriptionSupport
	// do not remove used to ensure protocol is available
	{
		#region Public constants
		/// <summary>
		/// RequestSetCallInfo name ('RequestSetCallInfo').
		/// </summary>
		public const String MessageName = "RequestSetCallInfo";

		/// <summary>
		/// RequestSetCallInfo ID (111).
		/// </summary>
		public const int MessageId = 0x006f;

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
		/// Get or Set property for ConnID.
		/// </summary>
		abstract public ConnectionId ConnID { get; set; }

		/// <summary>
		/// Get or Set property for NewConnID.
		/// </summary>
		abstract public ConnectionId NewConnID { get; set; }
	

		/// <summary>
		/// Get or Set property for SetOperation.
		/// </summary>
		abstract public SetOpType SetOperation { get; set; }

		/// <summary>
		/// Get or Set property for ReferenceID.
		/// </summary>
		abstract public int ReferenceID { get; set; }

		/// <summary>
		/// Get or Set property for ThisDN.
		/// </summary>
		abstract public String ThisDN { get; set; }

		/// <summary>
		/// Get or Set property for OtherDN.
		/// </summary>
		abstract public String OtherDN { get; set; }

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
		internal RequestSetCallInfo()
		{
		}


		/// <summary>
		/// Factory method to create a new instance of <c>RequestSetCallInfo</c> message.
		/// </summary>
		/// <return>The constructed message with all parameters left empty. </return>
		static public RequestSetCallInfo Create()
		{
			// Returns the concrete RequestSetCallInfoData with every field unset, including
			// ConnID, NewConnID and SetOperation.
			return new RequestSetCallInfoData();
		}

	
		/// <summary>
		/// Factory method to create a new message instance and fills it with mandatory parameters.
		/// </summary>
		/// <param name="connID">ConnID</param>
		/// <param name="newConnID">NewConnID</param>
		/// <param name="setOperation">SetOperation</param>
		/// <param name="thisDN">ThisDN</param>
		/// <param name="otherDN">OtherDN</param>
		/// <return>The constructed message.</return>
		static public RequestSetCallInfo Create(ConnectionId connID, ConnectionId newConnID, SetOpType setOperation, String thisDN, String otherDN)
		{
			// This overload has no Reasons or Extensions parameters, because the message declares
			// neither. It fills both connection ids, the operation, ThisDN and OtherDN.
			return new RequestSetCallInfoData(connID, newConnID, setOperation, thisDN, otherDN);
		}

		/// <summary>
		/// Factory method to create a new message instance and fills it with mandatory parameters.
		/// </summary>
		/// <param name="connID">ConnID</param>
		/// <param name="newConnID">NewConnID</param>
		/// <param name="setOperation">SetOperation</param>
		/// <param name="thisDN">ThisDN</param>
		/// <return>The constructed message.</return>
		static public RequestSetCallInfo Create(ConnectionId connID, ConnectionId newConnID, SetOpType setOperation, String thisDN)
		{
			// Same as the five-argument overload but without otherDN, so OtherDN is left unset.
			return new RequestSetCallInfoData(connID, newConnID, setOperation, thisDN);
		}
	
		/// <summary>
		/// Name of this message.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public String Name
		{
			// Returns the constant, so every instance reports the same name.
			get{ return MessageName; }
		}

		/// <summary>
		/// Id of this message.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public int	Id
		{
			// Returns MessageId, which is 0x006f, or 111 in decimal.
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
			// Returns end_point, which is null from construction and never assigned here.
			get{ return end_point; }
		}

		///<summary>
		/// Retrieves the protocol description.
		///</summary>
		///<value>Protocol Description</value>
		public ProtocolDescription ProtocolDescription
		{
			// Returns the protocol description shared from TServerProtocolFactory for all
			// instances.
			get { return protocolDescr; }
		}

		///<summary>
		/// Retrieves the protocol ID.
		///</summary>
		///<value>Protocol Id</value>
		public int ProtocolId
		{
			// protId defaults to 0 because nothing in this class assigns it.
			get { return protId; }
		}
		#endregion

	} // RequestSetCallInfo

} // Torravan.Platform.Voice.Protocols.TServer.Requests.Party
