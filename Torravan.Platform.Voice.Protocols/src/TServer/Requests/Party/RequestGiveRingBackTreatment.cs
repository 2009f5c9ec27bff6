using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	/// <summary>
	/// RequestGiveRingBackTreatment
	///  Description:					This request is a request for the T-Server or SIP Server to ring back a particular DN. This is useful for mimicking the traditional ringback that is heard when dialing to a party on an analog telephone line.
	///	
	///  Direction:						Side = T-Server or SIP Server, Prototype = outboundRqst
	///	
	///  Return:						1.  Positive Response and 2. Negative Response
	/// </summary>
	[Serializable]
	public abstract class RequestGiveRingBackTreatment : AbstractMessageBase, IMessage,
		IProtocolDescriptionSupport

	{
		
		/// <summary>
		/// RequestGiveRingBackTreatment Name
		/// </summary>
		public const string MessageName = "RequestGiveRingBackTreatment";
		
		/// <summary>
		/// RequestGiveRingBackTreatment, Id = 39
		/// </summary>
		public const int MessageId = 39;
		
		
		/// <summary>
		/// endpoint of the message
		/// </summary>
		protected Endpoint end_point;

		/// <summary>
		/// the message's Protocol Id
		/// </summary>
		protected int protId;

		/// <summary>
		/// property ReferenceID
		/// </summary>
		public abstract int ReferenceID
		{
			get; set;
		}
		
		/// <summary>
		/// property ThisDN
		/// </summary>
		public abstract string ThisDN
		{
			get; set;
		}
		
		/// <summary>
		/// property ConnID
		/// </summary>
		public abstract ConnectionId ConnID
		{
			get; set;
		}
		
		/// <summary>
		/// property Reasons
		/// </summary>
		public abstract KeyValueCollection Reasons
		{
			get; set;
		}
		
		/// <summary>
		/// property Extensions
		/// </summary>
		public abstract KeyValueCollection Extensions
		{
			get; set;
		}

	    /// <summary>
	    ///  Indexer is used to access Message's attributes.
	    /// </summary>
	    public abstract object this[string name]
	    {
	        get;
	        set;
	    }

	    /// <summary>
	    /// Contains checks if field exists.
	    /// </summary>
	    /// <param name="name">The attribute name.</param>
	    /// <returns>
	    /// true if it exists.
	    /// </returns>
	    public abstract bool Contains(string name);

	    /// <summary>
	    /// Message string presenter with options.
	    /// </summary>
	    /// <param name="hide">hide flag</param>
	    /// <param name="truncate">truncate flag</param>
	    /// <returns>string representation for the message</returns>
	    public abstract string ToString(bool hide, bool truncate);


		/// <summary>
		/// Message protocol descriptor.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Ctor
		/// </summary>
		internal RequestGiveRingBackTreatment()
		{
		}
		
		/// <summary>
		/// create message for empty constructing
		/// </summary>
		public static RequestGiveRingBackTreatment Create()
		{
			// The empty factory leaves ThisDN and ConnID unset; assign them before sending.
			return new RequestGiveRingBackTreatmentData();
		}
		
		/// <summary>
		/// create message with all parameters at ctor
		/// </summary>
		public static RequestGiveRingBackTreatment Create(string thisDN, ConnectionId connID, KeyValueCollection reasons, KeyValueCollection extensions)
		{
			// Passes the DN, connection, Reasons and Extensions straight to the data class in that
			// order.
			return new RequestGiveRingBackTreatmentData(thisDN, connID, reasons, extensions);
		}

		/// <summary>
		/// create message with all mandatory  parameters at ctor
		/// </summary>
		public static RequestGiveRingBackTreatment Create(string thisDN, ConnectionId connID)
		{
			// Only the DN and connection are required; Reasons and Extensions stay unset.
			return new RequestGiveRingBackTreatmentData(thisDN, connID);
		}

		/// <summary>
		/// Message name.
		/// </summary>
		/// <returns>Message name</returns>
		public string Name
		{
			get { return MessageName; }
		}

		/// <summary>
		/// Message id.
		/// </summary>
		/// <returns>Message id.</returns>
		public int Id
		{
			// Fixed at 39 for every instance, taken from MessageId.
			get { return MessageId; }
		}

		/// <summary>
		/// Message string presenter.
		/// </summary>
		/// <returns>string representation for the message</returns>
		public override string ToString()
		{
			// Always hides and truncates, so plain logging never prints full attribute values.
			return ToString(true, true);
		}
		/// <summary>
		/// endpoint issuing the message (send, received)
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// Null until a subclass sets end_point.
			get { return end_point; }
		}

		/// <summary>
		/// the message's protocol description.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		}
		
		/// <summary>
		/// the message protocol Id.
		/// </summary>
		public int ProtocolId
		{
			// Zero until a subclass stores a protocol id in protId.
			get { return protId; }
		}
		

	}
}
