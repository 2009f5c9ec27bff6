using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dn
{
	/// <summary>
	/// RequestSetMessageWaitingOn
	///  Description:					Request the equipment to turn the MWI light on for a particular DN.
	///	
	///  Direction:						Side = Media Server, Prototype = outboundRqst
	///	
	///  Return:						1.  Positive Response
	/// </summary>
	[Serializable]
	public abstract class RequestSetMessageWaitingOn : AbstractMessageBase, IMessage,
		IProtocolDescriptionSupport

	{
		
		/// <summary>
		/// RequestSetMessageWaitingOn Name
		/// </summary>
		public const string MessageName = "RequestSetMessageWaitingOn";
		
		/// <summary>
		/// RequestSetMessageWaitingOn, Id = 46
		/// </summary>
		public const int MessageId = 46;
		
		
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
		internal RequestSetMessageWaitingOn()
		{
		}
		
		/// <summary>
		/// create message for empty constructing
		/// </summary>
		public static RequestSetMessageWaitingOn Create()
		{
			// The empty factory leaves ThisDN unset; it is the only required field.
			return new RequestSetMessageWaitingOnData();
		}
		
		/// <summary>
		/// create message with all parameters at ctor
		/// </summary>
		public static RequestSetMessageWaitingOn Create(string thisDN, KeyValueCollection reasons, KeyValueCollection extensions)
		{
			// Passes the DN, Reasons and Extensions to the data class in that order.
			return new RequestSetMessageWaitingOnData(thisDN, reasons, extensions);
		}

		/// <summary>
		/// create message with all mandatory  parameters at ctor
		/// </summary>
		public static RequestSetMessageWaitingOn Create(string thisDN)
		{
			// Only the DN is required; Reasons and Extensions stay unset.
			return new RequestSetMessageWaitingOnData(thisDN);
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
			// Fixed at 46 for every instance, the id just below the matching off request.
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
