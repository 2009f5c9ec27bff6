using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	/// <summary>
	/// RequestGiveSilenceTreatment
	///  Description:					This request is a request for the T-Server or SIP Server to silence a particular DN. This is useful for eliminating unwanted noise during a conversation between an agent and a customer.
	///	
	///  Direction:						Side = T-Server or SIP Server, Prototype = outboundRqst
	///	
	///  Return:						1.  Positive Response and 2. Negative Response
	/// </summary>
	[Serializable]
	public abstract class RequestGiveSilenceTreatment : AbstractMessageBase, IMessage,
		IProtocolDescriptionSupport

	{
		
		/// <summary>
		/// RequestGiveSilenceTreatment Name
		/// </summary>
		public const string MessageName = "RequestGiveSilenceTreatment";
		
		/// <summary>
		/// RequestGiveSilenceTreatment, Id = 38
		/// </summary>
		public const int MessageId = 38;
		
		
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
		internal RequestGiveSilenceTreatment()
		{
		}
		
		/// <summary>
		/// create message for empty constructing
		/// </summary>
		public static RequestGiveSilenceTreatment Create()
		{
			// The empty factory leaves ThisDN and ConnID unset; they must be assigned before the
			// request is sent.
			return new RequestGiveSilenceTreatmentData();
		}
		
		/// <summary>
		/// create message with all parameters at ctor
		/// </summary>
		public static RequestGiveSilenceTreatment Create(string thisDN, ConnectionId connID, KeyValueCollection reasons, KeyValueCollection extensions)
		{
			// Passes the DN, connection, Reasons and Extensions straight to the data class in that
			// order.
			return new RequestGiveSilenceTreatmentData(thisDN, connID, reasons, extensions);
		}

		/// <summary>
		/// create message with all mandatory  parameters at ctor
		/// </summary>
		public static RequestGiveSilenceTreatment Create(string thisDN, ConnectionId connID)
		{
			// Only the DN and connection are required, so Reasons and Extensions stay unset until
			// assigned.
			return new RequestGiveSilenceTreatmentData(thisDN, connID);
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
			// Fixed at 38 for every instance, taken from MessageId.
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
			// Null until a subclass sets end_point to the send or receive endpoint.
			get { return end_point; }
		}

		/// <summary>
		/// the message's protocol description.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			// Every instance points at the one static description from TServerProtocolFactory.
			get { return protocolDescr; }
		}
		
		/// <summary>
		/// the message protocol Id.
		/// </summary>
		public int ProtocolId
		{
			get { return protId; }
		}
		

	}
}
