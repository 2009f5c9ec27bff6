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
	/// This request is similar in effect to RequestSingleStepTransfer. RequestMuteTransfer is used if the initiating
	/// Party (TransferingDN) does not want to hear the Other Party (OtherDN) but wants to talk to the
	/// Third Party is being dialed (the location given, or the configuration defaults). It allows two agents to stay
	/// connected to their original lines.
	/// If the Other Party disconnects during the transfer process, then the drop-through transfer is automatically
	/// initiated. If the Third Party disconnects before the Other Party answers, then the transfer process is done
	/// and the agent has the original call on his line on hold.
	/// </remarks>
	[System.Serializable]
    public abstract class RequestMuteTransfer: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
		/// <summary>
		/// Name and number identify this request on the wire; changing either breaks matching with
		/// the server, which expects the pair "RequestMuteTransfer" and 24.
		/// </summary>
		public const string MessageName = "RequestMuteTransfer";
        public const int MessageId = 24;

       
		/// <summary>
		/// Left unset by this class; only derived code can give it a value, so Endpoint reads null
		/// until then.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Never assigned here, so ProtocolId stays 0 unless a derived class sets it.
		/// </summary>
		protected int protId;

		/// <summary>
		/// Hides the base Name with the constant, so a reference typed as this class always yields
		/// "RequestMuteTransfer" whatever the base holds.
		/// </summary>
		public new string Name
		{
			get
			{ 	return MessageName;	}
		}

		/// <summary>
		/// Hides the base Id the same way; a reference typed as the base class may still see the
		/// base value.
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
			// The short form passes true for both flags, so the default text hides and truncates;
			// call the two-flag overload for the full dump.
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
		/// Every instance shares the one description held by the factory, read when the object is
		/// built.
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
        /// Internal, so outside code cannot subclass this type and must go through Create.
        /// </summary>
        internal RequestMuteTransfer() : base() { }


        /// <summary>
        /// Creates a new <b>RequestMuteTransfer</b> instance.
        /// </summary>

        public static RequestMuteTransfer Create()
        {
            // The empty form leaves every field at its default; ThisDN and ConnID must be set
            // before sending.
            return new RequestMuteTransferData();
        }

        /// <summary>
        /// Creates a new <b>RequestMuteTransfer</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN, which must specified for messages that otherwise do
        /// not have a default ConnectionId to specify the message target,
        /// and which is checked against the default ConnectionId if either
        /// it is set, or this key has been specified.
        /// </param>
        /// <param name="connID">
        /// ConnectionID to be held
        /// </param>
        /// <param name="otherDN">
        /// DN of the secondary call's destination party
        /// </param>
        /// <param name="location">
        /// Specifies the desired destination for the transferred call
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
		public static RequestMuteTransfer Create(string thisDN, ConnectionId connID, string otherDN, string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // All seven values go straight to the data class with no checks here; null collections
            // are passed through as they are.
            return new RequestMuteTransferData(thisDN, connID, otherDN, location, userData, reasons, extensions);
        }

        /// <summary>
        /// Creates a new <b>RequestMuteTransfer</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN, which must specified for messages that otherwise do
        /// not have a default ConnectionId to specify the message target,
        /// and which is checked against the default ConnectionId if either
        /// it is set, or this key has been specified.
        /// </param>
        /// <param name="connID">
        /// ConnectionID to be held
        /// </param>
        /// <param name="otherDN">
        /// DN of the secondary call's destination party
        /// </param>
		public static RequestMuteTransfer Create(string thisDN, ConnectionId connID, string otherDN)
        {
            // Location, UserData, Reasons and Extensions stay unset in this short form.
            return new RequestMuteTransferData(thisDN, connID, otherDN);
        }


        /// <summary>
        /// Abstract, so the data class decides how the reference is stored and sent.
        /// </summary>
        public abstract int ReferenceID { get; set; }

        public abstract string ThisDN { get; set; }

        public abstract ConnectionId ConnID { get; set; }

        public abstract string OtherDN { get; set; }

        public abstract string Location { get; set; }
        public abstract Torravan.Platform.Commons.Collections.KeyValueCollection UserData { get; set; }
        public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Reasons { get; set; }
        public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Extensions { get; set; }

		/// <summary>
		/// Reads and writes fields by key name, so a key may be present without a typed property
		/// being set.
		/// </summary>
		public abstract object this[string name] {get; set; }
		public abstract new bool Contains(string name);
		/// <summary>
		/// hide and truncate control the text form; the parameterless ToString always passes true
		/// for both.
		/// </summary>
		public abstract new string ToString(bool hide, bool truncate);
    }
}
