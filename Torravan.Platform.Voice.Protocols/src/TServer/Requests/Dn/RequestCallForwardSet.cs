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
	/// This request enables/overwrites the call forwarding feature on the specified DN.
	/// Most switches accept this request only from a controlling DN, typically, a supervisor.
	/// If ForwardMode is CFNoAnswer, the specified OtherDN receives all calls that are not answered during a
	/// particular time interval. This time period is set on the switch by the switch administrator. Similarly, you
	/// cannot set forward-on-no-answer (not_answer_override) to anyone other than a controlling DN. The
	/// switch also takes care of redirecting calls to the appropriate target.
	/// </remarks>
	[System.Serializable]
    public abstract class RequestCallForwardSet: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
		/// <summary>
		/// The server expects the name "RequestCallForwardSet" and 34 together.
		/// </summary>
		public const string MessageName = "RequestCallForwardSet";
        public const int MessageId = 34;

       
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
        internal RequestCallForwardSet() : base() { }


        /// <summary>
        /// Creates a new <b>RequestCallForwardSet</b> instance.
        /// </summary>

        public static RequestCallForwardSet Create()
        {
            // Has no ConnID, so ThisDN alone names the line; it must be set.
            return new RequestCallForwardSetData();
        }

        /// <summary>
        /// Creates a new <b>RequestCallForwardSet</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN must be specified for messages that otherwise do not
        /// have a default ConnectionId, to specify the message target.
        /// </param>
        /// <param name="otherDN">
        /// DN to receive forwarded calls.
        /// </param>
        /// <param name="forwardMode">
        /// Type of forward method.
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
		public static RequestCallForwardSet Create(string thisDN, string otherDN, ForwardMode forwardMode, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // Forwarding is set per DN, not per call, so no connection id is taken.
            return new RequestCallForwardSetData(thisDN, otherDN, forwardMode, reasons, extensions);
        }

        /// <summary>
        /// Creates a new <b>RequestCallForwardSet</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN must be specified for messages that otherwise do not
        /// have a default ConnectionId, to specify the message target.
        /// </param>
        /// <param name="otherDN">
        /// DN to receive forwarded calls.
        /// </param>
        /// <param name="forwardMode">
        /// Type of forward method.
        /// </param>
		public static RequestCallForwardSet Create(string thisDN, string otherDN, ForwardMode forwardMode)
        {
            // Reasons and Extensions stay unset.
            return new RequestCallForwardSetData(thisDN, otherDN, forwardMode);
        }


        public abstract int ReferenceID { get; set; }

        public abstract string ThisDN { get; set; }

        /// <summary>
        /// Receives the forwarded calls.
        /// </summary>
        public abstract string OtherDN { get; set; }

        /// <summary>
        /// With CFNoAnswer, the wait before forwarding is set on the switch, not here.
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
