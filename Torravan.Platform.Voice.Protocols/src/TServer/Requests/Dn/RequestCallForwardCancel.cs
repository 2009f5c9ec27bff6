using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dn
{
    
    /// <summary>
	/// Remote: Server 
	/// </summary>
	/// <remarks>
	/// This request cancels the active call forwarding feature on the specified DN. Most switches accept
	/// this request only from a controlling DN having this capability.
	/// </remarks>
	[System.Serializable]
    public abstract class RequestCallForwardCancel: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
		/// <summary>
		/// The server expects the name "RequestCallForwardCancel" and 35 together.
		/// </summary>
		public const string MessageName = "RequestCallForwardCancel";
        public const int MessageId = 35;

       
		/// <summary>
		/// Stays null unless derived code sets it.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Reads 0 unless assigned.
		/// </summary>
		protected int protId;

		/// <summary>
		/// Hides the base Name.
		/// </summary>
		public new string Name
		{
			get
			{ 	return MessageName;	}
		}

		/// <summary>
		/// Hides the base Id.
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
		/// Shared factory description.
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
        /// Internal, so build instances through Create.
        /// </summary>
        internal RequestCallForwardCancel() : base() { }


        /// <summary>
        /// Creates a new <b>RequestCallForwardCancel</b> instance.
        /// </summary>

        public static RequestCallForwardCancel Create()
        {
            // ThisDN and ForwardMode must be set before sending.
            return new RequestCallForwardCancelData();
        }

        /// <summary>
        /// Creates a new <b>RequestCallForwardCancel</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN must be specified for messages that otherwise do not
        /// have a default ConnectionId, to specify the message target.
        /// </param>
        /// <param name="forwardMode">
        /// Type of forward method to cancel.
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
		public static RequestCallForwardCancel Create(string thisDN, ForwardMode forwardMode, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // Needs no OtherDN, since only the mode is cancelled.
            return new RequestCallForwardCancelData(thisDN, forwardMode, reasons, extensions);
        }

        /// <summary>
        /// Creates a new <b>RequestCallForwardCancel</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN must be specified for messages that otherwise do not
        /// have a default ConnectionId, to specify the message target.
        /// </param>
        /// <param name="forwardMode">
        /// Type of forward method to cancel.
        /// </param>
		public static RequestCallForwardCancel Create(string thisDN, ForwardMode forwardMode)
        {
            // Reasons and Extensions stay unset.
            return new RequestCallForwardCancelData(thisDN, forwardMode);
        }


        public abstract int ReferenceID { get; set; }

        public abstract string ThisDN { get; set; }

        /// <summary>
        /// Picks which forwarding to cancel on ThisDN.
        /// </summary>
        public abstract ForwardMode ForwardMode { get; set; }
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
