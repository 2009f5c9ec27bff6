using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Voicemail
{
	/// <summary>
	/// RequestPlayVoiceFile
	///  Description:					Play a voice file. The media server's response with the RequestOpenVoiceFile. Requests are required for both inbound and outbound calls.
	///	
	///  Direction:						Side = Media Server, Prototype = outboundRqst
	///	
	///  Return:						1.  Positive Response and 2. Negative Response
	/// </summary>
	[Serializable]
	public abstract class RequestPlayVoiceFile : AbstractMessageBase, IMessage,
		IProtocolDescriptionSupport

	{
		
		/// <summary>
		/// RequestPlayVoiceFile Name
		/// </summary>
		public const string MessageName = "RequestPlayVoiceFile";
		
		/// <summary>
		/// RequestPlayVoiceFile, Id = 44
		/// </summary>
		public const int MessageId = 44;
		
		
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
		/// property FileHandle
		/// </summary>
		public abstract int FileHandle
		{
			// Identifies the file to play by handle rather than by file name.
			get; set;
		}
		
		/// <summary>
		/// property VoiceIFlag
		/// </summary>
		public abstract int VoiceIFlag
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
		/// property VoiceSegment
		/// </summary>
		public abstract string VoiceSegment
		{
			// The only optional payload field besides Reasons and Extensions; the five-argument
			// overload leaves it unset.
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
		internal RequestPlayVoiceFile()
		{
		}
		
		/// <summary>
		/// create message for empty constructing
		/// </summary>
		public static RequestPlayVoiceFile Create()
		{
			// The empty factory leaves every field unset, and the int fields then hold zero.
			return new RequestPlayVoiceFileData();
		}
		
		/// <summary>
		/// create message with all parameters at ctor
		/// </summary>
		public static RequestPlayVoiceFile Create(string thisDN, ConnectionId connID, int fileHandle, int voiceIFlag, int voiceCFlag, string voiceSegment, KeyValueCollection reasons, KeyValueCollection extensions)
		{
			// Argument order matches the declared properties: DN, connection, handle, the two
			// flags, segment, Reasons, Extensions.
			return new RequestPlayVoiceFileData(thisDN, connID, fileHandle, voiceIFlag, voiceCFlag, voiceSegment, reasons, extensions);
		}

		/// <summary>
		/// create message with all mandatory  parameters at ctor
		/// </summary>
		public static RequestPlayVoiceFile Create(string thisDN, ConnectionId connID, int fileHandle, int voiceIFlag, int voiceCFlag)
		{
			// Five values are mandatory here: DN, connection, handle and both flags; VoiceSegment,
			// Reasons and Extensions stay unset.
			return new RequestPlayVoiceFileData(thisDN, connID, fileHandle, voiceIFlag, voiceCFlag);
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
			// Fixed at 44 for every instance, taken from MessageId.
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
