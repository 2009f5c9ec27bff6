using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Iscc
{
	/// <version>8.1.0</version>
	[Serializable]
	abstract public class RequestCancelReqGetAccessNumber : AbstractMessageBase,
		IMessage,
		// do not remove used to ensure protocol is available
		IProtocolDescriptionSupport
	// do not remove used to ensure protocol is available
	{
		#region Public constants
		/// <summary>
		/// RequestCancelReqGetAccessNumber name ('RequestCancelReqGetAccessNumber').
		/// </summary>
		public const String MessageName = "RequestCancelReqGetAccessNumber";

		/// <summary>
		/// RequestCancelReqGetAccessNumber ID (124).
		/// </summary>
		public const int MessageId = 0x007c;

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
		/// Get or Set property for XReferenceID.
		/// </summary>
		abstract public int XReferenceID { get; set; }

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
		internal RequestCancelReqGetAccessNumber()
		{
		}


		/// <summary>
		/// Factory method to create a new instance of <c>RequestCancelReqGetAccessNumber</c> message.
		/// </summary>
		/// <return>The constructed message with all parameters left empty. </return>
		static public RequestCancelReqGetAccessNumber Create()
		{
			// Returns the concrete RequestCancelReqGetAccessNumberData with XReferenceID unset,
			// and an unset int reads as 0.
			return new RequestCancelReqGetAccessNumberData();
		}

	
		/// <summary>
		/// Factory method to create a new message instance and fills it with mandatory parameters.
		/// </summary>
		/// <param name="xReferenceID">XReferenceID</param>
		/// <return>The constructed message.</return>
		static public RequestCancelReqGetAccessNumber Create(int xReferenceID)
		{
			// The only value this message carries besides ReferenceID is XReferenceID, so this is
			// the sole data overload. ReferenceID is not set by it.
			return new RequestCancelReqGetAccessNumberData(xReferenceID);
		}
	
		/// <summary>
		/// Name of this message.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public String Name
		{
			// Returns the constant name, which is independent of the instance.
			get{ return MessageName; }
		}

		/// <summary>
		/// Id of this message.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public int	Id
		{
			// Returns MessageId, which is 0x007c, or 124 in decimal.
			get{ return MessageId; }
		}

		/// <summary>
		/// Gets message content as formatted string.
		/// </summary>
		/// <returns>The complete content of this message.</returns>
		public override String ToString()
		{
			// Uses hide=true and truncate=true by default, so output masks sensitive values and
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
			// Returns end_point, which is null from construction and is not assigned in this
			// class.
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
			// protId stays 0 unless a subclass assigns it.
			get { return protId; }
		}
		#endregion

	} // RequestCancelReqGetAccessNumber

} // Torravan.Platform.Voice.Protocols.TServer.Requests.Iscc
