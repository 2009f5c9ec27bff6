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
	/// This request is used only by routing applications to specify the destination and method of the
	/// routing operation (using the RouteType flag).
	/// </remarks>
	[System.Serializable]
    public abstract class RequestRouteCall: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
		/// <summary>
		/// The server expects the name "RequestRouteCall" and 36 together.
		/// </summary>
		public const string MessageName = "RequestRouteCall";
        public const int MessageId = 36;

       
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
        internal RequestRouteCall() : base() { }


        /// <summary>
        /// Creates a new <b>RequestRouteCall</b> instance.
        /// </summary>
        /// <remarks>In interim versions of TServer before version 6.5, RouteType VectorTarget was also
        /// called RouteTypeVector. If TServer receives VectorTarget in the
        /// RequestRouteCall message, it will substitute RouteTypeVector and will echo
        /// the same value in its EventRouteUsed message.</remarks>

        public static RequestRouteCall Create()
        {
            // RouteType keeps its enum default until it is set; OtherDN may be needed depending on
            // that type.
            return new RequestRouteCallData();
        }

        /// <summary>
        /// Creates a new <b>RequestRouteCall</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN must be specified for messages that otherwise do not
        /// have a default ConnectionId, to specify the message target.
        /// </param>
        /// <param name="connID">
        /// The ConnectionId of this party (the DN specified in ThisDN) in the
        /// call to route
        /// </param>
        /// <param name="otherDN">
        /// Designation of a remote party to receive the call. The other party
        /// may be a remote voice station or queue, or it may be another agent
        /// that is remote to the switch (represented in the Configuration
        /// Layer as a DN). OtherDN is required for all RouteTypes except
        /// RouteTypeCallOverflow and RouteTypeDefault.
        /// </param>
        /// <param name="routeType">
        /// The method to be used in the routing operation. Because
        /// RouteTypeOverwriteDNIS does not map to a similar switch
        /// capability, T-Server rejects any requests that specify this route
        /// type.
        /// </param>
        /// <param name="location">
        /// This key is ignored by some servers.
        /// </param>
        /// <param name="dNIS">
        /// This key is ignored by some servers.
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
		public static RequestRouteCall Create(string thisDN, ConnectionId connID, string otherDN, RouteType routeType, string location, string dNIS, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // Location and dNIS are passed through as given; some servers ignore both.
            return new RequestRouteCallData(thisDN, connID, otherDN, routeType, location, dNIS, reasons, extensions);
        }

        /// <summary>
        /// Creates a new <b>RequestRouteCall</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN must be specified for messages that otherwise do not
        /// have a default ConnectionId, to specify the message target.
        /// </param>
        /// <param name="connID">
        /// The ConnectionId of this party (the DN specified in ThisDN) in the
        /// call to route
        /// </param>
        /// <param name="otherDN">
        /// Designation of a remote party to receive the call. The other party
        /// may be a remote voice station or queue, or it may be another agent
        /// that is remote to the switch (represented in the Configuration
        /// Layer as a DN). OtherDN is required for all RouteTypes except
        /// RouteTypeCallOverflow and RouteTypeDefault.
        /// </param>
        /// <param name="routeType">
        /// The method to be used in the routing operation. Because
        /// RouteTypeOverwriteDNIS does not map to a similar switch
        /// capability, T-Server rejects any requests that specify this route
        /// type.
        /// </param>
		public static RequestRouteCall Create(string thisDN, ConnectionId connID, string otherDN, RouteType routeType)
        {
            // Location, DNIS, Reasons and Extensions stay unset.
            return new RequestRouteCallData(thisDN, connID, otherDN, routeType);
        }


        public abstract int ReferenceID { get; set; }

        public abstract string ThisDN { get; set; }

        /// <summary>
        /// The ConnectionId of this party (the DN specified in ThisDN) in the call to route
        /// </summary>
        public abstract ConnectionId ConnID { get; set; }

        /// <summary>
        /// Designation of a remote party to receive the call.
        /// </summary>
        /// <remarks>The other party may be a remote voice station or queue, or it may be another agent that is remote to the switch
        /// (represented in the Configuration Layer as a DN). OtherDN is required for all RouteTypes except
        /// RouteTypeCallOverflow and RouteTypeDefault.</remarks>
        public abstract string OtherDN { get; set; }

        /// <summary>
        /// The method to be used in the routing operation
        /// </summary>
        /// <remarks>Because RouteTypeOverwriteDNIS does not map to a similar switch capability, T-Server rejects any
        /// requests that specify this route type.</remarks>
        public abstract RouteType RouteType { get; set; }

        /// <summary>
        /// This key is ignored by some servers.
        /// </summary>
        public abstract string Location { get; set; }

        /// <summary>
        /// This key is ignored by some servers.
        /// </summary>
        public abstract string DNIS { get; set; }
        /// <summary>
        /// Optional; when null, no reasons go with the request.
        /// </summary>
        public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Reasons { get; set; }
        public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Extensions { get; set; }
        /// <summary>
        /// Protected and abstract, so it is not set through Create or from outside; only the data
        /// class handles it.
        /// </summary>
        protected abstract int ClientID { get; set; }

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
