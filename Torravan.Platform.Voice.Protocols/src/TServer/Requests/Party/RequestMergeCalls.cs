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
	/// This request is used to bridge two independent parties. two specified parties unite
	/// in a normal consultation call. After the call has been completed, the initiator awaits notification from the
	/// parties' switch about call result.
	/// The MergeType option allows you to specify how the current party's DN will be handled after this party
	/// leaves the call. 
	/// Normal- is used depending on the switch type and whether or not the call has been established.
	/// UUI- is the same as the normal method, but it attaches UserData to the call for User to User information
	/// space.
	/// RouteStay- indicates that for some switches (such as SIEMENS_HICOM and NORTEL_META) the current
	/// party should remain a party to the call in order to support routing and call tracking. 
	/// ConferenceStay- is used in instances in which multiple parties remain on the call and the party just leaving
	/// initially was involved with the resulting conference. The alternative is the preceding RouteStay which is
	/// used in cases where two parties are left on the call.
	/// SwitchTransfer- allows routing from an IVR to an agent desktop to work in accordance with the
	/// Screen Pop capabilities of the application.
	/// </remarks>
	[System.Serializable]
    public abstract class RequestMergeCalls: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
		/// <summary>
		/// The server expects the name "RequestMergeCalls" and 27 together.
		/// </summary>
		public const string MessageName = "RequestMergeCalls";
        public const int MessageId = 27;

       
		/// <summary>
		/// Stays null unless derived code sets it.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Reads 0 unless a derived class assigns it.
		/// </summary>
		protected int protId;

		/// <summary>
		/// Hides the base Name with the constant.
		/// </summary>
		public new string Name
		{
			get
			{ 	return MessageName;	}
		}

		/// <summary>
		/// Hides the base Id with the constant.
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
		/// Shared description taken from the factory.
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
        /// Internal constructor, so build instances through Create.
        /// </summary>
        internal RequestMergeCalls() : base() { }


        /// <summary>
        /// Creates a new <b>RequestMergeCalls</b> instance.
        /// </summary>

        public static RequestMergeCalls Create()
        {
            // MergeType keeps its enum default until it is set.
            return new RequestMergeCallsData();
        }

        /// <summary>
        /// Creates a new <b>RequestMergeCalls</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN must be specified for messages that otherwise do not
        /// have a default ConnectionId, to specify the message target.
        /// </param>
        /// <param name="connID">
        /// ConnectionID of the held call
        /// </param>
        /// <param name="transferConnID">
        /// ConnectionID of the other held call
        /// </param>
        /// <param name="mergeType">
        /// Type of the desired conference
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
		public static RequestMergeCalls Create(string thisDN, ConnectionId connID, ConnectionId transferConnID, MergeType mergeType, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // Both held calls and the merge type are passed as given, with no check here.
            return new RequestMergeCallsData(thisDN, connID, transferConnID, mergeType, reasons, extensions);
        }

        /// <summary>
        /// Creates a new <b>RequestMergeCalls</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN must be specified for messages that otherwise do not
        /// have a default ConnectionId, to specify the message target.
        /// </param>
        /// <param name="connID">
        /// ConnectionID of the held call
        /// </param>
        /// <param name="transferConnID">
        /// ConnectionID of the other held call
        /// </param>
        /// <param name="mergeType">
        /// Type of the desired conference
        /// </param>
		public static RequestMergeCalls Create(string thisDN, ConnectionId connID, ConnectionId transferConnID, MergeType mergeType)
        {
            // Reasons and Extensions stay unset.
            return new RequestMergeCallsData(thisDN, connID, transferConnID, mergeType);
        }


        public abstract int ReferenceID { get; set; }

        public abstract string ThisDN { get; set; }

        public abstract ConnectionId ConnID { get; set; }

        public abstract ConnectionId TransferConnID { get; set; }

        /// <summary>
        /// Decides how this party's DN is handled once it leaves the merged call.
        /// </summary>
        public abstract MergeType MergeType { get; set; }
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
