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
	/// This request switches back and forth between this party's existing active and held calls.
	/// The first time this happens, the active call is put on hold and the held call is retrieved. The next time the
	/// active call (originally the held call) is put on hold, the originally held call (now active) is retrieved.
	/// PreviousConnID specifies the DN whose call should be retrieved by a previously initiated operation.
	/// </remarks>
	[System.Serializable]
    public abstract class RequestReconnectCall: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
		/// <summary>
		/// The server expects the name "RequestReconnectCall" and 29 together.
		/// </summary>
		public const string MessageName = "RequestReconnectCall";
        public const int MessageId = 29;

       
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
        internal RequestReconnectCall() : base() { }


        /// <summary>
        /// Creates a new <b>RequestReconnectCall</b> instance.
        /// </summary>

        public static RequestReconnectCall Create()
        {
            // Both connection ids need values before sending.
            return new RequestReconnectCallData();
        }

        /// <summary>
        /// Creates a new <b>RequestReconnectCall</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN, which must be specified for messages that otherwise do
        /// not have a default ConnectionId to serve as the message target,
        /// and which is checked against the default ConnectionId if either
        /// it is set, or this key has been specified.
        /// </param>
        /// <param name="connID">
        /// ConnectionID to be held
        /// </param>
        /// <param name="previousConnID">
        /// Connection ID of the party to be retrieved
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
		public static RequestReconnectCall Create(string thisDN, ConnectionId connID, ConnectionId previousConnID, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // connID is held and previousConnID retrieved; the order of the two arguments matters.
            return new RequestReconnectCallData(thisDN, connID, previousConnID, reasons, extensions);
        }

        /// <summary>
        /// Creates a new <b>RequestReconnectCall</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN, which must be specified for messages that otherwise do
        /// not have a default ConnectionId to serve as the message target,
        /// and which is checked against the default ConnectionId if either
        /// it is set, or this key has been specified.
        /// </param>
        /// <param name="connID">
        /// Connection ID to be held
        /// </param>
        /// <param name="previousConnID">
        /// Connection ID of the party to be retrieved
        /// </param>
		public static RequestReconnectCall Create(string thisDN, ConnectionId connID, ConnectionId previousConnID)
        {
            // Reasons and Extensions stay unset.
            return new RequestReconnectCallData(thisDN, connID, previousConnID);
        }


        public abstract int ReferenceID { get; set; }

        public abstract string ThisDN { get; set; }

        public abstract ConnectionId ConnID { get; set; }

        /// <summary>
        /// The call to retrieve.
        /// </summary>
        public abstract ConnectionId PreviousConnID { get; set; }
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
