using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Voicemail
{
	/// <summary>
	/// RequestCollectDigits
	///  Description:					Used to collect digits from a customer or agent over the phone via DTMF Relay or RTP RFC 2833.
	///	
	///  Direction:						Side = MediaServer, Prototype = outboundRqst
	///	
	///  Return:						1.  Positive Response and 2. Negative Response
	/// </summary>
	[Serializable]
	public abstract class RequestCollectDigits : AbstractMessageBase, IMessage,
		IProtocolDescriptionSupport

	{
		
		/// <summary>
		/// RequestCollectDigits Name
		/// </summary>
		public const string MessageName = "RequestCollectDigits";
		
		/// <summary>
		/// RequestCollectDigits, Id = 45
		/// </summary>
		public const int MessageId = 45;
		
		
		/// <summary>
		/// endpoint of the message
		/// </summary>
		protected Endpoint end_point;

		/// <summary>
		/// the message's Protocol Id
		/// </summary>
		protected int protId;

		/// <summary>
		/// property ConnID
		/// </summary>
		public abstract ConnectionId ConnID
		{
			// Declared before ThisDN here, and both factories take connID first, unlike the other
			// requests in this set which take thisDN first.
			get; set;
		}
		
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
		/// property NumberOfDigits
		/// </summary>
		public abstract int NumberOfDigits
		{
			get; set;
		}
		
		/// <summary>
		/// property VoiceCFlag
		/// </summary>
		public abstract int VoiceCFlag
		{
			get; set;
		}
		
		/// <summary>
		/// property Timeout
		/// </summary>
		public abstract int Timeout
		{
			get; set;
		}
		
		/// <summary>
		/// property TerminateDigits
		/// </summary>
		public abstract string TerminateDigits
		{
			// Optional: the five-argument overload leaves it unset along with Reasons and
			// Extensions.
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
		internal RequestCollectDigits()
		{
		}
		
		/// <summary>
		/// create message for empty constructing
		/// </summary>
		public static RequestCollectDigits Create()
		{
			// The empty factory leaves every field unset, and NumberOfDigits, VoiceCFlag and
			// Timeout then hold zero.
			return new RequestCollectDigitsData();
		}
		
		/// <summary>
		/// create message with all parameters at ctor
		/// </summary>
		public static RequestCollectDigits Create(ConnectionId connID, string thisDN, int numberOfDigits, int voiceCFlag, int timeout, string terminateDigits, KeyValueCollection reasons, KeyValueCollection extensions)
		{
			// Argument order is connection first, then DN, count, flag, timeout, terminating
			// digits, Reasons, Extensions; swapping connID and thisDN will not compile since their
			// types differ.
			return new RequestCollectDigitsData(connID, thisDN, numberOfDigits, voiceCFlag, timeout, terminateDigits, reasons, extensions);
		}

		/// <summary>
		/// create message with all mandatory  parameters at ctor
		/// </summary>
		public static RequestCollectDigits Create(ConnectionId connID, string thisDN, int numberOfDigits, int voiceCFlag, int timeout)
		{
			// The count, flag and timeout are mandatory ints; the three trailing ints share one
			// type, so swapping them compiles and goes unnoticed.
			return new RequestCollectDigitsData(connID, thisDN, numberOfDigits, voiceCFlag, timeout);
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
			// Fixed at 45 for every instance, taken from MessageId.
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
