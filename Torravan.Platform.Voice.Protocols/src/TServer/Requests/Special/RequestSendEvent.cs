using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Special
{
	/// <summary>
	/// RequestSendEvent
	///  Description:					This is a request to the HA Proxy component to distribute a User Event to all subscription clients.
	///	
	///  Direction:						Side = TServer, SIPServer, Prototype = outboundRqst
	///	
	///  Return:						1.  Positive Response and 2. Negative Response
	/// </summary>
	[Serializable]
	public abstract class RequestSendEvent : AbstractMessageBase, IMessage,
		IProtocolDescriptionSupport

	{
		
		/// <summary>
		/// RequestSendEvent Name
		/// </summary>
		public const string MessageName = "RequestSendEvent";
		
		/// <summary>
		/// RequestSendEvent, Id = 49
		/// </summary>
		public const int MessageId = 49;
		
		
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
		/// property ClientID
		/// </summary>
		public abstract int ClientID
		{
			// An int client id instead of a DN; like the distribute request, this message has no
			// Reasons or Extensions.
			get; set;
		}
		
		/// <summary>
		/// property UserEvent
		/// </summary>
		public abstract CommonProperties UserEvent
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
		internal RequestSendEvent()
		{
		}
		
		/// <summary>
		/// create message for empty constructing
		/// </summary>
		public static RequestSendEvent Create()
		{
			// The empty factory leaves UserEvent unset and ClientID at zero.
			return new RequestSendEventData();
		}
		
		/// <summary>
		/// create message with all parameters at ctor
		/// </summary>
		public static RequestSendEvent Create(int clientID, CommonProperties userEvent)
		{
			// Passes the client id and event to the data class in that order.
			return new RequestSendEventData(clientID, userEvent);
		}

		/// <summary>
		/// create message with all mandatory  parameters at ctor
		/// </summary>
		public static RequestSendEvent Create(int clientID)
		{
			// Only the client id is required, so UserEvent stays unset until assigned.
			return new RequestSendEventData(clientID);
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
			// Fixed at 49 for every instance, taken from MessageId.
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
			get { return protId; }
		}
		

	}
}
