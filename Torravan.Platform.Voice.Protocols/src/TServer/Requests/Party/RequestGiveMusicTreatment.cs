using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	/// <summary>
	/// RequestGiveMusicTreatment
	///  Description:					This request is a request for the T-Server or SIP Server to play music to a particular DN.
	///	
	///  Direction:						Side = T-Server or SIP Server, Prototype = outboundRqst
	///	
	///  Return:						1.  Positive Response and 2. Negative Response
	/// </summary>
	[Serializable]
	public abstract class RequestGiveMusicTreatment : AbstractMessageBase, IMessage,
		IProtocolDescriptionSupport

	{
		
		/// <summary>
		/// RequestGiveMusicTreatment Name
		/// </summary>
		public const string MessageName = "RequestGiveMusicTreatment";
		
		/// <summary>
		/// RequestGiveMusicTreatment, Id = 37
		/// </summary>
		public const int MessageId = 37;
		
		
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
		/// property MusicPath
		/// </summary>
		public abstract string MusicPath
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
		internal RequestGiveMusicTreatment()
		{
		}
		
		/// <summary>
		/// create message for empty constructing
		/// </summary>
		public static RequestGiveMusicTreatment Create()
		{
			// The empty factory leaves every field unset, so the caller must fill ThisDN and
			// ConnID through the properties before the request is sent.
			return new RequestGiveMusicTreatmentData();
		}
		
		/// <summary>
		/// create message with all parameters at ctor
		/// </summary>
		public static RequestGiveMusicTreatment Create(string thisDN, ConnectionId connID, string musicPath, KeyValueCollection reasons, KeyValueCollection extensions)
		{
			// All five values are handed to the concrete data class in this order; MusicPath,
			// Reasons and Extensions may be left out by using the two-argument overload instead.
			return new RequestGiveMusicTreatmentData(thisDN, connID, musicPath, reasons, extensions);
		}

		/// <summary>
		/// create message with all mandatory  parameters at ctor
		/// </summary>
		public static RequestGiveMusicTreatment Create(string thisDN, ConnectionId connID)
		{
			// Only the DN and connection are required here, so MusicPath, Reasons and Extensions
			// stay unset until assigned.
			return new RequestGiveMusicTreatmentData(thisDN, connID);
		}

		/// <summary>
		/// Message name.
		/// </summary>
		/// <returns>Message name</returns>
		public string Name
		{
			// Name and Id come from the constants above, so every instance reports the same name
			// and id 37 whatever its concrete type.
			get { return MessageName; }
		}

		/// <summary>
		/// Message id.
		/// </summary>
		/// <returns>Message id.</returns>
		public int Id
		{
			get { return MessageId; }
		}

		/// <summary>
		/// Message string presenter.
		/// </summary>
		/// <returns>string representation for the message</returns>
		public override string ToString()
		{
			// The parameterless form always asks for hidden and truncated output, so logging a
			// message through ToString never shows the full attribute values.
			return ToString(true, true);
		}
		/// <summary>
		/// endpoint issuing the message (send, received)
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// Stays null until a subclass assigns end_point, which holds the endpoint the message
			// was sent to or received from.
			get { return end_point; }
		}

		/// <summary>
		/// the message's protocol description.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			// Every instance shares the single static description held by TServerProtocolFactory,
			// since the field initializer reads it once per construction.
			get { return protocolDescr; }
		}
		
		/// <summary>
		/// the message protocol Id.
		/// </summary>
		public int ProtocolId
		{
			// Reports whatever a subclass stored in protId; it is zero until one does.
			get { return protId; }
		}
		

	}
}
