using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
    
    /// <summary>
	/// Remote: Server 
	/// </summary>
	/// <remarks>
	/// This request is used to link the two parties in a consultation call, disconnecting itself from the
	/// call. In normal cases, TransferingDN is the same DN that initiated the operation with one of the Call
	/// Operations (Helf, Unhold, Retrieve) Request and Dial.
	/// For example, if a normal transfer operation is in process and the Third Party is ringing, such a call can be
	/// transferred on a busy TransferingDN. If the third party rejects the transfer, TransferingDN can still
	/// reconnect to the initial party.
	/// </remarks>
	[System.Serializable]
    public abstract class RequestCompleteTransfer: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
		/// <summary>
		/// The class is RequestCompleteTransfer, and the server expects this name and 26 together.
		/// </summary>
		public const string MessageName = "RequestCompleteTransfer";
        public const int MessageId = 26;

       
		/// <summary>
		/// Only derived code sets this; Endpoint stays null until then.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Not assigned here, so ProtocolId reads 0 by default.
		/// </summary>
		protected int protId;

		/// <summary>
		/// Hides the base Name with the constant for references of this type.
		/// </summary>
		public new string Name
		{
			get
			{ 	return MessageName;	}
		}

		/// <summary>
		/// Hides the base Id; the constant shows only through this type.
		/// </summary>
		public new int Id
		{
			get
			{
				return MessageId;
			}
		}

		/// <summary>
		/// Returns as String
		/// </summary>
		public override string ToString()
		{
			// Default text hides and truncates values.
			return ToString(true, true);
		}
		
		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}

		/// <summary>
		/// Factory-wide description shared by every instance.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}

		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}

        /// <summary>
        /// Internal, so only this assembly can build or subclass the type.
        /// </summary>
        internal RequestCompleteTransfer() : base() { }


        /// <summary>
        /// Creates a new <b>RequestCompleteTransfer</b> instance.
        /// </summary>

        public static RequestCompleteTransfer Create()
        {
            // Both connection ids stay unset and must be filled before sending.
            return new RequestCompleteTransferData();
        }

        /// <summary>
        /// Creates a new <b>RequestCompleteTransfer</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN must be specified for messages that otherwise do not
        /// have a default ConnectionId, to specify the message target.
        /// </param>
        /// <param name="connID">
        /// The requested call's identifier.
        /// </param>
        /// <param name="transferConnID">
        /// ConnID of the destination party to which this party is to be
        /// transferred. This connection to be passed as the secondary ConnID in
        /// replies to both TransferringDN and OtherDN parties.
        /// </param>
        /// <param name="reasons">
        /// Application-specific information that is saved by Stat Server as
        /// a call-related attribute. Stat Server also makes this information
        /// available to any Stat Server clients that are monitoring the
        /// call.
        /// </param>
        /// <param name="extensions">
        /// Optional extensions.
        /// </param>
		public static RequestCompleteTransfer Create(string thisDN, ConnectionId connID, ConnectionId transferConnID, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // No check that connID and transferConnID differ; the server judges the pair.
            return new RequestCompleteTransferData(thisDN, connID, transferConnID, reasons, extensions);
        }

        /// <summary>
        /// Creates a new <b>RequestCompleteTransfer</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN must be specified for messages that otherwise do not
        /// have a default ConnectionId, to specify the message target.
        /// </param>
        /// <param name="connID">
        /// The requested call's identifier.
        /// </param>
        /// <param name="transferConnID">
        /// ConnID of the destination party to which this party is to be
        /// transferred. This connection to be passed as the secondary ConnID in
        /// replies to both TransferringDN and OtherDN parties.
        /// </param>
		public static RequestCompleteTransfer Create(string thisDN, ConnectionId connID, ConnectionId transferConnID)
        {
            // Reasons and Extensions stay unset in this form.
            return new RequestCompleteTransferData(thisDN, connID, transferConnID);
        }


        public abstract int ReferenceID { get; set; }

        public abstract string ThisDN { get; set; }

        /// <summary>
        /// The ConnectionID of this party in the primary call
        /// </summary>
        /// <remarks>Specifies the DN that is part of original call before performing operations such as
        /// consultation (Hold, Unhold, and Retrieve), Call Transfer, or Conference. This DN already has a
        /// primary call at the time an additional consultation call is originated.</remarks>
        public abstract ConnectionId ConnID { get; set; }

        /// <summary>
        /// The ConnectionID of other party in the call to Transfer
        /// </summary>
        /// <remarks>Specifies the DN that connects two original parties during consultation.</remarks>
        public abstract ConnectionId TransferConnID { get; set; }
        /// <summary>
        /// Optional; when null, no reasons go with the request.
        /// </summary>
        public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Reasons { get; set; }
        public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Extensions { get; set; }

		/// <summary>
		/// Keyed access that mirrors the typed properties.
		/// </summary>
		public abstract object this[string name] {get; set; }
		public abstract new bool Contains(string name);
		/// <summary>
		/// Both flags true give the default text form.
		/// </summary>
		public abstract new string ToString(bool hide, bool truncate);
    }
}
