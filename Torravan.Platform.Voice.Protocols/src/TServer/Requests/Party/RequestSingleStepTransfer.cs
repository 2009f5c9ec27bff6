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
	/// This request specifies a one-step transfer from one DN to a new Party. If
	/// ConnID is not specified, TransferingDN must be busy and will transfer the active call to the Third
	/// Party (specified by OtherDN and Location). If the ConnID is a valid connection ID, TransferingDN does not
	/// need to be busy, as the designated call is transferred to the OtherDN; the Location parameter is ignored.
	/// If successful, the existing call is terminated at TransferingDN and a new call is originated to the
	/// destination of the transfer. If the destination answers, the two parties are bridged. If the destination does
	/// not answer, the call is routed back to TransferingDN. While the destination is ringing, it is alerting, held
	/// at the switch, and the parties at the TransferingDN extension and the destination extension do not hear one
	/// another.
	/// </remarks>
	[System.Serializable]
    public abstract class RequestSingleStepTransfer: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
		/// <summary>
		/// Name and number identify this request on the wire; the server expects
		/// "RequestSingleStepTransfer" and 25 together.
		/// </summary>
		public const string MessageName = "RequestSingleStepTransfer";
        public const int MessageId = 25;

       
		/// <summary>
		/// Not set in this class; Endpoint reads null until derived code assigns it.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Never assigned here, so ProtocolId reads 0 by default.
		/// </summary>
		protected int protId;

		/// <summary>
		/// Hides the base Name; only a reference typed as this class is sure to see the constant.
		/// </summary>
		public new string Name
		{
			get
			{ 	return MessageName;	}
		}

		/// <summary>
		/// Hides the base Id in the same way; callers holding the base type may get another value.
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
			// Uses hiding and truncation by default, so logged output can leave values out.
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
		/// Shared description taken from the factory when the instance is created.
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
        /// Internal constructor, so instances come only from Create or from the data class.
        /// </summary>
        internal RequestSingleStepTransfer() : base() { }


        /// <summary>
        /// Creates a new <b>RequestSingleStepTransfer</b> instance.
        /// </summary>

        public static RequestSingleStepTransfer Create()
        {
            // Every field stays at its default; the server needs ThisDN, or a ConnID, to find the
            // target.
            return new RequestSingleStepTransferData();
        }

        /// <summary>
        /// Creates a new <b>RequestSingleStepTransfer</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN must be specified for messages that otherwise do not
        /// have a default ConnectionId, to specify the message target.
        /// </param>
        /// <param name="connID">
        /// The requested call's identifier.
        /// </param>
        /// <param name="otherDN">
        /// DN of the secondary call's destination party. This key is
        /// ignored if the ConnID parameter is
        /// specified.
        /// </param>
        /// <param name="location">
        /// The initial processor for the transferred call. This key is
        /// ignored if the ConnID parameter is
        /// specified.
        /// </param>
        /// <param name="userData">
        /// UserData to be attached to the call's data.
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
		public static RequestSingleStepTransfer Create(string thisDN, ConnectionId connID, string otherDN, string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // With ConnID given, the server ignores OtherDN and Location, so both may be null
            // without effect.
            return new RequestSingleStepTransferData(thisDN, connID, otherDN, location, userData, reasons, extensions);
        }

        /// <summary>
        /// Creates a new <b>RequestSingleStepTransfer</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN must be specified for messages that otherwise do not
        /// have a default ConnectionId, to specify the message target.
        /// </param>
        /// <param name="connID">
        /// The requested call's identifier.
        /// </param>
        /// <param name="otherDN">
        /// DN of the secondary call's destination party. This key is
        /// ignored if the ConnID parameter is
        /// specified.
        /// </param>
		public static RequestSingleStepTransfer Create(string thisDN, ConnectionId connID, string otherDN)
        {
            // The short form leaves Location, UserData, Reasons and Extensions unset.
            return new RequestSingleStepTransferData(thisDN, connID, otherDN);
        }


        public abstract int ReferenceID { get; set; }

        public abstract string ThisDN { get; set; }

        /// <summary>
        /// When null, ThisDN must be busy, because the active call is the one transferred.
        /// </summary>
        public abstract ConnectionId ConnID { get; set; }

        public abstract string OtherDN { get; set; }

        /// <summary>
        /// Ignored whenever ConnID holds a valid connection.
        /// </summary>
        public abstract string Location { get; set; }
        public abstract Torravan.Platform.Commons.Collections.KeyValueCollection UserData { get; set; }
        public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Reasons { get; set; }
        public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Extensions { get; set; }

		/// <summary>
		/// Keyed access to the same fields as the typed properties.
		/// </summary>
		public abstract object this[string name] {get; set; }
		public abstract new bool Contains(string name);
		/// <summary>
		/// Both flags true give the default text form.
		/// </summary>
		public abstract new string ToString(bool hide, bool truncate);
    }
}
